/*
 * Declares the user32 calls used to find an application window by its class, send it a close
 * message, and let any process set the foreground window.
 */
using System;
using System.Runtime.InteropServices;

namespace FineReader.Setup.UI.Utility
{
    class WinApiWrp
    {
        [DllImport("user32.dll", SetLastError = true)]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        public static readonly uint WM_CLOSE = 0x0010;

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);


        public static readonly int ASFW_ANY = -1;

        [DllImport("user32.dll")]
        public static extern bool AllowSetForegroundWindow(int dwProcessId);
    }
}
