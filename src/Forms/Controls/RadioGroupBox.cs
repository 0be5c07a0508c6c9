/*
 * A GroupBox that tracks which of its radio buttons is checked, as an integer read from each
 * button's Tag. OnControlAdded hooks each RadioButton added directly to the box. That hook updates
 * Selected and raises SelectedChanged when a button with an integer Tag becomes checked.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace TorveTia.ValraDex.Forms.Controls
{
    public class RadioGroupBox : GroupBox
    {
        private int _selected;

        public int Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                int val = 0;

                // The first button whose Tag parses to value gets checked, and if none matches the
                // setter changes nothing. Checking it fires the hook, which raises
                // SelectedChanged.
                var radioButton = Controls.OfType<RadioButton>().FirstOrDefault(radio => (radio.Tag != null && int.TryParse(radio.Tag.ToString(), out val) && val == value));

                if (radioButton != null)
                {
                    _selected = val;
                    radioButton.Checked = true;
                }
            }
        }

        /// <summary>
        /// Starts with an empty handler so it can be raised without a null check.
        /// </summary>
        public event EventHandler SelectedChanged = delegate { };

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);

            // Attach an event handler to each radio button
            RadioButton button = e.Control as RadioButton;

            if (button != null)
            {
                button.CheckedChanged += radioButton_CheckedChanged;
            }
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton button = (RadioButton)sender;

            int val = 0;

            // Determine the button that is currently checked.
            if (button.Checked && button.Tag != null && int.TryParse(button.Tag.ToString(), out val))
            {
                _selected = val;
                SelectedChanged(this, new EventArgs());
            }
        }
    }
}
