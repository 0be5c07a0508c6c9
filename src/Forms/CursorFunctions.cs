/*
 * Toggles the cursor through one shared static slot. The first call saves the current cursor and
 * shows the given one. The next call restores the saved cursor and ignores its argument, so calls
 * must come in pairs.
 */
using System.Windows.Forms;

namespace TorveTia.ValraDex.Forms
{
    public class CursorFunctions
    {
        private static Cursor previous = null;

        public static void toggleCursor(Cursor cursor)
        {
            if (previous == null)
            {
                previous = Cursor.Current;
                Cursor.Current = cursor;
            }
            else
            {
                Cursor.Current = previous;
                previous = null;
            }
        }

        public static void toggleCursorWait()
        {
            toggleCursor(Cursors.WaitCursor);
        }
    }
}
