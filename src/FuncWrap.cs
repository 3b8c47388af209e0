/*
 * Wraps bootstrapper event handlers so that an exception thrown inside one is logged at Error
 * level and shown in an error message box instead of leaving the wrapper.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Windows.Forms;

namespace FineReader.Setup.UI
{
    static class FuncWrap
    {
        /// <summary>
        /// The optional logger receives the handler's method name before every call.
        /// </summary>
        public static EventHandler<EventArgsType> WixHandlerWrap<EventArgsType>(
            EventHandler<EventArgsType> handler, Action<string> logger = null)
        {
            return HandlerWrap(handler, onException, logger);
        }
        static EventHandler<EventArgsType> HandlerWrap<EventArgsType>(
            EventHandler<EventArgsType> handler,
            Action<string, Exception> exceptionHandler,
            Action<string> logger)
        {
            // The method name is read once, when the wrapper is built, and then shared by every
            // call.
            string methodName = handler.Method.Name;
            return new EventHandler<EventArgsType>((object sender, EventArgsType args) =>
            {
                try
                {
                    if (logger != null)
                        logger(methodName);
                    handler(sender, args);
                }
                catch (Exception ex)
                {
                    // Rethrows only when no exception handler is given; WixHandlerWrap always
                    // passes onException, so its wrappers never rethrow.
                    if (exceptionHandler != null)
                        exceptionHandler(methodName, ex);
                    else
                        throw;
                }
            });
        }
        static void onException(string methodName, Exception ex)
        {
            // Formatting the exception with {1} uses its ToString, so the log gets the type,
            // message and stack trace, while the user sees only the message.
            App.Current.Log(LogLevel.Error, string.Format("Exception on hander {0}: {1}", methodName, ex));

            App.Current.ShowMessage(ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
