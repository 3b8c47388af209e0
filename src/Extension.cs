/*
 * Extension methods that pass log text to the bootstrapper engine held by App.Current, prefixing
 * it with the caller's runtime type name; the handler variants build a verbose 'method: data'
 * line.
 */
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    public static class Extension
    {
        public static void Log(this object logOwner, LogLevel level, string message)
        {
            App.Current.Engine.Log(level, $"{logOwner.GetType()}: {message}");
        }

        public static void LogHandler(this object logOwner, string method, string data)
        {
            var builder = new StringBuilder();
            builder.Append(method);

            // Null or empty data leaves only the method name, which is all the one-argument
            // overload logs.
            if (!string.IsNullOrEmpty(data))
            {
                builder.Append(": ");
                builder.Append(data);
            }

            logOwner.Log(LogLevel.Verbose, builder.ToString());
        }

        public static void LogHandler(this object logOwner, string method)
        {
            LogHandler(logOwner, method, string.Empty);
        }
    }
}
