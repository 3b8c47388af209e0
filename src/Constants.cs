/*
 * Collects the string identifiers that the setup UI shares: the main package id and install-folder
 * id, command-line property names, feature and package ids, registry key and value names, and log
 * message templates. The package predicates all come down to one comparison against Packages.Main.
 * Other classes read these values directly. For example, InstallCost compares a feature's
 * directory id with PrimaryFolderId, and UiLanguages reads InterfaceLanguage under
 * Registry.KeyFineReader.
 */
using System;
using System.Linq;

namespace FineReader.Setup.UI
{
    static class Constants
    {
        /// <summary>
        /// Same text as CmdParam.InstallDir; InstallCost treats a feature whose directory id equals
        /// this string as going to the install drive.
        /// </summary>
        internal const string PrimaryFolderId = "INSTALLDIR";

        /// <summary>
        /// Uses string.Equals, which is ordinal and case-sensitive, so "finereader" is not the main
        /// package; a null packageId throws NullReferenceException.
        /// </summary>
        internal static bool IsMainPackage(string packageId) { return packageId.Equals(Packages.Main); }
        /// <summary>
        /// All three checks resolve to the main package id, so only "FineReader" is torlatix and
        /// configurable.
        /// </summary>
        internal static bool IsTorlatixPackage(string packageId) { return IsMainPackage(packageId); }
        internal static bool IsConfigurablePackage(string packageId) { return IsTorlatixPackage(packageId); }
        /// <summary>
        /// Property names passed on the command line or exchanged with the engine; the strings must
        /// match the installer's own names exactly.
        /// </summary>
        internal static class CmdParam
        {
            internal const string InstallDir = "INSTALLDIR";
            internal const string ShctDesktop = "SHCTDESKTOP";
            internal const string Explorer = "EXPLORER_INTEGRATION";
            internal const string MsOffice = "MSOFFICE_INTEGRATION";
            internal const string HotFolder = "HF";
            internal const string SSR = "SSR";
            internal const string SSRopt = "SSR_AUTORUN";
            internal const string MarketingTipsAllowed = "MARKETING_TIPS_ALLOWED";
            internal const string StatisticsAllowed = "STATISTICS_ALLOWED";
            internal const string Comparator = "COMPARATOR";
            internal const string Updates = "CHECK_UPDATES";
            internal const string UpdatesNoPrompt = "INSTALL_UPDATES";
            internal const string DontAskAboutDefault = "DONT_ASK_ABOUT_DEFAULT";
            internal const string EulaAccepted = "EULA_ACCEPTED";
            internal const string SN = "SN";
            // Launch from setup flag
            internal const string LaunchFromSetup = "LAUNCH_FROM_SETUP";
            internal const string CheckOurAppsOnStart = "CheckOurAppsOnStart";
            // Debug mode flags
            internal const string DebugSkipOSBitnessCheck = "DebugSkipOSBitnessCheck";
            internal const string DebugSlidesMode = "DebugSlidesMode";
        }
        /// <summary>
        /// Feature ids inside the main package; the strings must match the installer's feature ids.
        /// </summary>
        internal static class Features
        {
            internal const string Explorer = "MSExplorer";
            internal const string MSOffice = "MSOffice";
            internal const string Ocr = "FineReaderOCR";
            internal const string HotFolder = "HotFolder";
            internal const string SSR = "SSR";
            internal const string Comparator = "Comparator";
        }
        internal static class Packages
        {
            internal const string NetFxRedist = "NetFx472Redist";
            internal const string VcRedistx64 = "vc_redist.x64.exe"; // MODIFY WHEN VC REDIST IS UPDATED
            internal const string VcRedistx32 = "vc_redist.x86.exe"; // MODIFY WHEN VC REDIST IS UPDATED
            /// <summary>
            /// Public, unlike its siblings; InstallCost uses it to send the main package's
            /// installed size to the install drive.
            /// </summary>
            public const string Main = "FineReader";
        }
        /// <summary>
        /// UiLanguages opens KeyFineReader under both current user and local machine and reads
        /// ValueInterfaceLanguage from it.
        /// </summary>
        internal static class Registry
        {
            // MODIFY WHEN VERSION CHANGES
            internal const string KeyFineReader = @"SOFTWARE\TORLATIX\FineReader\16";
            internal const string ValueInterfaceLanguage = @"InterfaceLanguage";
            internal const string ValueSetupUiDebugMode = @"SetupUiDebugMode";
            internal const string KeyInstallDir = "InstallDir";
        }
        /// <summary>
        /// Format string with three placeholders: property name, old value, new value.
        /// </summary>
        internal const string ChangePropertyLog = "PROPERTY CHANGE: {0}. Its current value is '{1}'. Its new value: '{2}'.";
        /// <summary>
        /// UiLanguages appends " /Language=&lt;code&gt;" to this text when the model holds an LCID
        /// that has no table entry.
        /// </summary>
        internal const string InvalidCommandLineErrorLog = "Invalid command line.";
    }
}
