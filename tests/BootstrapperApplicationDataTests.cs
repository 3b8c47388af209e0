/*
 * Checks BootstrapperApplicationData against the bundle data loaded by Harness.LoadBundleData:
 * package names, sizes, cache state, feature lists, feature parents and sizes, and the fallbacks
 * for an unknown package id.
 */
using System;
using Xunit;

namespace FineReader.Setup.UI.Tests
{
    public class BootstrapperApplicationDataTests
    {
        [Fact]
        public void ReadsBundlePackagesAndFeatures()
        {
            BootstrapperApplicationData data = Harness.LoadBundleData();

            Assert.Equal("TORLATIX FineReader 16", data.GetBundleDisplayName());
            Assert.Equal("Microsoft .NET Framework 4.7.2", data.GetPackageDisplayName("NetFx472Redist"));
            Assert.Equal(900000, data.GetPackageInstalledSize("FineReader"));
            Assert.Equal(400000, data.GetPackageCachedSize("FineReader"));
            Assert.True(data.IsPackageCached("FineReader"));
            Assert.False(data.IsPackageCached("NetFx472Redist"));
            Assert.Equal(new[] { "FineReaderOCR", "MSExplorer", "MSOffice", "HotFolder", "SSR", "Comparator" }, data.SelectFeatures("FineReader"));
            // The parent lookup takes the feature first and the package second.
            Assert.Equal("FineReaderOCR", data.GetFeatureParent("SSR", "FineReader"));
            Assert.Equal(400, data.GetFeatureSize("SSR", "FineReader"));
            Assert.True(data.HasFeatures("FineReader"));
            Assert.False(data.HasFeatures("NetFx472Redist"));
        }

        [Fact]
        public void MissingPackageFallsBack()
        {
            BootstrapperApplicationData data = Harness.LoadBundleData();

            // An unknown id falls back to the id itself for names and upgrade codes, 0 for sizes,
            // "" for the product code and an empty feature list, while IsPackageCached throws.
            Assert.Equal("Nope", data.GetPackageDisplayName("Nope"));
            Assert.Equal("Nope", data.GetPackageUpgradeCode("Nope"));
            Assert.Equal(0, data.GetPackageInstalledSize("Nope"));
            Assert.Equal("", data.GetPackageProductCode("Nope"));
            Assert.Empty(data.SelectFeatures("Nope"));
            Assert.ThrowsAny<Exception>(() => data.IsPackageCached("Nope"));
        }
    }
}
