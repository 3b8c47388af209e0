/*
 * Splits account names of the form 'prefix\name', treats the prefix as a domain unless it is '.'
 * or the local machine name, and rebuilds a full 'domain-or-machine\name' string.
 */
using System;

namespace FineReader.Setup.UI
{
    class Users
    {
        #region Public methods
        public static bool HasDomain(string accountUserName)
        {
            string[] strtoks = accountUserName.Split('\\');
            // Example on a machine named PC1: 'WORK\bob' has a domain, while '.\bob', 'pc1\bob'
            // and plain 'bob' do not; 'a\b\c' also fails, because it splits into three parts.
            return strtoks.Length == 2 &&
                   strtoks[0] != "." &&
                   !String.Equals(strtoks[0], Environment.MachineName, StringComparison.CurrentCultureIgnoreCase);
        }

        public static string GetDomainOrMachine(string accountUserName)
        {
            if (!String.IsNullOrEmpty(accountUserName))
                return HasDomain(accountUserName) ? accountUserName.Split('\\')[0] : Environment.MachineName;

            return String.Empty;
        }

        public static string GetName(string accountUserName)
        {
            if (!String.IsNullOrEmpty(accountUserName))
            {
                string[] strtoks = accountUserName.Split('\\');
                return (strtoks.Length == 2) ? strtoks[1] : strtoks[0];
            }
            return String.Empty;
        }

        public static string GetFullName(string accountUserName)
        {
            if (!String.IsNullOrEmpty(accountUserName))
                return GetDomainOrMachine(accountUserName) + "\\" + GetName(accountUserName);

            return String.Empty;
        }
        #endregion
    }
}
