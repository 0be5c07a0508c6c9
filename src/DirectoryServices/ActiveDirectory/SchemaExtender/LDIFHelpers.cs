using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using TorveTia.ValraDex.Calendar;
using TorveTia.ValraDex.DirectoryServices;
using TorveTia.ValraDex.DirectoryServices.ActiveDirectory;
using TorveTia.ValraDex.FileSystem;
using TorveTia.ValraDex.Security;
using TorveTia.ValraDex.Text;
using static TorveTia.ValraDex.Text.TextFunctions;

namespace TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender
{
    /// <summary>
    /// Builders that turn schema descriptions into LDIF text lines. Each builder returns its own
    /// list, so callers can join records in the order the import must apply them.
    /// </summary>
    public static class LDIFHelpers
    {
        /// <summary>
        /// Enum to state which type of modification appending of readdings.
        /// </summary>
        public enum MODIFICATION_TYPE
        {
            ADD = 1,
            DELETE = 2
        };

        /// <summary>
        /// Every header line is blank or starts with "#", which LDIF reads as a comment. The header
        /// therefore never forms a record, and the blank lines keep it apart from the first record.
        /// </summary>
        private static List<string> buildLdifHeader(String CreatedBy)
        {
            return new List<string>() { 
                "" ,
                "# Automatically created by " + CreatedBy,
                "# Date: " + DateTimeFunctions.GetDefaultDateFormat(),
                "# User: " + Environment.UserName,
                ""
            };
        }

        /// <summary>
        /// Creates a new ldif file for later use.
        /// </summary>
        /// <param name="LdifFileName">The Ldif file path/name.</param>
        /// <param name="lines">The lines of texts that need to be written to the ldif file.</param>
        public static void WriteLdifFile(String LdifFileName, List<String> lines)
        {
            // The old file is removed and the writer opens with append false, so the file holds
            // only the given lines.
            FileSystemFunctions.DeleteFile(LdifFileName);

            System.IO.StreamWriter sw = new System.IO.StreamWriter(LdifFileName, false);
            foreach (String item in lines)
            {
                sw.WriteLine(item);
            }
            sw.Flush();
            sw.Close();
        }

        /// <summary>
        /// Writes a new ldif file with the required information from the schema file, so that the attributes and the auxiliary class is created.
        /// If this file is injected into the active directory schema, the new attributes and the auxiliary class, with the corresponding rights, is created.
        /// </summary>
        /// <param name="ldifFileName">The path and name of the ldif file.</param>
        /// <param name="domainBaseDN">The base DN of the domain.</param>
        /// <param name="schemaClass">The parent auxiliary class schema.</param>
        /// <param name="schemaClassExists">if set to <c>true</c> the schema class already exists.</param>
        /// <param name="schemaProperties">The schema properties which are defined within the *.schema file in the <propertyDefinition> tags.</param>
        public static void WriteLDFFileAttributesAdd(
            String ldifFileName,
            String domainBaseDN,
            AuxiliaryClassSchema schemaClass,
            Boolean schemaClassExists,
            List<ActiveDirectorySchemaProperty> schemaProperties,
            String createdBy
        )
        {
            // Attribute records come before the class records. The class's mayContain values name
            // these attributes, and the import applies records in file order.
            List<string> lines = new List<string>();
            lines.AddRange(buildLdifHeader(createdBy));
            foreach (ActiveDirectorySchemaProperty property in schemaProperties)
            {
                lines.AddRange(buildAttributeAdd(domainBaseDN, property));
            }

            // An existing class only gets mayContain values appended, while a missing class is
            // created with its full definition.
            if (schemaClassExists)
                lines.AddRange(buildSchemaClassMayContainAppend(domainBaseDN, schemaClass, schemaProperties));
            else
                lines.AddRange(buildSchemaClassAdd(domainBaseDN, schemaClass, schemaProperties));


            WriteLdifFile(ldifFileName, lines);
        }

        /// <summary>
        /// Writes a new ldif file with the required information from the schema file, so that the attributes and the auxiliary class is created.
        /// If this file is injected into the active directory schema, the new attributes and the auxiliary class, with the corresponding rights, is created.
        /// </summary>
        /// <param name="ldifFileName">The path and name of the ldif file.</param>
        /// <param name="domainBaseDN">The base DN of the domain.</param>
        /// <param name="attributeSchemas">The list of all schema properties which are defined within the *.schema file in the <propertyDefinition> tags.</param>
        public static void WriteLDFFileAttributesAdd(
            String ldifFileName,
            String domainBaseDN,
            List<AttributeSchema> attributeSchemas,
            List<AuxiliaryClassSchemaExtension> auxExtensions,
            String createdBy
        )
        {
            List<String> lines = new List<string>();
            lines.AddRange(buildLdifHeader(createdBy));
            foreach (AttributeSchema attribute in attributeSchemas)
            {
                // Only attributes flagged Create get an add record. The others are assumed to be
                // in the schema already.
                if (attribute.Create)
                    lines.AddRange(buildAttributeAdd(domainBaseDN, attribute));
            }

            foreach (AuxiliaryClassSchemaExtension auxExtension in auxExtensions)
            {
                // Exists decides between a modify on the existing class and a full class add.
                if (auxExtension.AuxiliaryClassSchema.Exists)
                    lines.AddRange(buildSchemaClassMayContainAppend(domainBaseDN, auxExtension.AuxiliaryClassSchema, auxExtension.AttributeSchemas));
                else
                    lines.AddRange(buildSchemaClassAdd(domainBaseDN, auxExtension.AuxiliaryClassSchema, auxExtension.AttributeSchemas));
            }


            WriteLdifFile(ldifFileName, lines);
        }


        /// <summary>
        /// Calls the ldifde.exe from the operating system from within .NET and injects the given ldif file into the active directory schema.
        /// </summary>
        /// <param name="LdifdeEXE">The absolute path to ldifde.exe</param>
        /// <param name="LdifFileName">The LDIF file with the new information which should be integratly into the active directory schema.</param>
        /// <param name="LogFileFolder">The log file folder.</param>
        public static void ExecuteLDIF(String LdifdeEXE, String LdifFileName, String LogFileFolder)
        {
            try
            {
                // Both paths are wrapped in double quotes so a path with spaces stays one
                // command-line argument.
                LdifFileName = TextFunctions.QuoteString(LdifFileName, "\"");
                LogFileFolder = TextFunctions.QuoteString(LogFileFolder, "\"");



                // ldifde switches: -i imports, -f names the LDIF file and -j names the log folder.
                // Example: -j "C:\logs" -i -f "C:\ext.ldf".
                String Arguments = "-j " + LogFileFolder + " -i -f " + LdifFileName;

                Process process = new Process();
                process.StartInfo.FileName = LdifdeEXE;
                process.StartInfo.Arguments = Arguments;
                // UseShellExecute must be false when standard output is redirected. CreateNoWindow
                // keeps the console window hidden.
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.RedirectStandardOutput = true;
                process.Start();
                // The output is read to its end, so a full pipe cannot stop the tool.
                process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                process.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Writes a new attribute with the given information from the ActiveDirectorySchemaProperty class to an list of strings, which can be written to a new ldif file.
        /// </summary>
        /// <param name="domainBaseDN">The domain the base DN.</param>
        /// <param name="schemaProperty">The new attribute information.</param>
        public static List<String> buildAttributeAdd(String domainBaseDN, ActiveDirectorySchemaProperty schemaProperty)
        {
            List<String> lines = new List<String>();

            // Each attribute record ends with a schemaUpdateNow record, so later records in the
            // same file, such as mayContain lists, can refer to it.
            lines.Add("");
            lines.Add("# Adding Attribute '" + schemaProperty.CommonName + "'");
            lines.Add("dn: CN=" + schemaProperty.CommonName + ",CN=Schema,CN=Configuration," + domainBaseDN);
            lines.Add("changetype: add");
            lines.Add("adminDescription: " + schemaProperty.Description);
            lines.Add("adminDisplayName: " + schemaProperty.CommonName);
            // A line that starts with one space continues the previous line in LDIF. The import
            // drops the space and joins the two lines.
            lines.Add("attributeID:");
            lines.Add(" " + schemaProperty.Oid);
            lines.Add("attributeSyntax: 2.5.5.12");
            lines.Add("cn: " + schemaProperty.CommonName);
            lines.Add("distinguishedName:");
            lines.Add(" CN=" + schemaProperty.CommonName + ",CN=Schema,CN=Configuration," + domainBaseDN);
            // instanceType 4 marks the object as writable on this server.
            lines.Add("instanceType: 4");
            lines.Add("lDAPDisplayName: " + schemaProperty.CommonName);
            lines.Add("name: " + schemaProperty.Name);
            lines.Add("objectCategory:");
            lines.Add(" CN=Attribute-Schema,CN=Schema,CN=Configuration," + domainBaseDN);
            lines.Add("objectClass: Top");
            lines.Add("objectClass: attributeSchema");
            lines.Add("oMSyntax: 64");
            // searchFlags 1 asks for an index on the attribute, and isMemberOfPartialAttributeSet
            // TRUE adds it to the global catalog.
            if (schemaProperty.IsIndexed)
                lines.Add("searchFlags: 1");
            if (schemaProperty.IsInGlobalCatalog)
                lines.Add("isMemberOfPartialAttributeSet: TRUE");
            lines.Add("showInAdvancedViewOnly: TRUE");
            lines.Add("");
            lines.AddRange(buildSchemaUpdateNow());

            return lines;
        }

        /// <summary>
        /// Builds the attribute add.
        /// </summary>
        /// <param name="attributeSchema">The attribute schema.</param>
        public static List<String> buildAttributeAdd(String domainBaseDN, AttributeSchema attributeSchema)
        {
            List<String> lines = new List<String>();

            lines.Add("");
            lines.Add("# Adding Attribute '" + attributeSchema.CommonName + "'");
            lines.Add("dn: CN=" + attributeSchema.CommonName + ",CN=Schema,CN=Configuration," + domainBaseDN);
            lines.Add("changetype: add");
            lines.Add("adminDescription: " + attributeSchema.AdminDescription);
            // An empty AdminDisplayName falls back to CommonName.
            if (!isEmptyString(attributeSchema.AdminDisplayName, true))
                lines.Add("adminDisplayName: " + attributeSchema.AdminDisplayName);
            else
                lines.Add("adminDisplayName: " + attributeSchema.CommonName);
            lines.Add("attributeID:");
            lines.Add(" " + attributeSchema.AttributeID);
            lines.Add("attributeSyntax: " + attributeSchema.AttributeSyntaxString);
            lines.Add("cn: " + attributeSchema.CommonName);
            lines.Add("distinguishedName:");
            lines.Add(" CN=" + attributeSchema.CommonName + ",CN=Schema,CN=Configuration," + domainBaseDN);
            lines.Add("instanceType: 4");
            // An empty LdapDisplayName falls back to CommonName, the same rule the class builders
            // use.
            if (isEmptyString(attributeSchema.LdapDisplayName, true))
                lines.Add("lDAPDisplayName: " + attributeSchema.CommonName);
            else
                lines.Add("lDAPDisplayName: " + attributeSchema.LdapDisplayName);
            lines.Add("name: " + attributeSchema.Name);
            lines.Add("objectCategory:");
            lines.Add(" CN=Attribute-Schema,CN=Schema,CN=Configuration," + domainBaseDN);
            lines.Add("objectClass: Top");
            lines.Add("objectClass: attributeSchema");

            // The oMSyntax comes from the same AttributeSyntax object, so it has to agree with the
            // attributeSyntax string written above.
            lines.Add("oMSyntax: " + attributeSchema.AttributeSyntax.oMSyntax);
            if (attributeSchema.IndexThis) lines.Add("searchFlags: 1");
            if (attributeSchema.ReplicateThis) lines.Add("isMemberOfPartialAttributeSet: TRUE");

            lines.Add("showInAdvancedViewOnly: TRUE");
            lines.Add("");
            lines.AddRange(buildSchemaUpdateNow());


            return lines;
        }

        /// <summary>
        /// Any modificationType other than DELETE yields "add", and so does a value cast from an
        /// undefined number.
        /// </summary>
        public static List<String> buildSchemaClassModifyAuxiliaryClass(string DomainBaseDN, AuxiliaryClassSchema schemaClass, MODIFICATION_TYPE modificationType)
        {
            List<String> lines = new List<String>();

            String MOD_ADD_DELETE = null;
            switch (modificationType)
            {
                case MODIFICATION_TYPE.DELETE:
                    MOD_ADD_DELETE = "delete";
                    break;
                default:
                    MOD_ADD_DELETE = "add";
                    break;
            }

            lines.Add(schemaClass.BuildDNSchemaConfiguration(DomainBaseDN));
            lines.Add("changetype: modify");
            lines.Add(MOD_ADD_DELETE + ": auxiliaryClass");
            if (isEmptyString(schemaClass.LdapDisplayName, true))
                lines.Add("auxiliaryClass: " + schemaClass.CommonName);
            else
                lines.Add("auxiliaryClass: " + schemaClass.LdapDisplayName);
            // "-" closes the modify operation and the blank line closes the record. Both are
            // needed before the next record.
            lines.Add("-");
            lines.Add("");
            lines.AddRange(buildSchemaUpdateNow());

            return lines;
        }




        /// <summary>
        /// Builds the attribute deactivation.
        /// </summary>
        /// <param name="domainBaseDN">The domain base DN.</param>
        /// <param name="schemaPropertyCommonName">Name of the schema property common.</param>
        public static List<String> buildAttributeDeactivate(String domainBaseDN, String schemaPropertyCommonName)
        {
            // Schema attributes are not removed. Setting isDefunct TRUE deactivates the attribute,
            // and buildAttributeReactivate reverses this with FALSE.
            List<String> lines = new List<String>();

            lines.Add("");
            lines.Add("# Deactivating Attribute '" + schemaPropertyCommonName + "'");
            lines.Add("dn: CN=" + schemaPropertyCommonName + ",CN=Schema,CN=Configuration," + domainBaseDN);
            lines.Add("changetype: modify");
            lines.Add("replace: isDefunct");
            lines.Add("isDefunct: TRUE");
            lines.Add("-");
            lines.Add("");
            lines.AddRange(buildSchemaUpdateNow());

            return lines;
        }

        /// <summary>
        /// Builds the schema class modify auxiliary add.
        /// </summary>
        /// <param name="domainBaseDN">The domain base DN.</param>
        /// <param name="schemaClass">The schema class.</param>
        public static List<String> buildAuxiliaryClassAdd(String domainBaseDN, AuxiliaryClassSchema schemaClass)
        {
            // Unlike the other builders, this one appends no schemaUpdateNow record.
            // buildSchemaClassAdd adds it right after the call.
            List<String> lines = new List<String>();

            lines.Add("# Adding Auxiliary Class '" + schemaClass.CommonName + "' to " + schemaClass.SchemaClassType.CN);
            lines.Add(schemaClass.BuildDNSchemaConfiguration(domainBaseDN));
            lines.Add("changetype: modify");
            lines.Add("add: auxiliaryClass");
            if (isEmptyString(schemaClass.LdapDisplayName, true))
                lines.Add("auxiliaryClass: " + schemaClass.CommonName);
            else
                lines.Add("auxiliaryClass: " + schemaClass.LdapDisplayName);
            lines.Add("-");
            lines.Add("");

            return lines;
        }

        /// <summary>
        /// Builds the schema class add.
        /// </summary>
        /// <param name="domainBaseDN">The domain base DN.</param>
        /// <param name="schemaClass">The schema class.</param>
        /// <param name="attributeSchemas">The attribute schemas.</param>
        public static List<String> buildSchemaClassAdd(String domainBaseDN, AuxiliaryClassSchema schemaClass, List<AttributeSchema> attributeSchemas)
        {
            // Steps run in a fixed order: create the class, refresh the schema, link it as an
            // auxiliary class to its target class, then refresh again. The link needs the new
            // class already loaded.
            List<String> lines = new List<String>();

            lines.Add("");
            lines.Add("# Adding schema class '" + schemaClass.CommonName + "'");
            lines.Add("dn: CN=" + schemaClass.CommonName + ",CN=Schema,CN=Configuration," + domainBaseDN);
            lines.Add("changetype: add");
            if (!isEmptyString(schemaClass.AdminDescription, true))
                lines.Add("adminDescription: " + schemaClass.AdminDescription);

            lines.Add("adminDisplayName: " + schemaClass.AdminDisplayName);
            lines.Add("cn: " + schemaClass.CommonName);
            lines.Add("defaultSecurityDescriptor:");
            // The SDDL string spans two continuation lines. It grants Domain Admins and SYSTEM
            // broad rights, and Authenticated Users read and list rights.
            lines.Add(" D:(A;;RPWPCRCCDCLCLOLORCWOWDSDDTDTSW;;;DA)(A;;RPWPCRCCDCLCLORCWOWDSDDTSW;;;SY)");
            lines.Add(" (A;;RPLCLORC;;;AU)");
            lines.Add("distinguishedName:");
            lines.Add(" CN=" + schemaClass.CommonName + ",CN=Schema,CN=Configuration," + domainBaseDN);
            lines.Add("governsID:");
            lines.Add(" " + schemaClass.GovernsID);
            lines.Add("instanceType: 4");
            if (isEmptyString(schemaClass.LdapDisplayName, true))
                lines.Add("lDAPDisplayName: " + schemaClass.CommonName);
            else
                lines.Add("lDAPDisplayName: " + schemaClass.LdapDisplayName);
            //Attributes
            foreach (AttributeSchema attribute in attributeSchemas)
            {
                // Every given attribute is listed here by LdapDisplayName whatever its Create
                // flag, unlike buildSchemaClassMayContainAppend. An empty one falls back to
                // CommonName, as in buildAttributeAdd.
                lines.Add("mayContain: " + (isEmptyString(attribute.LdapDisplayName, true) ? attribute.CommonName : attribute.LdapDisplayName));
            }
            lines.Add("name: " + schemaClass.Name);
            lines.Add("objectCategory: CN=Class-Schema,CN=Schema,CN=Configuration," + domainBaseDN);
            lines.Add("objectClass: Top");
            lines.Add("objectClass: classSchema");
            // objectClassCategory 3 makes this an auxiliary class, which can only be attached to
            // other classes, not instantiated alone.
            lines.Add("objectClassCategory: 3");
            lines.Add("rDNAttID: cn");
            lines.Add("showInAdvancedViewOnly: TRUE");
            lines.Add("subClassOf: Top");
            lines.Add("systemOnly: FALSE");

            lines.Add("");
            lines.AddRange(buildSchemaUpdateNow());
            lines.AddRange(buildAuxiliaryClassAdd(domainBaseDN, schemaClass));
            lines.AddRange(buildSchemaUpdateNow());


            return lines;
        }

        /// <summary>
        /// Builds the schema class add.
        /// </summary>
        /// <param name="domainBaseDN">The domain base DN.</param>
        /// <param name="schemaClass">The schema class.</param>
        /// <param name="schemaProperties">The schema properties.</param>
        public static List<String> buildSchemaClassAdd(String domainBaseDN, AuxiliaryClassSchema schemaClass, List<ActiveDirectorySchemaProperty> schemaProperties)
        {
            return buildSchemaClassAdd(domainBaseDN, schemaClass, AttributeSchema.ToAttributeSchemaList(schemaProperties));
        }

        /// <summary>
        /// Builds the schema class may contain append.
        /// </summary>
        /// <param name="DomainBaseDN">The domain base DN.</param>
        /// <param name="schemaClass">The schema class.</param>
        /// <param name="attributeSchemas">The attribute schemas.</param>
        public static List<String> buildSchemaClassMayContainAppend(String DomainBaseDN, AuxiliaryClassSchema schemaClass, List<AttributeSchema> attributeSchemas)
        {
            // Only attributes flagged Create are appended. If none qualify, every line is cleared
            // and an empty list comes back, so no modify record without values is ever written.
            List<String> lines = new List<String>();

            int CountAttributes = 0;

            lines.Add("# Adding Attributes to Auxiliary Class '" + schemaClass.CommonName + "'");
            lines.Add("dn: CN=" + schemaClass.CommonName + ",CN=Schema,CN=Configuration," + DomainBaseDN);
            lines.Add("changetype: modify");
            lines.Add("add: mayContain");
            foreach (AttributeSchema item in attributeSchemas)
            {
                if (item.Create)
                {
                    lines.Add("mayContain: " + (isEmptyString(item.LdapDisplayName, true) ? item.CommonName : item.LdapDisplayName));
                    CountAttributes += 1;
                }
            }

            lines.Add("-");
            lines.Add("");
            lines.AddRange(buildSchemaUpdateNow());

            if (CountAttributes == 0)
                lines.Clear();


            return lines;
        }

        /// <summary>
        /// Builds the schema class may contain append.
        /// </summary>
        /// <param name="DomainBaseDN">The domain base DN.</param>
        /// <param name="schemaClass">The schema class.</param>
        /// <param name="properties">The schema properties.</param>
        public static List<String> buildSchemaClassMayContainAppend(String DomainBaseDN, AuxiliaryClassSchema schemaClass, List<ActiveDirectorySchemaProperty> properties)
        {
            // This overload lists each property by CommonName and has no empty check, so an empty
            // list still produces the record.
            List<String> lines = new List<String>();
            lines.Add("dn: CN=" + schemaClass.CommonName + ",CN=Schema,CN=Configuration," + DomainBaseDN);
            lines.Add("changetype: modify");
            lines.Add("add: mayContain");
            foreach (ActiveDirectorySchemaProperty item in properties)
            {
                lines.Add("mayContain: " + item.CommonName);
            }

            lines.Add("-");
            lines.Add("");
            lines.AddRange(buildSchemaUpdateNow());


            return lines;
        }

        /// <summary>
        /// Add an attribute to an auxiliary class, which is allowed to contain this attribute (for updates).
        /// </summary>
        /// <param name="DomainBaseDN">The domain base DN.</param>
        /// <param name="schemaClass">The schema class.</param>
        /// <param name="schemaProperty">The schema property.</param>
        public static List<String> buildSchemaClassMayContainAdd(String DomainBaseDN, AuxiliaryClassSchema schemaClass, ActiveDirectorySchemaProperty schemaProperty)
        {
            List<String> lines = new List<String>();
            lines.Add("dn: CN=" + schemaClass.CommonName + ",CN=Schema,CN=Configuration," + DomainBaseDN);
            lines.Add("changetype: modify");
            lines.Add("add: mayContain");
            lines.Add("mayContain: " + schemaProperty.CommonName);
            lines.Add("-");
            lines.Add("");
            lines.AddRange(buildSchemaUpdateNow());


            return lines;
        }

        public static List<String> buildSchemaClassMayContainRemove(String DomainBaseDN, AuxiliaryClassSchema schemaClass, ActiveDirectorySchemaProperty schemaProperty)
        {
            return buildSchemaClassMayContainRemove(DomainBaseDN, schemaClass.CommonName, schemaProperty.CommonName);
        }

        /// <summary>
        /// Deletes one mayContain value from the class. The property is addressed by common name.
        /// </summary>
        public static List<String> buildSchemaClassMayContainRemove(String DomainBaseDN, String schemaClassCommonName, String schemaPropertyCommonName)
        {
            List<String> lines = new List<String>();
            lines.Add("dn: CN=" + schemaClassCommonName + ",CN=Schema,CN=Configuration," + DomainBaseDN);
            lines.Add("changetype: modify");
            lines.Add("delete: mayContain");
            lines.Add("mayContain: " + schemaPropertyCommonName);
            lines.Add("-");
            lines.Add("");
            lines.AddRange(buildSchemaUpdateNow());

            return lines;
        }

        /// <summary>
        /// Build command to deactivate the given attribute property inside the active directory scheme.
        /// </summary>
        /// <param name="domainBaseDN">The domain base DN.</param>
        /// <param name="schemaProperty">The schema property.</param>
        public static List<String> buildAttributeDeactivate(String domainBaseDN, ActiveDirectorySchemaProperty schemaProperty)
        {
            // Delegates to the common-name overload, so both deactivation paths write the same
            // record.
            return buildAttributeDeactivate(domainBaseDN, schemaProperty.CommonName);
        }

        /// <summary>
        /// Build command to reactivate the given attribute property inside the active directory scheme.
        /// </summary>
        /// <param name="domainBaseDN">The domain base DN.</param>
        /// <param name="schemaProperty">The schema property.</param>
        public static List<String> buildAttributeReactivate(String domainBaseDN, ActiveDirectorySchemaProperty schemaProperty)
        {
            List<String> lines = new List<String>();

            lines.Add("");
            lines.Add("# Reactivating Attribute '" + schemaProperty.CommonName + "'");
            lines.Add("dn: CN=" + schemaProperty.CommonName + ",CN=Schema,CN=Configuration," + domainBaseDN);
            lines.Add("changetype: modify");
            lines.Add("replace: isDefunct");
            lines.Add("isDefunct: FALSE");
            lines.Add("-");
            lines.Add("");
            lines.AddRange(buildSchemaUpdateNow());

            return lines;
        }

        /// <summary>
        /// Adds a schema update command in lines.
        /// </summary>
        public static List<String> buildSchemaUpdateNow()
        {
            // "DN:" with an empty value addresses the rootDSE. Writing schemaUpdateNow 1 makes the
            // server reload its schema cache, so records further down the file can use objects
            // added above.
            return new List<string>() {
                "DN:",
                "changetype: modify",
                "add: schemaUpdateNow",
                "schemaUpdateNow: 1",
                "-",
                ""
            };
        }


        /// <summary>
        /// Queries the given class and tries to retrieve all attributes.
        /// </summary>
        /// <param name="classCN">The class CN.</param>
        /// <param name="baseDN">The base DN.</param>
        public static List<string> GetSchemaClassAttributes(String classCN, String baseDN)
        {
            String path = @"C:\windows\system32\ldifde.exe";
            // Double quotes are removed from both inputs so each value stays inside the single
            // quoted -d argument. Example: a"b becomes ab.
            String parameter = "-f output.ldf -d \"cn=" + (classCN ?? "").Replace("\"", "") + ",cn=schema,cn=configuration," + (baseDN ?? "").Replace("\"", "") + "\"";
            try
            {
                // ldifde writes output.ldf into the working folder; its lines are the answer.
                Process.Start(path, parameter).WaitForExit();
                return new List<string>(System.IO.File.ReadAllLines("output.ldf"));
            }
            catch (Exception)
            {

            }

            return null;
        }
    }
}
