/*
 * Reads the registration of Windows Installer through msi.dll: the first product code registered
 * under an upgrade code, and a product feature's install state mapped onto the bootstrapper's
 * FeatureState. Model calls GetFeatureState during detection to carry an old product's features
 * into a major upgrade.
 */
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// Products and features as Windows Installer has them registered on this machine.
    /// </summary>
    static class Product
    {
        private const int ERROR_SUCCESS = 0;
        // Product codes are GUIDs in braces: 38 characters and the terminating null.
        private const int ProductCodeLength = 39;

        /// <summary>
        /// These are the MsiQueryFeatureState results that get mapped; GetFeatureState turns any
        /// other value into Unknown.
        /// </summary>
        private const int INSTALLSTATE_ADVERTISED = 1;
        private const int INSTALLSTATE_ABSENT = 2;
        private const int INSTALLSTATE_LOCAL = 3;
        private const int INSTALLSTATE_SOURCE = 4;

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiEnumRelatedProducts(string lpUpgradeCode, int dwReserved, int iProductIndex, StringBuilder lpProductBuf);

        [DllImport("msi.dll", CharSet = CharSet.Unicode)]
        private static extern int MsiQueryFeatureState(string szProduct, string szFeature);

        /// <summary>
        /// The first product installed with the upgrade code, or "" when there is none.
        /// </summary>
        internal static string GetProductCodeByUpgradeCode(Model model, string upgradeCode)
        {
            var productCode = new StringBuilder(ProductCodeLength);
            // Index 0 asks for the first related product, and dwReserved must be 0.
            int result = MsiEnumRelatedProducts(upgradeCode, 0, 0, productCode);
            model.Log(LogLevel.Verbose, $"MsiEnumRelatedProducts({upgradeCode}) = {result}, product code: '{productCode}'.");
            // Any other result, such as no product being registered under the code, gives "".
            return result == ERROR_SUCCESS ? productCode.ToString() : "";
        }

        internal static FeatureState GetFeatureState(string productCode, string feature)
        {
            switch (MsiQueryFeatureState(productCode, feature))
            {
                case INSTALLSTATE_LOCAL:
                    return FeatureState.Local;
                case INSTALLSTATE_SOURCE:
                    return FeatureState.Source;
                case INSTALLSTATE_ADVERTISED:
                    return FeatureState.Advertised;
                case INSTALLSTATE_ABSENT:
                    return FeatureState.Absent;
                default:
                    return FeatureState.Unknown;
            }
        }
    }
}
