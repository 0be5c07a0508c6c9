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



            return ret;
        }
    }
}
