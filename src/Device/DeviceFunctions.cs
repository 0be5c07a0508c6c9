using System.Collections.Generic;

namespace TorveTia.ValraDex.Device
{
    public class DeviceFunctions
    {
        /// <summary>
        /// Returns null, not an empty list, so callers must check for null.
        /// </summary>
        public static List<string> GetCOMPorts()
        {
            return null;
        }
    }
}
