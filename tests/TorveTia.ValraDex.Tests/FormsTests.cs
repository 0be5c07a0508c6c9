/*
 * Drives the WinForms helpers on controls placed on real shown forms, so handles exist and
 * cross-thread marshalling actually happens. ControlHelper is called from a worker thread while
 * FromOtherThread keeps pumping messages on the test thread. Message boxes and dialogs are
 * answered through the Dialogs support helpers, whose returned lists are compared with the texts
 * the helpers show. The remaining tests cover DataGridView, TreeView and RadioGroupBox helpers,
 * combo and binding-source checks, cursor toggling and exception message boxes that also write the
 * error log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using TorveTia.ValraDex.Forms;
using TorveTia.ValraDex.Forms.Controls;
using TorveTia.ValraDex.Forms.Dialogs;
using TorveTia.ValraDex.Log;
using Xunit;
using static TestSupport.Dialogs;

namespace TorveTia.ValraDex.Tests
{
    public class FormsTests
    {
        /// <summary>
        /// Bound to grids and binding sources; its two string properties become the columns "Name"
        /// and "Town".
        /// </summary>
        public class Row
        {
            public String Name { get; set; }
            public String Town { get; set; }
        }

        /// <summary>
        /// Showing the form and pumping once creates the handles and lets pending layout and
        /// data-binding messages run, so grid columns exist before any helper looks for them;
        /// callers dispose the form through using.
        /// </summary>
        private static Form Show(params Control[] controls)
        {
            Form form = new Form();
            form.Controls.AddRange(controls);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Runs work on another thread while this one keeps the form's messages flowing.
        /// </summary>
        private static void FromOtherThread(ThreadStart work)
        {
            Thread thread = new Thread(work);
            thread.Start();
            // Join with a short timeout alternates with DoEvents: a blocking Join would stop the
            // message loop, and any Invoke made from the worker would then wait forever.
            while (!thread.Join(10))
                Application.DoEvents();
        }

        [Fact]
        public void ControlHelperReachesControlsFromOtherThreads()
        {
            TextBox textBox = new TextBox() { Text = "text" };
            CheckBox checkBox = new CheckBox() { Checked = true };
            ListBox listBox = new ListBox();
            using (Show(textBox, checkBox, listBox))
            {
                String text = null;
                bool isChecked = false;
                int length = 0;
                FromOtherThread(() =>
                {
                    text = ControlHelper.GetText(textBox);
                    isChecked = ControlHelper.GetChecked(checkBox);
                    // GetValue runs the lambda on the UI thread and returns its result, 4 for
                    // "text".
                    length = ControlHelper.GetValue(textBox, t => t.Text.Length);
                    ControlHelper.Disable(textBox);
                    ControlHelper.AddItem(listBox, "one");
                    ControlHelper.AddItem(listBox, "two");
                    ControlHelper.RemoveItem(listBox, "one");
                    // "two" matches "TWO" under the ignore-case comparer and is replaced; "three"
                    // matches nothing and is appended, giving TWO, three.
                    ControlHelper.UpdateItem(listBox, "TWO", (a, b) => String.Equals(a, b, StringComparison.OrdinalIgnoreCase));
                    ControlHelper.UpdateItem(listBox, "three", (a, b) => a == b);
                    ControlHelper.InvokeIfRequired(checkBox, c => c.Checked = false);
                });

                Assert.Equal("text", text);
                Assert.True(isChecked);
                Assert.Equal(4, length);
                Assert.False(textBox.Enabled);
                Assert.Equal(new[] { "TWO", "three" }, listBox.Items.Cast<String>());
                Assert.False(checkBox.Checked);
                // Called from the UI thread itself, the helper works without marshalling.
                ControlHelper.Enable(textBox);
                Assert.True(textBox.Enabled);
            }
        }

        [Fact]
        public void ControlHelpersCheckTextBoxesRadioButtonsAndListOrder()
        {
            TextBox filled = new TextBox() { Text = "abc" };
            TextBox empty = new TextBox();
            RadioButton radio = new RadioButton();
            ListBox list = new ListBox();
            list.Items.AddRange(new object[] { "a", "b", "c", "a" });
            using (Show(filled, empty, radio, list))
            {
                Assert.True(ControlHelpers.AllTextBoxesSet(filled));
                Assert.False(ControlHelpers.AllTextBoxesSet(filled, empty));
                // A null array counts as not all set.
                Assert.False(ControlHelpers.AllTextBoxesSet((TextBox[])null));
                bool result = true;
                // The array pairs each text box with its message; only the empty box's message is
                // shown, prefixed with the caption and ": ".
                Assert.Equal(new[] { "Check: Empty!" }, AnswerOK(() => result = ControlHelpers.AllTextBoxesSet("Check", new object[] { filled, "Filled!", empty, "Empty!" })));
                Assert.False(result);
                Assert.Equal(new[] { "Check: Choose one!" }, AnswerOK(() => result = ControlHelpers.AtLeastOneRadioButtonIsSet("Check", "Choose one!", new object[] { radio })));
                Assert.False(result);
                radio.Checked = true;
                // Once a button is checked no message appears and the result is true.
                Assert.Empty(AnswerOK(() => result = ControlHelpers.AtLeastOneRadioButtonIsSet("Check", "Choose one!", new object[] { radio })));
                Assert.True(result);

                filled.SelectionStart = 1;
                // "XY" goes in at position 1 of "abc", giving "aXYbc", and the cursor ends after
                // it at 3.
                ControlHelpers.InsertTextAtCursorPosition(filled, "XY");
                Assert.Equal("aXYbc", filled.Text);
                Assert.Equal(3, filled.SelectionStart);
                // An empty value leaves the current text alone.
                ControlHelpers.AssignIfNotEmpty(filled, "");
                Assert.Equal("aXYbc", filled.Text);

                list.SelectedIndex = 0;
                // The offset of 5 moves the selected item by a single place, and the selection
                // follows it to index 1.
                ControlHelpers.MoveListItem(list, 5);
                Assert.Equal(new[] { "b", "a", "c", "a" }, list.Items.Cast<String>());
                Assert.Equal(1, list.SelectedIndex);
                list.SelectedIndex = 0;
                // The top item cannot move up, so the list stays unchanged.
                ControlHelpers.MoveListItem(list, -1);
                Assert.Equal(new[] { "b", "a", "c", "a" }, list.Items.Cast<String>());
                list.SelectedIndex = 3;
                // The last item "c" at index 3 swaps with the "a" above it.
                ControlHelpers.MoveListItem(list, -1);
                Assert.Equal(new[] { "b", "a", "a", "c" }, list.Items.Cast<String>());
            }
        }

        [Fact]
        public void DataGridViewHelpersSetColumnsAndCheckRows()
        {
            BindingList<Row> rows = new BindingList<Row> { new Row { Name = "Anna", Town = "Bern" }, new Row { Name = "Beat", Town = "" } };
            DataGridView grid = new DataGridView() { DataSource = rows, SelectionMode = DataGridViewSelectionMode.FullRowSelect, Width = 400, Height = 200 };
            using (Show(grid))
            {
                // Each row pairs a column name with a width; the non-numeric "wide" still leaves a
                // non-zero width, and the unknown "None" is skipped without an exception.
                DataGridViewHelpers.SetColumnsWidth(grid, new[,] { { "Name", "120" }, { "Town", "wide" }, { "None", "50" } });
                Assert.Equal(120, grid.Columns["Name"].Width);
                Assert.NotEqual(0, grid.Columns["Town"].Width);
                Assert.True(DataGridViewHelpers.ColumNameExists(grid, "Town"));
                Assert.False(DataGridViewHelpers.ColumNameExists(grid, "None"));
                // Unknown names in these lists are ignored as well.
                DataGridViewHelpers.SetColumnVisibility(grid, new[] { "Town", "None" }, false);
                DataGridViewHelpers.SetColumnReadOnly(grid, new[] { "Name" }, true);
                Assert.False(grid.Columns["Town"].Visible);
                Assert.True(grid.Columns["Name"].ReadOnly);

                // The arguments are column 0 and row index; the first row has both values, while
                // the second has an empty Town.
                Assert.True(DataGridViewHelpers.AllCellValuesSetInRow(grid, new DataGridViewCellCancelEventArgs(0, 0)));
                Assert.False(DataGridViewHelpers.AllCellValuesSetInRow(grid, new DataGridViewCellCancelEventArgs(0, 1)));
                // The second row still has a Name, so it is not entirely empty either.
                Assert.False(DataGridViewHelpers.NoCellValuesSetInRow(grid, new DataGridViewCellCancelEventArgs(0, 1)));

                grid.ClearSelection();
                grid.Rows[1].Selected = true;
                // The bound Row objects of the selected rows are returned, not the grid rows.
                Assert.Equal(new[] { "Beat" }, DataGridViewHelpers.GetSelectedItems<Row>(grid).Select(r => r.Name));
            }

            // This grid has no data source, so rows are removed from the grid itself; full-row
            // selection makes selecting a row count as selected.
            DataGridView plain = new DataGridView() { SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            plain.Columns.Add("Name", "Name");
            plain.Rows.Add("a");
            plain.Rows.Add("b");
            using (Show(plain))
            {
                plain.ClearSelection();
                plain.Rows[0].Selected = true;
                DataGridViewHelpers.RemoveAllSelectedRows(plain);
                Assert.Equal("b", plain.Rows[0].Cells[0].Value);
            }
        }

        [Fact]
        public void TreeViewHelpersFindAndRemoveNodesAtAnyDepth()
        {
            object tag = new object();
            TreeView tree = new TreeView();
            TreeNode root = tree.Nodes.Add("root");
            root.Nodes.Add("child").Tag = tag;
            root.Nodes.Add("Other").Nodes.Add("deep").Tag = tag;
            tree.Nodes.Add("second");

            Assert.True(TreeViewHelpers.NodeWithTagExists(tree.Nodes, tag, true));
            // Both tagged nodes lie below the top level, so a shallow search finds nothing.
            Assert.False(TreeViewHelpers.NodeWithTagExists(tree.Nodes, tag, false));
            Assert.True(TreeViewHelpers.NodeWithTextExists(tree.Nodes, "OTHER", StringComparison.OrdinalIgnoreCase, true));
            // Only an ignore-case comparison matches "Other" against "OTHER".
            Assert.False(TreeViewHelpers.NodeWithTextExists(tree.Nodes, "OTHER", StringComparison.Ordinal, true));

            // Removal reaches "deep" under "Other" as well as "child", while "Other" itself
            // carries no tag and stays.
            TreeViewHelpers.RemoveAllNodesWithTag(tree, tag);
            Assert.False(TreeViewHelpers.NodeWithTagExists(tree.Nodes, tag, true));
            Assert.Equal(new[] { "Other" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
            TreeViewHelpers.RemoveAllNodesWithText(tree, "other", StringComparison.OrdinalIgnoreCase);
            Assert.Empty(root.Nodes);
            // The untouched root and "second" remain at the top level.
            Assert.Equal(2, tree.Nodes.Count);
        }

        [Fact]
        public void RadioGroupBoxSelectsByTagAndReportsChanges()
        {
            RadioGroupBox group = new RadioGroupBox();
            // The tags are the strings "1" to "3", while Selected is an int, so the group must
            // match them by their text.
            RadioButton[] buttons = Enumerable.Range(1, 3).Select(i => new RadioButton() { Tag = i.ToString() }).ToArray();
            group.Controls.AddRange(buttons);
            int changes = 0;
            group.SelectedChanged += (s, e) => changes++;
            using (Show(group))
            {
                group.Selected = 2;
                Assert.True(buttons[1].Checked);
                Assert.Equal(2, group.Selected);
                // No button carries tag 9, so the selection and the change count stay as they
                // were.
                group.Selected = 9;
                Assert.Equal(2, group.Selected);
                buttons[2].Checked = true;
                Assert.Equal(3, group.Selected);
                // Two changes are counted: setting Selected to 2 and checking the third button
                // directly.
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void ComboBindingCursorAndMessageHelpers()
        {
            ComboBox combo = new ComboBox();
            combo.Items.Add("old");
            // True clears the earlier "old" item; the items are the enum values themselves, in
            // declaration order, starting with Sunday.
            ComboBoxFunctions.FillByEnum(combo, typeof(DayOfWeek), true);
            Assert.Equal(7, combo.Items.Count);
            Assert.Equal(DayOfWeek.Sunday, combo.Items[0]);

            BindingSource complete = new BindingSource(new List<Row> { new Row { Name = "a", Town = "b" } }, null);
            BindingSource missing = new BindingSource(new List<Row> { new Row { Name = "a", Town = "b" }, new Row { Name = "c", Town = "" } }, null);
            Assert.True(BindingSourceHelpers.AllValuesSet(complete));
            Assert.False(BindingSourceHelpers.AllValuesSet(missing));
            // A null source counts as not all set.
            Assert.False(BindingSourceHelpers.AllValuesSet(null));

            Cursor before = Cursor.Current;
            CursorFunctions.toggleCursorWait();
            Assert.Equal(Cursors.WaitCursor, Cursor.Current);
            // While the wait cursor is on, this toggle restores the earlier cursor rather than
            // showing Hand.
            CursorFunctions.toggleCursor(Cursors.Hand);
            Assert.Equal(before, Cursor.Current);

            Assert.Equal("App :: Save", MessageBoxX.GetDialogCaption("App", "Save"));
            // A null second part leaves the first part alone, without the " :: " separator.
            Assert.Equal("App", MessageBoxX.GetDialogCaption("App", null));
            // The exception box also writes the error log, so its folder is set first.
            LogFileHandler.setLogBaseFolder(Temp.NewFolder());
            List<String> shown = AnswerOK(() => MessageBoxX.ShowApplicationException("Sender", "Save", "Could not save {name}", new IOException("disk full")));
            // The caption, the operation and the unchanged "{name}" text lead, then a blank line
            // and the exception's message.
            Assert.Equal(new[] { "Sender :: Save: Could not save {name}\r\n\r\ndisk full" }, shown);
            Assert.Contains("Sender(Save): Could not save {name}", File.ReadAllText(LogFileHandler.getLogFileError()));
        }

        [Fact]
        public void InputBoxAndComboBoxDialogReturnTheAnswerOrTheirCancelValue()
        {
            String text = null;
            // Enter types into the dialog and accepts it; the recorded caption is followed by ":
            // ".
            Assert.Equal(new[] { "Caption: " }, Answer(() => text = InputBox.Show("Name:", "Caption", "default"), dialog => Enter(dialog, "typed")));
            Assert.Equal("typed", text);
            Answer(() => text = InputBox.Show("Name:", "Caption", "default"), dialog => dialog.CancelButton.PerformClick());
            // Cancelling returns an empty string, not the default value or null.
            Assert.Equal("", text);

            ArrayList items = new ArrayList { "red", "green" };
            object chosen = null;
            // With true a value outside the list is accepted as typed.
            Answer(() => chosen = ComboBoxDialog.GetComboBoxValue("Colour", "Pick:", items, true), dialog => Enter(dialog, "blue"));
            Assert.Equal("blue", chosen);
            Answer(() => chosen = ComboBoxDialog.GetComboBoxValue("Colour", "Pick:", items, false), dialog => dialog.AcceptButton.PerformClick());
            // Accepting without a choice returns the first item.
            Assert.Equal("red", chosen);
            Answer(() => chosen = ComboBoxDialog.GetComboBoxValue("Colour", "Pick:", items, false), dialog => dialog.CancelButton.PerformClick());
            // Cancelling returns null.
            Assert.Null(chosen);
        }
    }
}
