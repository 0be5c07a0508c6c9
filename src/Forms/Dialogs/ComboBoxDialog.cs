using System;
using System.Collections;
using System.Windows.Forms;

namespace TorveTia.ValraDex.Forms.Dialogs
{
    /// <summary>
    /// A small modal dialog that lets the user choose one item of a list.
    /// </summary>
    public static class ComboBoxDialog
    {
        /// <summary>
        /// The selected item, or null on Cancel. With allowOtherValues the user may also type a
        /// value that is not in the list; the typed text is returned then.
        /// </summary>
        public static object GetComboBoxValue(String caption, String label, ArrayList items, bool allowOtherValues)
        {
            ComboBox comboBox = new ComboBox();
            comboBox.DropDownStyle = allowOtherValues ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            comboBox.Items.AddRange(items.ToArray());
            if (items.Count > 0)
                comboBox.SelectedIndex = 0;

            return InputBox.ShowInputDialog<object>(caption, label, comboBox, () =>
                allowOtherValues && comboBox.Text != Convert.ToString(comboBox.SelectedItem) ? comboBox.Text : comboBox.SelectedItem, null);
        }
    }
}
