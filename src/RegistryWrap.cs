/*
 * Opens, creates and lists registry keys chosen by a small location enum, which each method first
 * turns into a base key for the matching hive. The default base key follows the operating system's
 * bitness, while the 86 variant always uses the 32-bit view. Keys returned to callers stay open,
 * so the caller owns them and must dispose them.
 */
using System;
using Microsoft.Win32;

namespace FineReader.Setup.UI
{
    internal static class RegistryWrap
    {
        #region Public methods
        public static RegistryKey OpenRegistryKey(KeyLocation location, string subKey, bool writable = false)
        {
            // OpenSubKey returns null when the subkey does not exist, so callers get null rather
            // than an exception in that case.
            return OpenBaseKey(location).OpenSubKey(subKey, writable);
        }

        public static RegistryKey OpenRegistryKey86(KeyLocation location, string subKey, bool writable = false)
        {
            return OpenBaseKey86(location).OpenSubKey(subKey, writable);
        }

        public static string GetFirstSubKey(KeyLocation location, string subKey)
        {
            string[] subKeys;
            using (RegistryKey key = OpenBaseKey(location).OpenSubKey(subKey, false))
                subKeys = key.GetSubKeyNames();
            // Returns the first name in the order the registry reports them, or an empty string
            // when the key has no subkeys.
            return subKeys.Length <= 0 ? "" : subKeys[0];
        }

        public static RegistryKey CreateRegistryKey(KeyLocation location, string subKey, bool writable = false)
        {
            // CreateSubKey opens the key if it already exists and creates it otherwise.
            return OpenBaseKey(location).CreateSubKey(subKey, writable);
        }
        #endregion

        #region Private methods
        private static RegistryKey OpenBaseKey(KeyLocation location)
        {
            RegistryHive hive;
            switch (location)
            {
                case KeyLocation.LocalMachine:
                    hive = RegistryHive.LocalMachine;
                    break;
                case KeyLocation.CurrentUser:
                    hive = RegistryHive.CurrentUser;
                    break;
                case KeyLocation.ClassesRoot:
                    hive = RegistryHive.ClassesRoot;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(location), location, null);
            }

            // On a 64-bit OS the 64-bit view is chosen, so a 32-bit process is not redirected to
            // the WOW6432Node branch.
            return RegistryKey.OpenBaseKey(hive,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
        }

        private static RegistryKey OpenBaseKey86(KeyLocation location)
        {
            RegistryHive hive;
            switch (location)
            {
                case KeyLocation.LocalMachine:
                    hive = RegistryHive.LocalMachine;
                    break;
                case KeyLocation.CurrentUser:
                    hive = RegistryHive.CurrentUser;
                    break;
                case KeyLocation.ClassesRoot:
                    hive = RegistryHive.ClassesRoot;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(location), location, null);
            }

            return RegistryKey.OpenBaseKey(hive, RegistryView.Registry32);
        }
        #endregion

        public enum KeyLocation
        {
            LocalMachine,
            CurrentUser,
            ClassesRoot
        }
    }
}
