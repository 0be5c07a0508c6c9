using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorveTia.ValraDex.Text;

namespace TorveTia.ValraDex.Forms.Controls
{
    public static class ControlHelpers
    {
        /// <summary>
        /// Determines if all of the given text boxes have text set in them
        /// </summary>
        /// <param name="textboxes"></param>
        /// <returns></returns>
        public static bool AllTextBoxesSet(params TextBox[] textboxes)
        {
            bool allTextBoxesSet = true;

            // A null array gives false. An empty array, such as a call with no arguments, gives
            // true.
            if (textboxes != null)
            {
                foreach (TextBox textbox in textboxes)
                {
                    // Stops at the first empty box.
                    if (TextFunctions.isEmptyString(textbox.Text))
                    {
                        allTextBoxesSet = false;
                        break;
                    }
                }
            }
            else
            {
                allTextBoxesSet = false;
            }

            return allTextBoxesSet;
        }

        /// <summary>
        /// Insert the given text at the position where the caret currently is
        /// </summary>
        /// <param name="texbox"></param>
        /// <param name="insertText"></param>
        public static void InsertTextAtCursorPosition(TextBox texbox, string insertText)
        {
            // Text is inserted before any selection and the selection is kept. Setting Text resets
            // the caret, so it is moved after the inserted text. Example: "abc" with caret 1 and
            // insert "XY" gives "aXYbc" with caret 3.
            int pos = texbox.SelectionStart;
            texbox.Text = texbox.Text.Insert(pos, insertText);
            texbox.SelectionStart = pos + insertText.Length;
        }

        /// <summary>
        /// Assigns the given value to the textbox if the value is not an empty string
        /// </summary>
        /// <param name="textbox"></param>
        /// <param name="value"></param>
        public static void AssignIfNotEmpty(TextBox textbox, string value)
        {
            if (!TextFunctions.isEmptyString(value))
            {
                textbox.Text = value;
            }
        }

        /// <summary>
        /// Determines if all of the given text boxes have text set in them.  
        /// Displays the alerts if the textboxes are empty
        /// </summary>
        /// <param name="textboxesAndAlerts"></param>
        /// <returns></returns>
        public static bool AllTextBoxesSet( string caption, object[] textboxesAndAlerts)
        {
            bool allTextBoxesSet = true;

            if (textboxesAndAlerts != null )
            {
                // The array alternates TextBox and alert string, hence the step of 2. The length
                // must be even.
                for ( int i = 0; i < textboxesAndAlerts.Length; i += 2 )
                {
                    // Unlike the params overload, this checks every box and shows one message per
                    // empty box. A null array gives true.
                    if (TextFunctions.isEmptyString(((TextBox)textboxesAndAlerts[i]).Text))
                    {
                        allTextBoxesSet = false;
                        MessageBox.Show((string)textboxesAndAlerts[i + 1], caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                }
            }

            return allTextBoxesSet;
        }

        /// <summary>
        /// Determines if at least one radio button is set.  Displays an alert if the testing fails
        /// </summary>
        /// <param name="radioButtons"></param>
        /// <returns></returns>
        public static bool AtLeastOneRadioButtonIsSet(string caption, string alertMessage, object[] radioButtons)
        {
            // A null or empty array leaves this false, so the alert is shown.
            bool atLeastOneRadioButtonIsSet = false;

            if (radioButtons != null)
            {
                for (int i = 0; i < radioButtons.Length; i++)
                {
                    if (((RadioButton)radioButtons[i]).Checked)
                    {
                        atLeastOneRadioButtonIsSet = true;
                    }
                }
            }

            if ( !atLeastOneRadioButtonIsSet )
            {
                MessageBox.Show(alertMessage, caption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            return atLeastOneRadioButtonIsSet;
        }

        /// <summary>
        /// Move the selected item up or down in the given ListBox
        /// </summary>
        /// <param name="listbox"></param>
        /// <param name="direction"></param>
        public static void MoveListItem(ListBox listbox, int direction)
        {
            // Checking selected item
            if (listbox.SelectedItem == null || listbox.SelectedIndex < 0)
            {
                return;
            }

            // Direction is clamped to -1 or +1, so 5 still moves one place. A direction of 0
            // removes the item and puts it back where it was.
            if (direction < 0)
            {
                direction = -1;
            }

            if (direction > 0)
            {
                direction = 1;
            }

            int newIndex = listbox.SelectedIndex + direction;

            // Checking bounds of the range
            if (newIndex < 0 || newIndex >= listbox.Items.Count)
            {
                return;
            }

            object selected = listbox.SelectedItem;

            // Removing removable element by its index, as an equal item may stand before it
            listbox.Items.RemoveAt(newIndex - direction);
            // Insert it in new position
            listbox.Items.Insert(newIndex, selected);
            // Restore selection
            listbox.SetSelected(newIndex, true);
        }
    }
}
