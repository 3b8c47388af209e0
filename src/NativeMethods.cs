using System.Runtime.InteropServices;

namespace FineReader.Setup.UI
{
    class NativeMethods
    {
        /// <summary>
        /// Language identifier of the current user's Windows UI language, e.g. 0x0409 for English
        /// (United States).
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern ushort GetUserDefaultUILanguage();
    }
}
