/*
 * Describes the desktop applications that must be closed before setup goes on, and closes them.
 * The static constructor registers two entries per application: one known only by a global mutex,
 * and one with a local mutex, a window class and a close message. TryCloseApp treats an existing
 * mutex as a sign that an instance is running. It sends a close only to local instances and then
 * polls the mutex until it disappears or a short wait runs out.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace FineReader.Setup.UI.Utility
{
    /// <summary>
    /// Запросим у текущей сессии
    /// </summary>
    enum AppSession
    {
        Current,
        Another
    }

    /// <summary>
    /// FineReader application windows info
    /// </summary>
    class AppInfo
    {
        public string AppName { get; private set; } = "";
        public string MutexName { get; private set; } = "";
        public string ClassName { get; private set; } = "";
        public uint? CloseMsg { get; private set; } = null;

        /// <summary>
        /// Local or Global mutex criteria
        /// </summary>
        public bool IsMutexFor(AppSession appSession)
        {
            // The 'Local\' prefix puts an entry in the current session; every other name counts as
            // another session.
            var isLocal = MutexName.ToLowerInvariant().StartsWith("local\\");

            switch (appSession)
            {
                case AppSession.Current:
                    return isLocal;
                case AppSession.Another:
                    return !isLocal;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Application descriptions
        /// </summary>
        public static List<AppInfo> ListAppInfo { get; private set; } = new List<AppInfo>();
        static AppInfo()
        {
            // The list is filled once, when the type is first used, and callers walk it in this
            // order.
            addApp("TORLATIX Screenshot Reader", "Bonus.ScreenshotReader", "BSSR16C");
            addApp("TORLATIX Hot Folder", "HotFolder", "HF16C");
            addApp("TORLATIX FineReader PDF", "PDFTransformer", "PDFT16C");
            addApp("TORLATIX FineReader OCR Editor", "FineReaderShell", "FR16C");
            addApp("TORLATIX Compare Documents", "Comparator", "C16C");
            addApp("TORLATIX FineUpdate", "FineUpdate", "FU16C"); // (GUID from 'WindowCloser')
        }

        private static void addApp(string appName, string appId, string classPrefix)
        {
            // Run only one copy of application
            var guid = "{A93C973D-BC63-4DD9-ACBC-6890627D45DF}";

            // The global entry has no window class or close message, so TryCloseApp can only
            // report it and cannot close it.
            ListAppInfo.Add(new AppInfo
            {
                AppName = appName,
                MutexName = "Global\\" + appId + "G-" + guid, // G - global
            });

            ListAppInfo.Add(new AppInfo
            {
                AppName = appName,
                MutexName = "Local\\" + appId + "L-" + guid, // L - local
                ClassName = classPrefix + "-" + guid, // torlatix window class name pattern
                CloseMsg = WinApiWrp.WM_CLOSE,
            });
        }


        /// <returns>'true' if succeed</returns>
        public bool TryCloseApp()
        {
            if (!IsMutexExists())
            {
                return true;
            }

            // An instance found by a global mutex is not closed from here; returning false puts it
            // on the caller's list of apps still open.
            if (IsMutexFor(AppSession.Another))
            {
                ProcessManagerLog.LogMessage("'" + AppName + "' found (global)");
                return false;
            }

            ProcessManagerLog.LogMessage("'" + AppName + "' found (local)");

            if (!CloseMsg.HasValue)
            {
                ProcessManagerLog.LogMessage("'" + AppName + "': Close message is not defined.");
                return false;
            }

            // Let's close local window
            IntPtr hWnd = WinApiWrp.FindWindow(ClassName, null);
            if (hWnd != IntPtr.Zero)
            {
                ProcessManagerLog.LogMessage("'" + AppName + "' window found.");
                // SendMessage waits until the window has handled WM_CLOSE, but the app may still
                // be shutting down afterwards, hence the wait below.
                WinApiWrp.SendMessage(hWnd, CloseMsg.Value, IntPtr.Zero, IntPtr.Zero);
                Thread.Sleep(500);
                // Waits at most about 1.5 seconds: 500 ms, then up to ten 100 ms checks that stop
                // as soon as the mutex is gone.
                for (int i = 0; i < 10 && IsMutexExists(); ++i)
                {
                    Thread.Sleep(100); // let's wait....
                }
            }
            else
            {
                ProcessManagerLog.LogMessage("'" + AppName + "' window not found.");
            }

            if (!IsMutexExists())
            {
                ProcessManagerLog.LogMessage("'" + AppName + "' is closed.");
                return true; // OK
            }

            ProcessManagerLog.LogMessage("'" + AppName + "' is not closed.");
            return false;
        }

        /// <summary>
        /// Mutex exists, or we don't have enough access rights
        /// </summary>
        /// <returns>true if succeed</returns>
        private bool IsMutexExists()
        {
            try
            {
                bool createdNew;
                // With initiallyOwned false no ownership is taken; createdNew false means a mutex
                // of this name already existed, and disposing closes only this handle.
                using (var mutex = new Mutex(false, MutexName, out createdNew))
                {
                    return !createdNew;
                }
            }
            catch (UnauthorizedAccessException)
            {
                // Access to a mutex created by another user can be denied, which still proves that
                // it exists, so the app counts as running.
                return true;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return false;
            }
        }
    }
}
