/*
 * Reads the current user, the machine name and a domain-qualified host name, and builds a seed
 * string from the machine name and the first local IP address.
 */
using System;
using System.Net;
using System.Security.Principal;
using System.Net.NetworkInformation;
using TorveTia.ValraDex.Security;
using TorveTia.ValraDex.Network;


namespace TorveTia.ValraDex.Runtime
{
    public static class EnvironmentHelpers
    {

        /// <summary>
        /// retrieve the current username
        /// </summary>
        /// See: http://stackoverflow.com/questions/22002748/what-is-the-difference-between-windowsidentity-getcurrent-name-and-environment-use
        public static String GetCurrentUsername()
        {
            return WindowsIdentity.GetCurrent().Name;
        }

        public static String GetCurrentUsernameOnly()
        {
            return Environment.UserName;
        }

        public static String GetCurrentComputerName()
        {
            return Environment.MachineName;
        }

        public static String GetCurrentComputerNameFQDN()
        {
            // Get domain name
            String domainName = IPGlobalProperties.GetIPGlobalProperties().DomainName;
            // Get host name
            String hostName = Dns.GetHostName();
            // Add with Domain name with point
            String completeHost = "";
            // An empty domain name is contained in every string, so a machine outside a domain
            // gets its bare host name. Host "pc" in domain "corp.local" gives "pc.corp.local".
            if (!hostName.Contains(domainName))
                completeHost = hostName + "." + domainName;
            else
                completeHost = hostName;

            return completeHost;
        }

        /// <summary>
        /// calculates a 'machine' specific hash code
        /// </summary>
        public static String GetMachineSeed()
        {
            // The seed changes whenever the computer name or the first DNS address of the host
            // changes.
            String seed = GetCurrentComputerName();
            seed += NetworkFunctions.GetLocalIPAddressAsString();
            seed = EncryptionFunctions.MD5HasFromString(seed);
            return seed;
        }
    }
}
