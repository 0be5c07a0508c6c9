/*
 * Helpers for a WinForms DataGridView: removing and reading selected rows, validating cell edits
 * for duplicates and unchanged values, checking whether a row is fully filled or empty, and
 * setting visibility, read-only, resize and width on columns picked by name. Each column setter
 * first asks ColumNameExists, so names that match no column are skipped. The cell checks read
 * their row and column indexes from the grid's validating or cancel event args, so they are meant
 * to be called from those grid events.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TorveTia.ValraDex.Conversion;
using TorveTia.ValraDex.Text;

namespace TorveTia.ValraDex.Forms.Controls
{
    public static class DataGridViewHelpers
    {
        /// <summary>
        /// Remove all the selected rows
        /// </summary>
        /// <param name="dgv"></param>
        public static void RemoveAllSelectedRows(DataGridView dgv)
        {
            // A null grid is ignored, and the grid's uncommitted new row is skipped because it is
            // not a data row.
            if (dgv != null)
            {
                foreach (DataGridViewRow row in dgv.SelectedRows)
                {
                    if ( !row.IsNewRow )
                    {
                        dgv.Rows.Remove(row);
                    }
                }
            }
        }

        /// <summary>
        /// Get all the selected items from the DataGridView
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="dataGridView"></param>
        /// <returns></returns>
        public static List<T> GetSelectedItems<T>(DataGridView dataGridView)
        {
            List<T> selectedItems = new List<T>();

            foreach (DataGridViewRow row in dataGridView.SelectedRows)
            {
                // DataSource must be a BindingList<T> or the cast throws. Each grid row index is
                // used directly as the list index, so grid rows must be in list order. Items come
                // back in SelectedRows order, not grid order.
                selectedItems.Add(((System.ComponentModel.BindingList<T>)dataGridView.DataSource)[row.Index]);
            }

            return selectedItems;
        }

        /// <summary>
        /// Checks for duplicated value
        /// </summary>
        public static bool CheckDuplicate(DataGridView dgv, DataGridViewCellValidatingEventArgs e, int columnIndex)
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                // The row being edited is skipped so that its own current value does not count as
                // a duplicate. The == comparison is ordinal and case-sensitive, so 'abc' and 'ABC'
                // are not duplicates.
                if (e.RowIndex != row.Index)
                {
                    if (row.Cells[columnIndex].FormattedValue.ToString() ==
                            e.FormattedValue.ToString())
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if the old value is identical to the new value
        /// </summary>
        public static bool OldValueIsNewValue(DataGridView dgv, DataGridViewCellValidatingEventArgs e, StringComparison comparisonType)
        {
            // Compares the stored cell Value, not its formatted text, with the proposed edit, both
            // turned into strings and compared with the caller's comparison type.
            string oldValue = ConversionFunctions.toString(dgv[e.ColumnIndex, e.RowIndex].Value);
            string newValue = ConversionFunctions.toString(e.FormattedValue);

            return TextFunctions.Equals(oldValue, newValue, comparisonType);
        }

        public static bool AllCellValuesSetInRow(DataGridView dgv, DataGridViewCellCancelEventArgs e)
        {
            foreach (DataGridViewCell cell in dgv.Rows[e.RowIndex].Cells)
            {
                // A cell with empty formatted text counts as unset. A row with no cells makes both
                // this method and NoCellValuesSetInRow return true.
                if (cell.FormattedValue.ToString().Length == 0)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool NoCellValuesSetInRow(DataGridView dgv, DataGridViewCellCancelEventArgs e)
        {
            foreach (DataGridViewCell cell in dgv.Rows[e.RowIndex].Cells)
            {
                if (cell.FormattedValue.ToString().Length > 0)
                {
                    return false;
                }
            }

            return true;
        }

        public static bool ColumNameExists(DataGridView dgv, string ColumnName)
        {
            bool columnNameExists = false;

            try
            {
                // The name match is case-insensitive. Any exception from the lookup, such as one
                // from a name that finds no column, is swallowed and leaves the result false.
                columnNameExists = dgv.Columns[ColumnName].Name.Equals(ColumnName, StringComparison.InvariantCultureIgnoreCase);
            }
            catch {}

            return columnNameExists;
        }

        public static void SetColumnVisibility(DataGridView dgv, string[] ColumnNames, bool visible)
        {
            foreach (string columnName in ColumnNames)
            {
                if (ColumNameExists(dgv, columnName))
                {
                    dgv.Columns[columnName].Visible = visible;
                }
            }
        }

        public static void SetColumnReadOnly(DataGridView dgv, string[] ColumnNames, bool readOnly)
        {
            foreach (string columnName in ColumnNames)
            {
                if (ColumNameExists(dgv, columnName))
                {
                    dgv.Columns[columnName].ReadOnly = readOnly;
                }
            }
        }

        public static void SetColumnResizable(DataGridView dgv, string[] ColumnNames, DataGridViewTriState resizable)
        {
            foreach (string columnName in ColumnNames)
            {
                if (ColumNameExists(dgv, columnName))
                {
                    dgv.Columns[columnName].Resizable = resizable;
                }
            }            
        }

        public static void SetColumnsWidth(DataGridView dgv, string[,] ColumnNamesAndWidths)
        {
            // Each array row is a pair of name and width text, so {"Price","80"} sets column Price
            // to width 80. An exception in one pair skips only that pair.
            for ( int i = 0; i < ColumnNamesAndWidths.GetLength(0); i++ )
            {
                try
                {
                    string columnName = ColumnNamesAndWidths[i, 0];
                    int columnWidth = ConversionFunctions.toInt32(ColumnNamesAndWidths[i, 1]);

                    if (ColumNameExists(dgv, columnName))
                    {
                        dgv.Columns[columnName].Width = columnWidth;
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
