/*
 * Queries the Active Directory schema. Searches under a caller-supplied DirectoryEntry filter on
 * governsID or attributeID, with the value escaped before it goes into the filter; they either
 * read a class's attribute values or test whether a schema object exists. The DirectoryContext
 * methods load the schema object itself and look up properties by name or a class by OID.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Text;

namespace TorveTia.ValraDex.DirectoryServices.ActiveDirectory
{
    public static class ActiveDirectorySchemaHelpers
    {
        /// <summary>
        /// Replaces each character that has meaning in an LDAP filter with a backslash and its two
        /// hex digits, so "a*b" becomes "a\2ab" and the value can neither add wildcards nor close
        /// the filter early.
        /// </summary>
        private static String EscapeLdapFilterValue(String value)
        {
            if (value == null)
            {
                return value;
            }
            StringBuilder sb = new StringBuilder();
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(ch); break;
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns every value of attributeName on the first object found with the given governsID;
        /// the list is empty when nothing matches or the attribute is not set.
        /// </summary>
        public static List<String> GetSchemaClassAttributeValues(DirectoryEntry dirEntry, String attributeName, String governsID)
        {
            if (dirEntry == null) { throw new ArgumentNullException("dirEntry"); }
            if (attributeName == null) { throw new ArgumentNullException("attributeName"); }
            if (governsID == null) { throw new ArgumentNullException("governsID"); }

            List<String> result = new List<String>();
            DirectorySearcher dirSearcher = new DirectorySearcher(dirEntry);
            dirSearcher.Filter = "(governsID=" + EscapeLdapFilterValue(governsID) + ")";
            SearchResult searchResult = dirSearcher.FindOne();

            if (searchResult != null)
            {
                ResultPropertyCollection propertyCollection = searchResult.Properties;
                foreach (String propertyName in propertyCollection.PropertyNames)
                {
                    // Property names are compared ignoring case, so asking for "mayContain" also
                    // matches "maycontain".
                    if (propertyName.Equals(attributeName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        foreach (object propertyValue in propertyCollection[propertyName])
                        {
                            // Each value is cast to String, so an attribute holding non-string
                            // values throws InvalidCastException.
                            result.Add((String)propertyValue);
                        }
                    }
                }
            }

            dirSearcher.Dispose();
            return result;
        }

        /// <summary>
        /// Maps each requested name to its schema property. Any name that fails, because
        /// FindProperty cannot resolve it or because it repeats a key already added, is silently
        /// left out, so the result can hold fewer entries than cns.
        /// </summary>
        public static Dictionary<String, ActiveDirectorySchemaProperty> GetActiveDirectorySchemaPropertiesFromCNs(DirectoryContext context, List<String> cns)
        {
            System.Collections.Generic.Dictionary<String, ActiveDirectorySchemaProperty> result = new Dictionary<String, ActiveDirectorySchemaProperty>();
            foreach (string attribute in cns)
            {
                try
                {
                    // The schema is fetched again for every attribute and disposed after the lookup.
                    using (ActiveDirectorySchema schema = ActiveDirectorySchema.GetSchema(context))
                    {
                        ActiveDirectorySchemaProperty prop = schema.FindProperty(attribute);
                        result.Add(attribute, prop);
                    }
                }
                catch (Exception) { }
            }
            return result;
        }

        /// <summary>
        /// Walks every schema class and returns the first whose trimmed OID equals governsID
        /// exactly, or null when none does.
        /// </summary>
        public static ActiveDirectorySchemaClass GetSchemaClass(DirectoryContext context, String governsID)
        {
            ActiveDirectorySchema schema = ActiveDirectorySchema.GetSchema(context);

            ActiveDirectorySchemaClass result = null;
            foreach (ActiveDirectorySchemaClass schemaClass in schema.FindAllClasses())
            {
                if (schemaClass.Oid.Trim().Equals(governsID))
                {
                    result = schemaClass;
                    break;
                }
            }
            schema.Dispose();
            return result;
        }

        public static Boolean ExistsAttribute(DirectoryEntry dirEntry, String attributeID)
        {
            Boolean exists = false;
            if (dirEntry == null) { throw new ArgumentNullException("dirEntry"); }
            if (attributeID == null) { throw new ArgumentNullException("attributeID"); }
            DirectorySearcher dirSearcher = new DirectorySearcher(dirEntry);
            dirSearcher.Filter = "(attributeID=" + EscapeLdapFilterValue(attributeID) + ")";
            SearchResult result = dirSearcher.FindOne();
            // The attribute counts as existing when the search under dirEntry finds at least one
            // object with that attributeID.
            exists = (result != null) ? true : false;
            dirSearcher.Dispose();
            return exists;
        }

        /// <summary>
        /// Same test using governsID. The class category is not checked, so any class with that OID
        /// counts.
        /// </summary>
        public static Boolean ExistsAuxiliaryClass(DirectoryEntry dirEntry, String governsID)
        {
            Boolean exists = false;
            if (dirEntry == null) { throw new ArgumentNullException("dirEntry"); }
            if (governsID == null) { throw new ArgumentNullException("governsID"); }
            DirectorySearcher dirSearcher = new DirectorySearcher(dirEntry);
            dirSearcher.Filter = "(governsID=" + EscapeLdapFilterValue(governsID) + ")";
            SearchResult result = dirSearcher.FindOne();
            exists = (result != null) ? true : false;
            dirSearcher.Dispose();
            return exists;
        }

    }
}
