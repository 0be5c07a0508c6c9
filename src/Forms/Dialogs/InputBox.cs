using System;
using System.Drawing;
using System.Windows.Forms;

namespace TorveTia.ValraDex.Forms.Dialogs
{
    /// <summary>
    /// A small modal dialog that asks for one line of text.
    /// </summary>
    public static class InputBox
    {
        /// <summary>
        /// The text entered, or "" on Cancel.
        /// </summary>
        public static String Show(String prompt, String caption, String defaultValue)
        {
            TextBox textBox = new TextBox();
            textBox.Text = defaultValue;

            return ShowInputDialog(caption, prompt, textBox, () => textBox.Text, "");
        }

        /// <summary>
        /// Shows input below a label, with OK (Enter) and Cancel (Escape) buttons. On OK the answer
        /// is read from input before the dialog is disposed; on Cancel it is cancelValue.
        /// </summary>
        internal static T ShowInputDialog<T>(String caption, String label, Control input, Func<T> answer, T cancelValue)
        {
            using (Form form = new Form())
            {
                Label lbl = new Label() { Text = label, Location = new Point(12, 12), AutoSize = true };
                input.SetBounds(12, 36, 300, 20);
                Button ok = new Button() { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(156, 68) };
                Button cancel = new Button() { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(237, 68) };

                form.Text = caption;
                form.ClientSize = new Size(324, 103);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterParent;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.Controls.AddRange(new Control[] { lbl, input, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;

                return form.ShowDialog() == DialogResult.OK ? answer() : cancelValue;
            }
        }
    }
}
