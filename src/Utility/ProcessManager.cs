using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace FineReader.Setup.UI.Utility
{
    class ProcessManager
    {
        /// <param name="isSilent">true if installation is silent</param>
        public static bool CloseAllOurProcesses(bool isSilent)
        {
            try
            {
                // The CheckOurAppsOnStart switch defaults to true; passing false skips closing the
                // apps.
                CommandLine cmd = new CommandLine();

                // disabling this feature is useful for debugging (when the our application is a debuggee)
                bool value = cmd.ExtractBoolValue("CheckOurAppsOnStart", true);
                if (!value)
                {
                    ProcessManagerLog.LogMessage("CheckOurAppsOnStart is disabled.");
                    return true;
                }

                // Any exception ends in failure; only interactive runs show it in a message box.
                return CloseAllOurProcessesInner(isSilent);
            }
            catch (Exception ex)
            {
                ProcessManagerLog.LogError($"Exception on CloseAllOurProcesses: {ex}");

                if (!isSilent)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message, Resource.Common_Installer_Title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            return false;
        }

        /// <param name="isSilent">true if installation is silent</param>
        private static bool CloseAllOurProcessesInner(bool isSilent)
        {
            // Tell all processes to give us the permission to set foreground window (used by CloseMainWindow())
            // Each process that is going to close a window should call AllowSetForegroundWindow() right before.
            WinApiWrp.AllowSetForegroundWindow(WinApiWrp.ASFW_ANY);

            // Apps in this session are handled first; apps in other sessions are checked only
            // after all local ones close.
            if (!closeAppsLoop(AppSession.Current, isSilent))
            {
                return false; // at least one application was not closed
            }

            if (!closeAppsLoop(AppSession.Another, isSilent))
            {
                return false; // at least one application was not closed
            }

            return true;
        }

        /// <param name="isSilent">Silent installation</param>
        private static bool closeAppsLoop(AppSession appSession, bool isSilent)
        {
            List<string> nonClosedApps;

            // Repeats the close attempt for as long as the user picks Retry; a silent run makes
            // one attempt.
            do
            {
                // Unable to close application
                // does user want to retry (ignore) it ?
                nonClosedApps = closeApps(appSession);
                if (nonClosedApps.Count() == 0)
                {
                    return true;
                }
            }
            while (showCloseAppsMessage(nonClosedApps, appSession, isSilent));

            return false;
        }

        /// <returns>list of app. names: for those we failed to close</returns>
        private static List<string> closeApps(AppSession appSession)
        {
            var nonClosedApps = new List<string>();

            foreach (AppInfo app in AppInfo.ListAppInfo)
            {
                if (app.IsMutexFor(appSession))
                {
                    if (!app.TryCloseApp())
                    {
                        nonClosedApps.Add(app.AppName);
                    }
                }
            }

            return nonClosedApps;
        }

        /// <summary>
        /// Don't ask user in a silent mode
        /// </summary>
        private static bool showCloseAppsMessage(List<string> nonClosedApps, AppSession appSession, bool isSilent)
        {
            string msg = string.Format(appSession == AppSession.Current ? Resource.IDF_MT_CloseApplications : Resource.IDF_MT_CloseAppByGlobalMutex, String.Join("\n", nonClosedApps));
            bool res = true; // retry by default

            if (!isSilent)
            {
                // Only Cancel stops; any other result retries.
                res = !(System.Windows.Forms.MessageBox.Show(msg, Resource.Common_Installer_Title, MessageBoxButtons.RetryCancel) == System.Windows.Forms.DialogResult.Cancel);
            }
            else
            {
                // Silent setup never retries, and the list of apps left open goes to the log as an
                // error.
                res = false;
            }

            if (!res)
            {
                ProcessManagerLog.LogError(msg);
            }

            return res;
        }
    }
}
