/*
 * Static helpers for Active Directory. They read the current forest with its schema role owner and
 * root domain, read naming contexts from the RootDSE, find the domain object's GUID, test whether
 * a path can be bound, and split a logon string into user and domain. GetDomainObjectGUID builds
 * its search filter from GetDefaultNamingContext.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;

namespace TorveTia.ValraDex.DirectoryServices.ActiveDirectory
{
    public static class ActiveDirectoryHelpers
    {
        public static String GetCurrentForestName()
        {
            // The forest is disposed as soon as its name has been read.
            using (Forest forest = Forest.GetCurrentForest())
                return forest.Name;
        }

        public static DomainController GetCurrentSchemaRoleOwner()
        {
            Forest forest = Forest.GetCurrentForest();
            return forest.SchemaRoleOwner;
        }

        public static Domain GetRootDomain()
        {
            Forest forest = Forest.GetCurrentForest();
            return forest.RootDomain;
        }

        public static String GetDefaultNamingContext()
        {
            DirectoryEntry RootDse = new DirectoryEntry("LDAP://RootDSE");
            // Value is null when the attribute has no value, so the ToString call then throws
            // NullReferenceException.
            String defaultNamingContext = RootDse.Properties["DefaultNamingContext"].Value.ToString();
            RootDse.Dispose();
            return defaultNamingContext;
        }

        public static String GetConfigurationNamingContext()
        {
            DirectoryEntry RootDse = new DirectoryEntry("LDAP://RootDSE");
            String configurationNamingContext = RootDse.Properties["ConfigurationNamingContext"].Value.ToString();
            RootDse.Dispose();
            return configurationNamingContext;
        }

        public static String GetDomainObjectGUID()
        {
            String guid = null;
            DirectoryEntry RootDse = new DirectoryEntry();
            // The filter matches the object whose distinguishedName equals the default naming
            // context, which is the domain head object itself.
            String distinguishedName = "distinguishedName=" + GetDefaultNamingContext();
            String[] properties = { "distinguishedName", "objectGUID", "objectSID" };
            List<ResultPropertyCollection> rpcs = DirectoryServicesHelpers.GetSearchResults(RootDse, distinguishedName, properties);
            foreach (ResultPropertyCollection rpc in rpcs)
            {
                foreach (String attribute in rpc.PropertyNames)
                {
                    if (attribute.Equals("objectGUID", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // objectGUID comes back as a byte array, which the Guid constructor reads
                        // as 16 bytes. If several results carry it, the last one wins, and guid
                        // stays null when none do.
                        guid = new Guid((Byte[])rpc[attribute][0]).ToString();
                    }
                }
            }
            RootDse.Dispose();
            return guid;
        }

        /// <summary>
        /// Reading de.Guid forces the entry to bind, so a bad path or bad credentials throws there.
        /// The method either returns true or passes that exception to the caller; it never returns
        /// false.
        /// </summary>
        public static Boolean TestConnection(String Path, String Username, String Password)
        {
            try
            {
                // A null Username selects the constructor without credentials, so the current
                // security context is used and Password is ignored.
                if (Username != null)
                {
                    using (DirectoryEntry de = new DirectoryEntry(Path, Username, Password))
                    {
                        Guid guid = de.Guid;
                    }
                }
                else
                {
                    using (DirectoryEntry de = new DirectoryEntry(Path))
                    {
                        Guid guid = de.Guid;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public static Boolean TestConnection(String Path)
        {
            return TestConnection(Path, null, null);
        }

        public static String[] RetrieveUsernameOrDomainName(String LogonInformation)
        {
            String[] lConnectInfo = new String[2] { "", "" };

            int lPosition = 0;
            String lDomainName = "";
            String lUsername = "";

            if (LogonInformation.IndexOf('@') > 0)
            {
                lPosition = LogonInformation.IndexOf('@');
                lUsername = LogonInformation.Substring(0, lPosition);
                lDomainName = LogonInformation.Substring(lPosition + 1);
            }
            else if (LogonInformation.IndexOf('\\') > 0)
            {
                lPosition = LogonInformation.IndexOf('\\');
                lUsername = LogonInformation.Substring(lPosition + 1);
                lDomainName = LogonInformation.Substring(0, lPosition);
            }
            else
            {
                lUsername = LogonInformation;
            }

            lConnectInfo[0] = lUsername;
            lConnectInfo[1] = lDomainName;

            return lConnectInfo;
        }

        /// <param name="LogonInformation">
        /// username@domain.tld or domain\username
        /// </param>
        /// <param name="ReturnUsername">
        ///  True if we want to recuperate the username
        ///  False if we want to recuperate the domain name
        /// </param>
        public static String RetrieveUsernameOrDomainName(String LogonInformation, Boolean ReturnUsername)
        {
            String[] lConnectInfo = RetrieveUsernameOrDomainName(LogonInformation);
            // Index 1 of the pair holds the domain and index 0 the username.
            if (ReturnUsername == false)
            {
                return lConnectInfo[1];
            }
            else
            {
                return lConnectInfo[0];
            }
        }
    }

}
