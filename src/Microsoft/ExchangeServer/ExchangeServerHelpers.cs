using TorveTia.ValraDex.Conversion;
using TorveTia.ValraDex.Windows;
using System;
using System.IO;

namespace TorveTia.ValraDex.Microsoft.ExchangeServer
{
    public class ExchangeServerHelpers
    {
        /// <summary>
        /// Null, like the folder, when the key or value cannot be read.
        /// </summary>
        public static String GetOWAWebConfigPath()
        {
            String folder = GetOWAWebConfigFolder();
            return folder == null ? null : Path.Combine(folder, "web.config");
        }

        /// <summary>
        /// Returns null when the key or value cannot be read, because every exception is swallowed.
        /// </summary>
        public static String GetOWAWebConfigFolder()
        {
            String resString = null;
            try
            {
                // Get Webconfig Path from Registry
                global::Microsoft.Win32.RegistryKey RegKeyExchangeServerSetup = RegistryFunctions.GetKey("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\ExchangeServer\\v15\\Setup");
                if (RegKeyExchangeServerSetup != null)
                {
                    resString = ConversionFunctions.toString(RegKeyExchangeServerSetup.GetValue("MsiInstallPath"), null);
                    // Appends the OWA front-end folder to the install path taken from the
                    // registry, when the key holds one.
                    if (resString != null)
                        resString = Path.Combine(resString, @"FrontEnd\HttpProxy\owa");
                }
                // Runs even when the key is null; the resulting exception is caught, and null is
                // returned.
                RegKeyExchangeServerSetup.Close();
            }
            catch (Exception) { }

            return resString;
        }
    }
}
