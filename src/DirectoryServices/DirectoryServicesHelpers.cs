using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Security.Principal;
using TorveTia.ValraDex.Text;
using System;
using System.Collections.Generic;

namespace TorveTia.ValraDex.DirectoryServices
{
    public static class DirectoryServicesHelpers
    {
        public static List<ResultPropertyCollection> GetSearchResults(DirectoryEntry dirEntry, String searchFilter, String[] propertiesToLoad)
        {
            // All results are read at once by FindAll. Only the property collections are kept.
            DirectorySearcher dirSearcher = new DirectorySearcher(dirEntry, searchFilter, propertiesToLoad);
            SearchResultCollection results = dirSearcher.FindAll();

            List<ResultPropertyCollection> rList = new List<ResultPropertyCollection>();

            foreach (SearchResult item in results)
            {
                ResultPropertyCollection res = item.Properties;
                rList.Add(res);
            }
            results.Dispose();
            dirSearcher.Dispose();


            return rList;
        }

        /// <summary>
        /// Parses the users name to a samAccountName without domain if possible.
        /// </summary>
        /// <param name="username">The username as string.</param>
        public static String parsesAMAAccountName(String username)
        {
            String retValue = TextFunctions.toStringEmpty(username);

            if (retValue.IndexOf('@') > 0)
                retValue = retValue.Substring(0, retValue.IndexOf('@'));
            else if (retValue.IndexOf('\\') > 0)
                retValue = TextFunctions.LeftCut(retValue, retValue.IndexOf('\\') + 1);

            return retValue;
        }

        /// <summary>
        /// Determines whether user is in specified group
        /// </summary>
        /// <param name="user">the NT login for the user being tested</param>
        /// <param name="groupName">the NT group to be tested</param>
        /// <returns>true if user is in group, false otherwise</returns>
        public static Boolean IsInGroup(String user, String groupName)
        {
            // WindowsIdentity(string) expects a user principal name and throws if it can't be
            // resolved. This overload lets the exception reach the caller.
            using (var id = new WindowsIdentity(user))
            {
                var principal = new WindowsPrincipal(id);
                return principal.IsInRole(groupName);
            }
        }

        /// <summary>
        /// Determines the first of the specified groups the user is in
        /// </summary>
        /// <param name="user">the NT login for the user being tested</param>
        /// <param name="groupNames">the NT groups to be tested</param>
        /// <returns>the name of the first group the user is in, null otherwise</returns>
        public static string IsInGroup(String user, String[] groupNames)
        {
            string result = null;
            try
            {
                using (var id = new WindowsIdentity(user))
                {
                    var principal = new WindowsPrincipal(id);
                    // Groups are tested in array order and the first match is returned. Any
                    // failure, including an unresolvable user, ends in null.
                    foreach (string groupName in groupNames)
                    {
                        if (principal.IsInRole(groupName))
                        {
                            return groupName;
                        }
                    }
                }
            }
            catch (Exception)
            {

            }
            return result;
        }
    }
}
