using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Security;
using TorveTia.ValraDex.DirectoryServices.ActiveDirectory;
using TorveTia.ValraDex.Security;

namespace TorveTia.ValraDex.DirectoryServices
{
    /// <summary>
    /// Holds the server address, the base DN and optional credentials, and builds the contexts and
    /// schema paths used to reach the directory.
    /// </summary>
    public class DirectoryObject
    {
        public String BaseDN { get; set; }
        public String ServerIP { get; set; }
        /// <summary>
        /// Credentials are stored as SecureString. The string properties convert on every get, so
        /// each read makes a new plain copy.
        /// </summary>
        private SecureString _username { get; set; }
        private SecureString _password { get; set; }
        public String Username
        {
            get
            {
                if (_username != null)
                    return SecureStringFunctions.ConvertToUnsecureString(_username);
                else
                    return null;
            }
            set
            {
                _username = SecureStringFunctions.ConvertToSecureString(value);
            }
        }
        public String Password
        {
            get
            {
                if (_password != null)
                    return SecureStringFunctions.ConvertToUnsecureString(_password);
                else
                    return null;
            }
            set
            {
                _password = SecureStringFunctions.ConvertToSecureString(value);
            }
        }

        /// <param name="ServerIP">The server IP.</param>
        /// <param name="BaseDN">The base DN.</param>
        public DirectoryObject(String ServerIP, String BaseDN)
        {
            this.ServerIP = ServerIP;
            this.BaseDN = BaseDN;
        }

        /// <param name="ServerIP">The name of active directory path.</param>
        /// <param name="BaseDN">The LDAP path inside base DN.</param>
        /// <param name="Username">The user inside the LDAP path to authenticate.</param>
        /// <param name="Password">The password of the user.</param>
        public DirectoryObject(String ServerIP, String BaseDN, String Username, String Password)
        {
            this.ServerIP = ServerIP;
            this.BaseDN = BaseDN;
            this._username = SecureStringFunctions.ConvertToSecureString(Username);
            this._password = SecureStringFunctions.ConvertToSecureString(Password);
        }

        public DirectoryContext GetContext()
        {
            DirectoryContext ctx = null;
            // When both credentials are null, the context binds as the current process identity.
            // If only one is set, the explicit-credential overload gets a null for the other.
            if (Username == null && Password == null)
                ctx = new DirectoryContext(DirectoryContextType.DirectoryServer, ServerIP);
            else
                ctx = new DirectoryContext(DirectoryContextType.DirectoryServer, ServerIP, Username, Password);

            return ctx;
            
        }


        /// <summary>
        /// Gets the directory entry.
        /// </summary>
        public DirectoryEntry GetDirectoryEntry()
        {
            DirectoryEntry dirEntry = null;

            if (Username == null && Password == null)
                dirEntry = new DirectoryEntry("LDAP://" + ServerIP + "/cn=schema,CN=Configuration," + BaseDN);
            else
                dirEntry = new DirectoryEntry("LDAP://" + ServerIP + "/cn=schema,CN=Configuration," + BaseDN, Username, Password);

            return dirEntry;
        }

        /// <summary>
        /// Gets the active directory schema.
        /// </summary>
        /// <returns>The active directory schema of the server.</returns>
        public ActiveDirectorySchema GetSchema()
        {
            return ActiveDirectorySchema.GetSchema(this.GetContext());
        }


        /// <summary>
        /// Gets the active directory schema properties from common name strings.
        /// </summary>
        /// <param name="cns">The common names.</param>
        public Dictionary<String, ActiveDirectorySchemaProperty> GetActiveDirectorySchemaPropertiesFromCNs(List<String> cns)
        {
            return ActiveDirectorySchemaHelpers.GetActiveDirectorySchemaPropertiesFromCNs(this.GetContext(), cns);
        }

        /// <summary>
        /// Gets the directory entry string.
        /// </summary>
        public String GetDirectoryEntryString()
        {
            // Must match the path built in GetDirectoryEntry.
            return "LDAP://" + this.ServerIP + "/cn=schema,CN=Configuration," + this.BaseDN;
        }

        /// <summary>
        /// Tests the connection to needed directory entry.
        /// Is the configuration, active directory for schema defintion is given, connection can be established and authorized.
        /// </summary>
        public Boolean TestConnection()
        {
            // Checks rootDSE with no credentials, not the schema path with the stored ones.
            return ActiveDirectoryHelpers.TestConnection("LDAP://" + this.ServerIP + "/rootDSE");
        }

        /// <summary>
        /// Exists the attribute.
        /// </summary>
        /// <param name="attributeID">The attribute ID.</param>
        public Boolean ExistsAttribute(String attributeID)
        {
            // Each call creates a new DirectoryEntry on the schema container.
            return ActiveDirectorySchemaHelpers.ExistsAttribute(this.GetDirectoryEntry(), attributeID);
        }

        /// <summary>
        /// Determines whether [is auxiliary class exists class] [the specified governID].
        /// </summary>
        /// <param name="governID">The governs ID.</param>
        public Boolean ExistsAuxiliaryClass(String governID)
        {
            // Each call creates a new DirectoryEntry, the same as ExistsAttribute.
            return ActiveDirectorySchemaHelpers.ExistsAuxiliaryClass(this.GetDirectoryEntry(), governID);
        }
    }
}
