using System;
using System.Xml.Linq;

namespace TorveTia.ValraDex.XML
{
    public static class XMLFunctions
    {
        /// <summary>
        /// Indents the XML, one element per line. The declaration is left out.
        /// </summary>
        public static String PrettyPrintXml(String xml)
        {
            return XDocument.Parse(xml).ToString();
        }
    }
}
