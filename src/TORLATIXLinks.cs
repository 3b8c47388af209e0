using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// Provides special TORLATIX Links modificated by GO TORLATIX
    /// </summary>
    static class TORLATIXLinks
    {
        /// <summary>
        /// Opens one of TORLATIX Links
        /// </summary>
        /// <param name="target">Selected target link</param>
        public static void OpenLink(LinkTarget target)
        {
            // Parameter order is the insertion order of the dictionary, which becomes the query
            // string order.
            var parameters = new Dictionary<string, string>();

            fillCommonParams(parameters);
            addTargetParam(parameters, target);

            openUrl(GetURL(parameters));
        }

        /// <summary>
        /// Opens one of online help links
        /// </summary>
        /// <param name="topic">Selected topic to open</param>
        public static void OpenOnlineHelpLink(LinkOnlineHelpTopic topic)
        {
            var parameters = new Dictionary<string, string>();
            fillCommonParams(parameters);
            addTargetParam(parameters, LinkTarget.OnlineHelp);
            addTopicParam(parameters, topic);

            openUrl(GetURL(parameters));
        }

        /// <summary>
        /// Fills dictionary with common params
        /// </summary>
        /// <param name="parameters">Dictionary to fill parameters in</param>
        static void fillCommonParams(Dictionary<string, string> parameters)
        {
            var model = App.Current.Model;
            var version = Assembly.GetExecutingAssembly().GetName().Version;

            parameters["ParentProduct"] = "Finereader";
            parameters["Product"] = "FR";
            parameters["Edition"] = "Windows"; // Product lines, e.g. Windows, Mac, Android etc
            parameters["MajorVersion"] = version.Major.ToString();
            // Empty value is still sent as "Part=".
            parameters["Part"] = "";
            parameters["Version"] = version.ToString();
            // Sends the LCID, e.g. "1033", not the product language code.
            parameters["Language"] = model.ProductLanguage.ToString();
            parameters["Source"] = "Install"; // can be install or runtime
            parameters["SStatus"] = "false";
            parameters["nCPU"] = Environment.ProcessorCount.ToString();
            parameters["PlatformName"] = "Windows";
            parameters["PlatformVersion"] = platformVersion();
            parameters["PlatformBuild"] = Environment.OSVersion.Version.Build.ToString();
            parameters["PlatformIsX64"] = boolToString(Environment.Is64BitOperatingSystem);
        }

        /// <summary>
        /// Adds target param to dictionary
        /// </summary>
        /// <param name="parameters">Dictionary to add param in</param>
        /// <param name="target">Target to add to dictionary</param>
        static void addTargetParam(Dictionary<string, string> parameters, LinkTarget target)
        {
            parameters["Target"] = targetToString(target);
        }

        static string targetToString(LinkTarget target)
        {
            switch (target)
            {
                case LinkTarget.PrivacyPolicy:
                    return "PrivacyPolicy";
                case LinkTarget.Uninstall:
                    return "Uninstall";
                case LinkTarget.OnlineHelp:
                    return "OnlineHelp";
            }

            // Unlisted targets send an empty Target value.
            return "";
        }

        /// <summary>
        /// Adds topic param to dictionary
        /// </summary>
        /// <param name="parameters">Dictionary to add param to</param>
        /// <param name="topic">Topic to add into dictionary</param>
        static void addTopicParam(Dictionary<string, string> parameters, LinkOnlineHelpTopic topic)
        {
            parameters["Topic"] = topicToString(topic);
        }

        /// <summary>
        /// Only ContentOverview has a page; other topics send an empty Topic.
        /// </summary>
        static string topicToString(LinkOnlineHelpTopic topic)
        {
            switch (topic)
            {
                case LinkOnlineHelpTopic.ContentOverview:
                    return "Content/overview.htm";
            }

            return "";
        }

        /// <summary>
        /// Gets URL by given parameters
        /// </summary>
        /// <param name="parameters">Dictionary with link parameters</param>
        static string GetURL(Dictionary<string, string> parameters)
        {
            var strb = new StringBuilder();
            strb.Append("https://go.vendor.example/");

            bool first = true;
            foreach (var parameter in parameters)
            {
                if (first)
                {
                    strb.Append('?');
                    first = false;
                }
                else
                {
                    strb.Append('&');
                }

                // Keys and values are percent-escaped, so "Content/overview.htm" is sent as
                // "Content%2Foverview.htm".
                string key = Uri.EscapeDataString(parameter.Key);
                string value = "";
                // A null value is sent as an empty one, e.g. "Key=".
                if (parameter.Value != null)
                    value = Uri.EscapeDataString(parameter.Value);

                strb.Append(key);
                strb.Append('=');
                strb.Append(value);
            }

            return strb.ToString();
        }

        /// <summary>
        /// Opens given URL
        /// </summary>
        /// <param name="url">URL to open</param>
        static void openUrl(string url)
        {
            // Shell execution opens the URL in the default browser.
            ProcessStartInfo psi = new ProcessStartInfo {FileName = url, UseShellExecute = true};
            Process.Start(psi);
        }

        static string boolToString(bool value)
        {
            return value ? "true" : "false";
        }

        static string platformVersion()
        {
            return Environment.OSVersion.Version.Major + "." + Environment.OSVersion.Version.Minor;
        }
    }
}
