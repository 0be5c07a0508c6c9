using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace TorveTia.ValraDex.XML.Serialization
{
    public static class SerializationFunctions
    {
        /// <summary>
        /// Serializes o as the given type. Null namespaces write no xmlns declarations.
        /// omitXmlDeclaration leaves out the declaration, for text that becomes part of a larger
        /// file.
        /// </summary>
        public static String SerializeToString(object o, Type type, XmlSerializerNamespaces namespaces, bool omitXmlDeclaration)
        {
            if (namespaces == null)
            {
                namespaces = new XmlSerializerNamespaces();
                namespaces.Add("", "");
            }

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = omitXmlDeclaration;

            using (StringWriter sw = new StringWriter())
            {
                using (XmlWriter writer = XmlWriter.Create(sw, settings))
                {
                    new XmlSerializer(type).Serialize(writer, o, namespaces);
                }
                return sw.ToString();
            }
        }
    }
}
