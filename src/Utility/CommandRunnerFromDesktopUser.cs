/*
 * Starts a command through the shell of the logged-on desktop, so the desktop's shell process
 * launches it rather than the setup process. The constructor walks from the shell windows object
 * to the desktop window, its shell browser, the active view and the folder view, and keeps the
 * folder's shell application object. Execute then calls that object's ShellExecute. A failure at
 * any step stores a formatted message in ErrorMessage and leaves the application object null,
 * which makes Execute return false.
 */
using FineReader.Setup.UI.Utility.ComInterfaces;
using System;
using System.Runtime.InteropServices;

namespace FineReader.Setup.UI.Utility
{
    public class CLSID
    {
        public static readonly Guid IShellWindows = Guid.Parse("9BA05972-F6A8-11CF-A442-00A0C90A8F39"); // IShellWindows
        public static readonly Guid IShellBrowser = Guid.Parse("4C96BE40-915C-11CF-99D3-00AA004AE837"); // IShellBrowser
    }
    public class IID
    {
        public static readonly Guid IDispatch = Guid.Parse("00020400-0000-0000-C000-000000000046"); // IDispatch
        public static readonly Guid IShellBrowser = Guid.Parse("000214E2-0000-0000-C000-000000000046"); // IShellBrowser interface
    }

    /// <summary>
    /// Holds a raw COM status code from the interop calls; IsOK accepts only zero.
    /// </summary>
    public struct HRESULT
    {
        public int Value;

        public bool IsOK()
        {
            return Value == 0;
        }
    }

    public class CommandRunnerFromDesktopUser
    {
        private IShellDispatch2 app = null;

        public string ErrorMessage { get; private set; } = string.Empty;
        private const string RUNNER_CREATION_ERROR_MESSAGE = "Command runner creation error - {0}";
        private const string RUNNER_EXECUTION_ERROR_MESSAGE = "Command runner execution error - {0}";

        public CommandRunnerFromDesktopUser()
        {
            Initialize();
        }

        public bool Execute(string command, string argument, string workDir)
        {
            // Null when Initialize failed, in which case ErrorMessage already holds the reason.
            if (app == null)
            {
                return false;
            }
            try
            {
                // Opens the target maximized, and the empty verb lets the shell pick its default
                // action.
                app.ShellExecute(command, argument, workDir, "", ShellExecuteWindowsOptions.SW_SHOWMAXIMIZED);
            }
            catch (Exception ex)
            {
                ErrorMessage = string.Format(RUNNER_EXECUTION_ERROR_MESSAGE, ex.Message);
                return false;
            }
            return true;
        }

        private void Initialize()
        {
            dynamic shellWindows;
            int hwnd = 0;

            try
            {
                // Each step below needs the previous one, so the first failure records its reason
                // and stops.
                shellWindows = Activator.CreateInstance(Type.GetTypeFromCLSID(CLSID.IShellWindows));

                if (shellWindows == null)
                {
                    ErrorMessage = string.Format(RUNNER_CREATION_ERROR_MESSAGE, $"can't create COM object with GUID({CLSID.IShellWindows}");
                    return;
                }

                // Looks up the desktop window, as the error text below says; the handle written to
                // hwnd is not used further.
                object desktopWindow = shellWindows.FindWindowSW(0, null, 8, out hwnd, 1);
                if (desktopWindow == null)
                {
                    ErrorMessage = string.Format(RUNNER_CREATION_ERROR_MESSAGE, "can't find DESKTOP window");
                    return;
                }

                // The desktop object is asked for its shell browser through IServiceProvider; the
                // raw interface pointers that come back are wrapped with
                // Marshal.GetObjectForIUnknown.
                HRESULT result = (desktopWindow as ComInterfaces.IServiceProvider).QueryService(CLSID.IShellBrowser, IID.IShellBrowser, out var browserPtr);
                if (!result.IsOK())
                {
                    ErrorMessage = string.Format(RUNNER_CREATION_ERROR_MESSAGE, "can't find IShellBrowser");
                    return;
                }

                var shellBrowser = Marshal.GetObjectForIUnknown(browserPtr) as IShellBrowser;
                result = shellBrowser.QueryActiveShellView(out var viewPtr);
                if (!result.IsOK())
                {
                    ErrorMessage = string.Format(RUNNER_CREATION_ERROR_MESSAGE, "can't find active shell IShellView");
                    return;
                }

                var shellView = Marshal.GetObjectForIUnknown(viewPtr) as IShellView;
                result = shellView.GetItemObject(SVGIO.SVGIO_BACKGROUND, IID.IDispatch, out var folderPtr);
                if (!result.IsOK())
                {
                    ErrorMessage = string.Format(RUNNER_CREATION_ERROR_MESSAGE, "can't get  active IShellFolderViewDual");
                    return;
                }
                var shellFolder = Marshal.GetObjectForIUnknown(folderPtr) as IShellFolderViewDual;

                // The folder view's Application property gives the shell object whose ShellExecute
                // Execute calls.
                app = shellFolder.Application as IShellDispatch2;
            }
            catch (Exception ex)
            {
                ErrorMessage = string.Format(RUNNER_CREATION_ERROR_MESSAGE, ex.Message);
                // Keeps Execute from running after any failure here.
                app = null;
                return;
            }
        }


        public static bool ExecuteCommand(string command, out string errorMessage, string argument = "", string workDir = "")
        {
            bool result = false;
            errorMessage = "";
            try
            {
                // Each call builds a new runner, so the whole shell lookup is repeated against the
                // current desktop.
                var runner = new CommandRunnerFromDesktopUser();
                result = runner.Execute(command, argument, workDir);
                errorMessage = runner.ErrorMessage;
            }
            finally
            {
                // Forcing a collection and waiting for finalizers lets the COM wrappers that the
                // runner created be released before this method returns.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            return result;
        }

        public static bool ExecuteCommand(string command, string argument = "", string workDir = "")
        {
            // Discards the error text and returns only the success flag.
            return ExecuteCommand(command, out _, argument, workDir);
        }
    }
}
