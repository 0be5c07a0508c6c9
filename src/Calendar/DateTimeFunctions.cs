using System;

namespace TorveTia.ValraDex.Calendar
{
    public static class DateTimeFunctions
    {
        /// <summary>
        /// The current local date and time as "yyyy-MM-dd HH:mm:ss".
        /// </summary>
        public static String GetDefaultDateFormat()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }
    }
}
