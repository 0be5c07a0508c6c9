using System;
using Microsoft.Win32;

namespace TorveTia.ValraDex.Windows
{
    public static class RegistryFunctions
    {
        /// <summary>
        /// Opens a key given as "HKEY_LOCAL_MACHINE\SOFTWARE\..." read-only. Null when the hive is
        /// unknown or the key does not exist.
        /// </summary>
        public static RegistryKey GetKey(String path)
        {
            int split = path.IndexOf('\\');
            String hive = split < 0 ? path : path.Substring(0, split);
            String subKey = split < 0 ? "" : path.Substring(split + 1);

            RegistryKey root = null;
            switch (hive.ToUpperInvariant())
            {
                case "HKEY_LOCAL_MACHINE": root = Registry.LocalMachine; break;
                case "HKEY_CURRENT_USER": root = Registry.CurrentUser; break;
                case "HKEY_CLASSES_ROOT": root = Registry.ClassesRoot; break;
                case "HKEY_USERS": root = Registry.Users; break;
                case "HKEY_CURRENT_CONFIG": root = Registry.CurrentConfig; break;
                default: return null;
            }

            return root.OpenSubKey(subKey, false);
        }
    }
}
