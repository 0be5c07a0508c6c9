using System.Collections.Generic;

namespace TorveTia.ValraDex.Device
{
    public class DeviceFunctions
    {
        /// <summary>
        /// The serial port names the system has; an empty list when there are none.
        /// </summary>
        public static List<string> GetCOMPorts()
        {
            return new List<string>(System.IO.Ports.SerialPort.GetPortNames());
        }
    }
}
