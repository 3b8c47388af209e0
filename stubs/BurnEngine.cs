// Stand-in for the Burn engine's side of a bootstrapper application, for the tests on Linux:
// string variables with the engine's buffer protocol, conditions over them, the log and the
// exit code. Detect, Plan and Apply only record that they were asked; what else the engine does
// is not rebuilt.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI.Tests
{
    public class BurnEngine : IBootstrapperEngine
    {
        private const int E_INSUFFICIENT_BUFFER = unchecked((int)0x8007007A);
        private const int E_NOTFOUND = unchecked((int)0x80070490);

        public readonly Dictionary<string, string> StringVariables = new Dictionary<string, string>();
        public readonly List<string> Messages = new List<string>();
        public readonly List<string> Requests = new List<string>();
        public int? ExitCode;

        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            if (!StringVariables.TryGetValue(wzVariable, out string value))
            {
                return E_NOTFOUND;
            }
            // The caller's buffer needs room for the value and its terminator.
            if (wzValue == IntPtr.Zero || pcchValue <= value.Length)
            {
                pcchValue = value.Length + 1;
                return E_INSUFFICIENT_BUFFER;
            }
            char[] chars = (value + "\0").ToCharArray();
            Marshal.Copy(chars, 0, wzValue, chars.Length);
            pcchValue = value.Length;
            return 0;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            if (wzValue == IntPtr.Zero)
            {
                StringVariables.Remove(wzVariable);
            }
            else
            {
                StringVariables[wzVariable] = Marshal.PtrToStringUni(wzValue);
            }
        }

        /// <summary>
        /// Only a bare variable name, optionally prefixed with NOT, is understood here. The Burn
        /// engine parses the full condition syntax with comparisons, AND and OR, which this stub
        /// reads as one variable name.
        /// </summary>
        public void EvaluateCondition(string wzCondition, out bool pf)
        {
            string name = wzCondition.Trim();
            bool negate = name.StartsWith("NOT ", StringComparison.Ordinal);
            if (negate)
            {
                name = name.Substring(4).Trim();
            }
            StringVariables.TryGetValue(name, out string value);
            pf = negate ^ !(string.IsNullOrEmpty(value) || value == "0");
        }

        public void Log(LogLevel level, string wzMessage)
        {
            Messages.Add(level + ": " + wzMessage);
        }

        public void Quit(int dwExitCode)
        {
            ExitCode = dwExitCode;
        }

        public void Detect(IntPtr hwndParent)
        {
            Requests.Add("Detect");
        }

        public void Plan(LaunchAction action)
        {
            Requests.Add("Plan " + action);
        }

        public void Apply(IntPtr hwndParent)
        {
            Requests.Add("Apply");
        }

        // Nothing in the setup calls the members below.
        public void GetPackageCount(out int pcPackages) { pcPackages = 0; }
        public int GetVariableNumeric(string wzVariable, out long pllValue) { pllValue = 0; return E_NOTFOUND; }
        public int GetVariableVersion(string wzVariable, out long pqwValue) { pqwValue = 0; return E_NOTFOUND; }
        /// <summary>
        /// Returns E_NOTFOUND without writing anything, whereas the Burn engine replaces [Variable]
        /// references in the string.
        /// </summary>
        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut) { return E_NOTFOUND; }
        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut) { return E_NOTFOUND; }
        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult) { pnResult = 0; }
        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult) { pnResult = 0; }
        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash) { }
        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath) { }
        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword) { }
        public void SetVariableNumeric(string wzVariable, long llValue) { }
        public void SetVariableVersion(string wzVariable, long qwValue) { }
        public void CloseSplashScreen() { }
        /// <summary>
        /// Reports success without elevating anything, unlike the engine, which starts an elevated
        /// process.
        /// </summary>
        public int Elevate(IntPtr hwndParent) { return 0; }
        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout) { }
    }
}
