/*
 * Writes process-closing messages to the bootstrapper engine log with a 'ProcessManager: ' prefix,
 * at standard level for progress and at error level for failures.
 */
namespace FineReader.Setup.UI.Utility
{
    class ProcessManagerLog
    {
        public static void LogMessage(string message)
        {
            App.Current.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Standard, "ProcessManager: " + message);
        }

        public static void LogError(string message)
        {
            App.Current.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Error, "ProcessManager: " + message);
        }
    }
}
