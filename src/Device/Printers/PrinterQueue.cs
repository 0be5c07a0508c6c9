/*
 * Holds the name and address fields of one print queue, filled by PrinterFunctions from local
 * printer names or from directory search results.
 */
using System;

namespace TorveTia.ValraDex.Device.Printers
{
    public class PrinterQueue
    {
        public String Name { get; set; }
        public String PrintShareName { get; set; }
        public String ServerName { get; set; }
        public String UncName { get; set; }
        public String Url { get; set; }

        public PrinterQueue(String Name)
        {
            this.Name = Name;
        }

        public PrinterQueue(String Name, String UncName, String Url)
        {
            // PrintShareName and ServerName stay null with this constructor.
            this.Name = Name;
            this.UncName = UncName;
            this.Url = Url;
        }
    }
}
