/*
 * Turns NAME=value installer switches into Model settings. The constructor captures the arguments
 * once, and ToModel reads them through the Extract helpers. Each helper takes the first argument
 * that starts with NAME= (ignoring case) and otherwise returns the default it was given. ToModel
 * sets first-install defaults, then, unless an upgrade is required, applies the feature and option
 * switches again over the model's current values.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Collections.Generic;
using IO = System.IO;
namespace FineReader.Setup.UI
{
    // All the "ExtractXXX" methods return value (if it present) or default value.
    public class CommandLine
    {
        /// <summary>
        /// Read-only after the constructor fills it.
        /// </summary>
        private string[] arguments;
        public CommandLine()
        {
            arguments = App.Current.Command.GetCommandLineArgs();
        }
        // Fills the Model structure with parsed values.
        public void ToModel(Model model)
        {
            // On a first install the defaults are fixed values, not what the model already holds.
            if (model.IsFirstInstall)
            {
                // On 64-bit Windows %ProgramW6432% gives the native Program Files folder;
                // otherwise the ProgramFilesX86 folder is used. A fixed product folder name is
                // appended to either.
                string programFiles = IO.Path.Combine(
                    (Environment.Is64BitOperatingSystem) ?
                        Environment.ExpandEnvironmentVariables("%ProgramW6432%") :
                        Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
                    @"TORLATIX FineReader 16");

                // Properties for the first installation.
                model.Location = ExtractStringValue("INSTALLDIR", programFiles);

                model.IsCompareDocuments = ExtractBoolValue("COMPARATOR", true);
                model.IsHotFolder = ExtractBoolValue("HF", true);
                model.IsScreenshotReader = ExtractBoolValue("SSR", true);
                // Autorun only counts when the screenshot reader is on, so SSR=0 SSR_AUTORUN=1
                // leaves both false. Silent update installation below follows the same rule with
                // CHECK_UPDATES.
                model.IsScreenshotReaderOpt = model.IsScreenshotReader && ExtractBoolValue("SSR_AUTORUN", true);

                model.IsDesktop = ExtractBoolValue("SHCTDESKTOP", true);
                model.IsExplorer = ExtractBoolValue("EXPLORER_INTEGRATION", true);

                model.IsMsOffice = ExtractBoolValue("MSOFFICE_INTEGRATION", true);

                model.IsUpdates = ExtractBoolValue("CHECK_UPDATES", true);
                model.IsUpdatesNoPrompt = model.IsUpdates && ExtractBoolValue("INSTALL_UPDATES", false);

                model.IsMarketingTipsAllowed = ExtractBoolValue("MARKETING_TIPS_ALLOWED", false);

                model.IsStatisticsAllowed = ExtractBoolValue("STATISTICS_ALLOWED", false);

                // The current language is the default, and ?? falls back to it if the helper
                // returns null. A missing or unparsable switch leaves it unchanged.
                model.ProductLanguage = ExtractIntValue("Language", model.ProductLanguage) ?? model.ProductLanguage;

                model.IsDontAskAboutDefault = ExtractBoolValue("DONT_ASK_ABOUT_DEFAULT", model.IsDontAskAboutDefault);

                model.IsEulaAccepted = ExtractBoolValue("EULA_ACCEPTED", model.IsEulaAccepted);

                model.IsDebugSlidesMode = ExtractBoolValue("DebugSlidesMode", model.IsDebugSlidesMode);

                model.SN = ExtractStringValue("SN", "");
            }

            // The switches are read again with the current model values as defaults, so only
            // switches actually present change anything. After a first install this pass repeats
            // the values just set.
            if (!model.IsUpgradeRequired)
            {
                model.IsCompareDocuments = ExtractBoolValue("COMPARATOR", model.IsCompareDocuments);
                model.IsHotFolder = ExtractBoolValue("HF", model.IsHotFolder);
                model.IsScreenshotReader = ExtractBoolValue("SSR", model.IsScreenshotReader);
                model.IsScreenshotReaderOpt = model.IsScreenshotReader && ExtractBoolValue("SSR_AUTORUN", model.IsScreenshotReaderOpt);

                model.IsDesktop = ExtractBoolValue("SHCTDESKTOP", model.IsDesktop);
                model.IsExplorer = ExtractBoolValue("EXPLORER_INTEGRATION", model.IsExplorer);

                model.IsMsOffice = ExtractBoolValue("MSOFFICE_INTEGRATION", model.IsMsOffice);

                model.IsUpdates = ExtractBoolValue("CHECK_UPDATES", model.IsUpdates);
                model.IsUpdatesNoPrompt = model.IsUpdates && ExtractBoolValue("INSTALL_UPDATES", model.IsUpdatesNoPrompt);

                model.IsMarketingTipsAllowed = ExtractBoolValue("MARKETING_TIPS_ALLOWED", model.IsMarketingTipsAllowed);

                model.IsStatisticsAllowed = ExtractBoolValue("STATISTICS_ALLOWED", model.IsStatisticsAllowed);
            }

        }
        
        /// <summary>
        /// Returns the text after name=, e.g. installdir=D:\Apps gives D:\Apps. An empty value
        /// comes back as an empty string, not the default.
        /// </summary>
        private string ExtractStringValue(string name, string defaultValue)
        {
            string prefix = name + "=";
            for (int i = 0; i < arguments.Length; ++i)
            {
                if (arguments[i].StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    return arguments[i].Substring(prefix.Length);
                }
            }
            return defaultValue;
        }
        /// <summary>
        /// An unparsable value is skipped and the scan goes on, so Language=abc Language=7 yields
        /// 7.
        /// </summary>
        private int? ExtractIntValue(string name, int? defaultValue)
        {
            string prefix = name + "=";
            for (int i = 0; i < arguments.Length; ++i)
            {
                if (arguments[i].StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    int result = 0;
                    if (Int32.TryParse(arguments[i].Substring(prefix.Length), out result))
                    {
                        return result;
                    }
                }
            }
            return defaultValue;
        }
        /// <summary>
        /// Judges by how the whole argument ends. Endings 1, yes or true give true; otherwise 0, no
        /// or false give false; anything else gives the default. So HF=TRUE is true, HF=10 is false
        /// and HF=maybe gives the default. Only the first argument with the prefix counts.
        /// </summary>
        public bool ExtractBoolValue(string name, bool defaultValue)
        {
            string prefix = name + "=";
            for (int i = 0; i < arguments.Length; ++i)
            {
                if (arguments[i].StartsWith(prefix, StringComparison.InvariantCultureIgnoreCase))
                {
                    if (arguments[i].EndsWith("1") ||
                        arguments[i].EndsWith("yes", StringComparison.InvariantCultureIgnoreCase) ||
                        arguments[i].EndsWith(Boolean.TrueString, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return true;
                    }
                    else if (arguments[i].EndsWith("0") ||
                        arguments[i].EndsWith("no", StringComparison.InvariantCultureIgnoreCase) ||
                        arguments[i].EndsWith(Boolean.FalseString, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return false;
                    }
                    else
                    {
                        return defaultValue;
                    }
                }
            }
            return defaultValue;
        }
    }
}
