using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Microsoft.Win32;
using TorveTia.ValraDex.DirectoryServices;
using TorveTia.ValraDex.DirectoryServices.ActiveDirectory;
using TorveTia.ValraDex.DirectoryServices.ActiveDirectory.SchemaExtender;
using TorveTia.ValraDex.Microsoft.ExchangeServer;
using TorveTia.ValraDex.Windows;
using Xunit;

namespace TorveTia.ValraDex.Tests
{
    public class DirectoryTests
    {
        private const String Domain = "DC=example,DC=org";

        private static AttributeSchema Attribute(String name, bool create)
        {
            return new AttributeSchema(name, name + "-CN", name + "Ldap", "About " + name, "1.2.3." + name.Length) { Create = create };
        }

        private static AuxiliaryClassSchema AuxiliaryClass()
        {
            return new AuxiliaryClassSchema("aux", "Aux-Class", "auxClass", "Aux Class", "Extra attributes", "1.2.840.1", false, false, true, SchemaClassTypes.USER);
        }

        [Fact]
        public void DirectoryObjectKeepsCredentialsAndBuildsSchemaPaths()
        {
            DirectoryObject directory = new DirectoryObject("127.0.0.1:1", Domain, "admin", "sécret");
            Assert.Equal("admin", directory.Username);
            Assert.Equal("sécret", directory.Password);
            Assert.Equal("LDAP://127.0.0.1:1/cn=schema,CN=Configuration," + Domain, directory.GetDirectoryEntryString());
            Assert.Equal(directory.GetDirectoryEntryString(), directory.GetDirectoryEntry().Path);
            directory.Password = null;
            Assert.Null(directory.Password);
            // The two-argument constructor leaves the credentials unset.
            Assert.Null(new DirectoryObject("127.0.0.1", Domain).Username);

            // Port 1 on loopback is not expected to answer, so every call that connects must
            // throw.
            Assert.ThrowsAny<Exception>(() => directory.TestConnection());
            Assert.ThrowsAny<Exception>(() => ActiveDirectoryHelpers.TestConnection("LDAP://127.0.0.1:1/rootDSE", "u", "p"));
            Assert.ThrowsAny<Exception>(() => directory.ExistsAttribute("1.2.3"));
            Assert.Throws<ArgumentNullException>(() => ActiveDirectorySchemaHelpers.ExistsAuxiliaryClass(null, "1.2"));
            Assert.Throws<ArgumentNullException>(() => ActiveDirectorySchemaHelpers.GetSchemaClassAttributeValues(directory.GetDirectoryEntry(), "mayContain", null));
        }

        [Fact]
        public void LogonNamesAreSplitIntoUserAndDomain()
        {
            // Without a flag, a UPN is split into user and domain. With false the domain part of
            // "X\\anna" is returned. A bare name with true comes back unchanged.
            Assert.Equal(new[] { "a", "example.org" }, ActiveDirectoryHelpers.RetrieveUsernameOrDomainName("a@example.org"));
            Assert.Equal("X", ActiveDirectoryHelpers.RetrieveUsernameOrDomainName("X\\anna", false));
            Assert.Equal("anna", ActiveDirectoryHelpers.RetrieveUsernameOrDomainName("anna", true));
            // Both the UPN suffix and the down-level prefix are stripped, and null yields an empty
            // string rather than null.
            Assert.Equal("anna", DirectoryServicesHelpers.parsesAMAAccountName("anna@example.org"));
            Assert.Equal("anna", DirectoryServicesHelpers.parsesAMAAccountName("EXAMPLE\\anna"));
            Assert.Equal("", DirectoryServicesHelpers.parsesAMAAccountName(null));
            // IsInGroup returns null for this unknown user, not false.
            Assert.Null(DirectoryServicesHelpers.IsInGroup("nobody@example.org", new[] { "Admins" }));
        }

        [Fact]
        public void SchemaDescriptionsValidateCloneAndConvertTheirSyntax()
        {
            AttributeSchema attribute = Attribute("colour", true);
            Assert.True(attribute.IsValid());
            Assert.False(new AttributeSchema().IsValid());
            // The clone is independent: renaming it leaves the original's name alone, while Create
            // is copied over.
            AttributeSchema clone = attribute.Clone();
            clone.Name = "changed";
            Assert.Equal("colour", attribute.Name);
            Assert.True(clone.Create);

            attribute.AttributeSyntaxString = "2.5.5.9";
            Assert.Same(AttributeSyntax.INTEGER, attribute.AttributeSyntax);
            Assert.Null(AttributeSyntax.FromString("9.9"));
            Assert.Same(AttributeSyntax.UNICODE, AttributeSyntax.FromActiveDirectorySyntax(System.DirectoryServices.ActiveDirectory.ActiveDirectorySyntax.DirectoryString));

            AuxiliaryClassSchema auxiliary = AuxiliaryClass();
            Assert.True(auxiliary.IsValid());
            // Emptying AdminDescription is enough to make the class invalid.
            auxiliary.AdminDescription = "";
            Assert.False(auxiliary.IsValid());
            // The DN uses the container of the class type, User, not the class's own common name.
            Assert.Equal("dn: CN=User,CN=Schema,CN=Configuration," + Domain, auxiliary.BuildDNSchemaConfiguration(Domain));
            Assert.Same(SchemaClassTypes.ORGANIZATIONAL_UNIT, SchemaClassTypes.FromString("organizational-unit"));
            Assert.Null(SchemaClassTypes.FromString(null));
        }

        [Fact]
        public void SchemaDescriptionsAreWrittenAsXml()
        {
            // Level 2 gives two leading tabs on the first line, and inner elements are indented
            // with two spaces.
            String attributeXml = Attribute("colour", false).ToXML(2, true);
            Assert.StartsWith("\t\t<AttributeSchema>", attributeXml);
            Assert.Contains("\n  <CommonName>colour-CN</CommonName>", attributeXml);
            Assert.Contains("<AttributeSyntaxString>2.5.5.12</AttributeSyntaxString>", attributeXml);

            String classXml = AuxiliaryClass().ToXML(1);
            Assert.StartsWith("\t<AuxiliaryClassSchema Type=\"User\">", classXml);
            // Trim removes the leading tab before deserializing. The Type="User" attribute comes
            // back as the USER instance.
            AuxiliaryClassSchema read = (AuxiliaryClassSchema)new XmlSerializer(typeof(AuxiliaryClassSchema)).Deserialize(new StringReader(classXml.Trim()));
            Assert.Same(SchemaClassTypes.USER, read.SchemaClassType);
            Assert.Equal("1.2.840.1", read.GovernsID);

            AuxiliaryClassSchemaExtension extension = new AuxiliaryClassSchemaExtension(AuxiliaryClass());
            extension.AddAttribute(Attribute("colour", true));
            String document = extension.ToXML();
            Assert.StartsWith("<?xml", document);
            Assert.Contains("<GovernsID>1.2.840.1</GovernsID>", document);
            Assert.Contains("<Name>colour</Name>", document);
        }

        [Fact]
        public void LdifRecordsAreBuiltInImportOrder()
        {
            // Record index 2 is the dn line, and the last six lines equal buildSchemaUpdateNow, so
            // each attribute add ends with a schema refresh.
            List<String> attributeAdd = LDIFHelpers.buildAttributeAdd(Domain, Attribute("colour", true));
            Assert.Equal("dn: CN=colour-CN,CN=Schema,CN=Configuration," + Domain, attributeAdd[2]);
            Assert.Contains("lDAPDisplayName: colourLdap", attributeAdd);
            // oMSyntax 64 comes with the default syntax.
            Assert.Contains("oMSyntax: 64", attributeAdd);
            Assert.Equal(LDIFHelpers.buildSchemaUpdateNow(), attributeAdd.Skip(attributeAdd.Count - 6));

            List<String> classAdd = LDIFHelpers.buildSchemaClassAdd(Domain, AuxiliaryClass(), new List<AttributeSchema> { Attribute("colour", false) });
            Assert.Contains("mayContain: colourLdap", classAdd);
            Assert.Contains("objectClassCategory: 3", classAdd);
            Assert.Contains("auxiliaryClass: auxClass", classAdd);

            // Append only includes attributes marked Create, so with Create false the list is
            // empty.
            Assert.Empty(LDIFHelpers.buildSchemaClassMayContainAppend(Domain, AuxiliaryClass(), new List<AttributeSchema> { Attribute("colour", false) }));
            Assert.Contains("mayContain: colourLdap", LDIFHelpers.buildSchemaClassMayContainAppend(Domain, AuxiliaryClass(), new List<AttributeSchema> { Attribute("colour", true) }));
            // Index 2 holds the modify operation line.
            Assert.Equal("delete: auxiliaryClass", LDIFHelpers.buildSchemaClassModifyAuxiliaryClass(Domain, AuxiliaryClass(), LDIFHelpers.MODIFICATION_TYPE.DELETE)[2]);
            Assert.Contains("delete: mayContain", LDIFHelpers.buildSchemaClassMayContainRemove(Domain, "Aux-Class", "colour-CN"));
            Assert.Contains("isDefunct: TRUE", LDIFHelpers.buildAttributeDeactivate(Domain, "colour-CN"));

            // With an empty LDAP display name, mayContain falls back to the common name, both for
            // a new class and for an append.
            List<AttributeSchema> unnamed = new List<AttributeSchema> { new AttributeSchema("size", "size-CN", "", "About size", "1.2.3.4") { Create = true } };
            Assert.Contains("mayContain: size-CN", LDIFHelpers.buildSchemaClassAdd(Domain, AuxiliaryClass(), unnamed));
            Assert.Contains("mayContain: size-CN", LDIFHelpers.buildSchemaClassMayContainAppend(Domain, AuxiliaryClass(), unnamed));
        }

        [Fact]
        public async Task LdifFilesAreWrittenAndImportedWithTheGivenProgram()
        {
            String folder = Temp.NewFolder();
            String ldif = Path.Combine(folder, "extension.ldf");
            File.WriteAllText(ldif, "old content");
            AuxiliaryClassSchemaExtension extension = new AuxiliaryClassSchemaExtension(AuxiliaryClass());
            extension.AddAttribute(Attribute("colour", true));
            extension.AddAttribute(Attribute("size", false));

            LDIFHelpers.WriteLDFFileAttributesAdd(ldif, Domain, extension.AttributeSchemas, new List<AuxiliaryClassSchemaExtension> { extension }, "the tests");

            String[] lines = File.ReadAllLines(ldif);
            Assert.Equal("# Automatically created by the tests", lines[1]);
            Assert.Matches(@"^# Date: \d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}$", lines[2]);
            // Exactly two add records are expected. Of the two attributes, size has Create false.
            Assert.Equal(2, lines.Count(l => l == "changetype: add"));
            Assert.Contains("dn: CN=Aux-Class,CN=Schema,CN=Configuration," + Domain, lines);
            Assert.DoesNotContain("old content", lines);

            String ldifde = Path.Combine(folder, "ldifde");
            String arguments = Path.Combine(folder, "arguments.txt");
            // The script named ldifde writes its arguments to a file, so the command line can be
            // compared: -j with the log folder, then -i, then -f with the file.
            File.WriteAllText(ldifde, "#!/bin/sh\necho \"$@\" > \"" + arguments + "\"\n");
            // chmod makes the script executable, so this fact needs a Unix shell.
            System.Diagnostics.Process.Start("chmod", "+x \"" + ldifde + "\"").WaitForExit();
            LDIFHelpers.ExecuteLDIF(ldifde, ldif, Path.Combine(folder, "logs"));
            Assert.Equal("-j " + Path.Combine(folder, "logs") + " -i -f " + ldif, File.ReadAllText(arguments).Trim());
            // A program path that does not exist makes ExecuteLDIF throw.
            Assert.ThrowsAny<Exception>(() => LDIFHelpers.ExecuteLDIF(Path.Combine(folder, "none"), ldif, folder));

            // More output than a pipe holds must not stall the import.
            File.WriteAllText(ldifde, "#!/bin/sh\nhead -c 200000 /dev/zero | tr '\\0' x\n");
            // The import runs on a task and races a 20-second delay. If it blocked on the 200000
            // bytes of output, the delay would win and Assert.Same would fail.
            Task import = Task.Run(() => LDIFHelpers.ExecuteLDIF(ldifde, ldif, folder));
            Assert.Same(import, await Task.WhenAny(import, Task.Delay(TimeSpan.FromSeconds(20))));

            Assert.Null(LDIFHelpers.GetSchemaClassAttributes("User", Domain));
        }

        [Fact]
        public void OwaWebConfigPathComesFromTheExchangeSetupKey()
        {
            String exchange = @"SOFTWARE\Microsoft\ExchangeServer";
            // This remembers whether the Exchange key already existed, so that only a key created
            // here is deleted.
            bool existed = Registry.LocalMachine.OpenSubKey(exchange) != null;
            try
            {
                using (RegistryKey setup = Registry.LocalMachine.CreateSubKey(exchange + @"\v15\Setup"))
                {
                    setup.SetValue("MsiInstallPath", "/opt/exchange");
                }
                // The OWA folder is MsiInstallPath joined with the literal relative path
                // FrontEnd\HttpProxy\owa, and web.config is appended for the full path.
                Assert.Equal(Path.Combine("/opt/exchange", @"FrontEnd\HttpProxy\owa"), ExchangeServerHelpers.GetOWAWebConfigFolder());
                Assert.Equal(Path.Combine("/opt/exchange", @"FrontEnd\HttpProxy\owa", "web.config"), ExchangeServerHelpers.GetOWAWebConfigPath());
                Assert.Equal("/opt/exchange", RegistryFunctions.GetKey(@"HKEY_LOCAL_MACHINE\" + exchange + @"\v15\Setup").GetValue("MsiInstallPath"));
            }
            finally
            {
                if (!existed)
                    Registry.LocalMachine.DeleteSubKeyTree(exchange);
            }
            // Once the test key is gone, both lookups return null. This is only checked when the
            // key did not exist before.
            if (!existed)
            {
                Assert.Null(ExchangeServerHelpers.GetOWAWebConfigFolder());
                Assert.Null(ExchangeServerHelpers.GetOWAWebConfigPath());
            }
            // An unknown hive name gives null rather than throwing.
            Assert.Null(RegistryFunctions.GetKey(@"HKEY_NOWHERE\SOFTWARE"));
        }
    }
}
