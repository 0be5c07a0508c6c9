/*
 * Lists printers from three sources and reads their properties. Local printers come from the
 * installed-printer names. Active Directory printers come from a subtree search for print-queue
 * objects under an LDAP path, bound with or without credentials, and each result is mapped to a
 * PrinterQueue. Printer properties are read through a WMI Win32_Printer query whose name filter is
 * escaped first; the key/value form also backs the single-property lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.DirectoryServices;
using System.Drawing.Printing;
using System.Management;
using System.Linq.Expressions;

namespace TorveTia.ValraDex.Device.Printers
{
    public static class PrinterFunctions
    {
        public static List<PrinterQueue> GetPrintersLocals()
        {
            List<PrinterQueue> printerqueues = new List<PrinterQueue>();
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                // Only Name is set on these queues; share, server, UNC name and URL stay null.
                PrinterQueue printerqueue = new PrinterQueue(printerName);
                printerqueues.Add(printerqueue);
            }
            return printerqueues;
        }

        public static List<PrinterQueue> GetPrintersFromActiveDirectory(string LdapUrl)
        {
            using DirectoryEntry de = new DirectoryEntry(LdapUrl);
            // Binds with the caller's current credentials; the entry is disposed after the search
            // returns.
            List<PrinterQueue> printerqueues = searchPrintes(de);
            return printerqueues;
        }

        public static List<PrinterQueue> GetPrintersFromActiveDirectory(string LdapUrl, String Username, String Password)
        {
            using DirectoryEntry de = new DirectoryEntry(LdapUrl, Username, Password);
            // Same search, but the LDAP path is bound with the given user name and password.
            List<PrinterQueue> printerqueues = searchPrintes(de);
            return printerqueues;
        }

        private static List<PrinterQueue> searchPrintes(DirectoryEntry de)
        {
            List<PrinterQueue> printerqueues = new List<PrinterQueue>();
            string filterPrinters = "(objectCategory=printQueue)";
            using DirectorySearcher dsFetch = new DirectorySearcher(filterPrinters);
            dsFetch.SearchRoot = de;
            dsFetch.SearchScope = SearchScope.Subtree;
            // A non-zero PageSize makes the searcher page its results, so a directory holding more
            // printers than the server's per-query limit is still listed in full.
            dsFetch.PageSize = 1000;

            using SearchResultCollection found = dsFetch.FindAll();
            foreach (SearchResult results in found)
            {
                // Each attribute is read at index 0. name, serverName and uNCName are always
                // published; the optional printShareName and url are null when missing.
                PrinterQueue pQueue = new PrinterQueue(results.Properties["name"][0].ToString());
                pQueue.PrintShareName = results.Properties["printShareName"].Cast<Object>().FirstOrDefault()?.ToString();
                pQueue.ServerName = results.Properties["serverName"][0].ToString();
                pQueue.UncName = results.Properties["uNCName"][0].ToString();
                pQueue.Url = results.Properties["url"].Cast<Object>().FirstOrDefault()?.ToString();
                printerqueues.Add(pQueue);
            }
            return printerqueues;
        }

        /// <summary>
        /// Doubles backslashes and escapes single quotes so that the name cannot close the quoted
        /// WQL string; null passes through unchanged.
        /// </summary>
        private static String EscapeWqlString(String value)
        {
            if (value == null)
            {
                return value;
            }
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }

        public static List<PropertyData> GetPrinterProperties(String PrinterName)
        {
            List<PropertyData> lstPrinterProperties = new List<PropertyData>();
            // LIKE with a leading % matches every printer whose name ends with PrinterName, so
            // several printers can match, and all their properties go into one list.
            string query = string.Format("SELECT * from Win32_Printer WHERE Name LIKE '%{0}'", EscapeWqlString(PrinterName));
            using var searcher = new ManagementObjectSearcher(query);
            using var printers = searcher.Get();
            foreach (var printer in printers)
            {
                foreach (PropertyData data in printer.Properties)
                {
                    lstPrinterProperties.Add(data);
                }
            }
            return lstPrinterProperties;
        }

        public static Dictionary<String,Object> GetPrinterPropertiesKV(String PrinterName)
        {
            Dictionary<String, Object> lstPrinterProperties = new Dictionary<String,Object>();
            string query = string.Format("SELECT * from Win32_Printer WHERE Name LIKE '%{0}'", EscapeWqlString(PrinterName));
            using var searcher = new ManagementObjectSearcher(query);
            using var printers = searcher.Get();
            foreach (var printer in printers)
            {
                foreach (PropertyData data in printer.Properties)
                {
                    // Property names repeat for each matching printer, so when two printers match,
                    // the second Add throws ArgumentException.
                    lstPrinterProperties.Add(data.Name,data.Value);
                }
            }
            return lstPrinterProperties;
        }

        public static Object GetPrinterProperty(String PrinterName, String propertyName)
        {
            // The indexer throws KeyNotFoundException when no printer matched or the name is
            // absent; the default dictionary compares keys case-sensitively.
            return GetPrinterPropertiesKV(PrinterName)[propertyName];
        }

    }
}
