/*
 * Adds typed reads of bootstrapper engine variables as extension methods on Engine.
 * GetStringVariable is the one place that touches Engine.StringVariables, and it turns a COM
 * lookup failure into a plain Exception that names the variable. The bool reader builds on it.
 * Each Try variant logs the exception message at Standard level and returns false with a default
 * result instead of throwing.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    static class EngineExt
    {
        /// <summary>
        /// Throws a plain Exception for a missing variable, so callers need not catch COMException
        /// themselves.
        /// </summary>
        internal static string GetStringVariable(this Engine Engine, string name)
        {
            try
            {
                return Engine.StringVariables[name];
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                throw new System.Exception("Variable '" + name + "' wasn't found in Engine variables.");
            }
        }
        internal static bool TryGetStringVariable(this Engine Engine, string name, out string result)
        {
            try
            {
                result = GetStringVariable(Engine, name);
                return true;
            }
            catch (System.Exception ex)
            {
                Engine.Log(LogLevel.Standard, ex.Message);
                result = "";
                return false;
            }
        }
        /// <summary>
        /// Throws like GetStringVariable when the variable is missing.
        /// </summary>
        internal static bool GetBoolVariable(this Engine Engine, string name)
        {
            string sValue = GetStringVariable(Engine, name);

            try
            {
                bool result;
                // bool.TryParse ignores case, so "True" and "false" parse; any other text is true
                // only when it is exactly "1", so "yes" or "0" give false.
                if (bool.TryParse(sValue, out result)) { return result; }
                else
                {
                    // legacy TRUE values
                    return sValue.Equals("1");
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
                throw new System.Exception("Variable '" + name + "' wasn't found in Engine variables.");
            }
        }
        internal static bool TryGetBoolVariable(this Engine Engine, string name, out bool result)
        {
            try
            {
                result = GetBoolVariable(Engine, name);
                return true;
            }
            catch (System.Exception ex)
            {
                Engine.Log(LogLevel.Standard, ex.Message);
                result = false;
                return false;
            }
        }

        /// <summary>
        /// Only a failed lookup is logged; text such as "abc" makes int.TryParse return false with
        /// result 0 and no log line.
        /// </summary>
        internal static bool TryGetIntVariable(this Engine Engine, string name, out int result)
        {
            string text;
            try
            {
                text = GetStringVariable(Engine, name);
            }
            catch (System.Exception e)
            {
                Engine.Log(LogLevel.Standard, e.Message);
                result = 0;
                return false;
            }
            return int.TryParse(text, out result);
        }
    }
}
