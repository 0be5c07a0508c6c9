using System.Media;

namespace TorveTia.ValraDex.Forms.Controls
{
    /// <summary>
    /// Provides methods for extending BindingSource functionality.
    /// </summary>
    public static class BindingSourceHelpers
    {
        public static bool AllValuesSet(System.Windows.Forms.BindingSource bs)
        {
            bool ret = false;

            // Like ControlHelpers.AllTextBoxesSet: a null binding source gives false, and one
            // property value that is null or empty text gives false.
            if (bs != null)
            {
                ret = true;
                System.ComponentModel.PropertyDescriptorCollection properties = bs.GetItemProperties(null);
                foreach (object item in bs)
                {
                    foreach (System.ComponentModel.PropertyDescriptor property in properties)
                    {
                        if (Text.TextFunctions.isEmptyString(property.GetValue(item)))
                            return false;
                    }
                }
            }

            return ret;
        }
    }
}
