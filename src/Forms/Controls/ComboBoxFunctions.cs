/*
 * Adds every value of an enum type to a combo box's items, after optionally clearing the existing
 * items.
 */
using System;
using TorveTia.ValraDex;
using System.Windows.Forms;

namespace TorveTia.ValraDex.Forms.Controls
{
	public class ComboBoxFunctions
	{
		public static void FillByEnum(ComboBox cbo, Type type, bool clear)
		{
			if (clear)
				cbo.Items.Clear();

			foreach (object item in Enum.GetValues(type))
			{
				cbo.Items.Add(item);
			}
		}

	}
}
