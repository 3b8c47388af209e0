/*
 * Static counterpart of the logging extensions: it passes text to the bootstrapper engine,
 * optionally prefixed by the owner type and a colon.
 */
using System;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
	public static class Log
	{
		public static void Write(Type logOwner, LogLevel level, string message)
	    {
	        App.Current.Engine.Log(level, logOwner + ": " + message);
        }

        public static void Write(LogLevel level, string message)
	    {
	        App.Current.Engine.Log(level, message);
	    }
	}
}
