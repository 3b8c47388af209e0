/*
 * Tests how the Model records detect events: whether the product is installed, package and feature
 * states, and related-product operations. It also tests how PackageModel.MigrateOnUpgrade carries
 * feature states from a replaced product into the new one. Events are fed straight to the model in
 * the order the engine would raise them: detect begin, then package begin, then its features, then
 * package complete.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace FineReader.Setup.UI.Tests
{
    public class DetectTests
    {
        [Fact]
        public void DetectRecordsPackagesFeaturesAndStates()
        {
            Model model = Harness.Start();

            model.OnDetectBegin(new DetectBeginEventArgs(true, 1));
            model.OnDetectPackageBegin("FineReader");
            // A feature detected as Local counts as requested and one detected as Absent does not,
            // as the IsRequested asserts below show.
            model.OnDetectFeature("FineReader", "HotFolder", FeatureState.Local);
            model.OnDetectFeature("FineReader", "SSR", FeatureState.Absent);
            model.OnDetectPackageComplete("FineReader", PackageState.Present);

            Assert.True(model.IsProductInstalled);
            Assert.False(model.IsFirstInstall);
            Assert.True(model.PackageModel.IsLocal("FineReader"));
            Assert.Equal(FeatureState.Absent, model.PackageModel["FineReader"].GetFeatureState("SSR"));
            Assert.True(model.PackageModel.IsRequested("FineReader", "HotFolder"));
            Assert.False(model.PackageModel.IsRequested("FineReader", "SSR"));
        }

        [Fact]
        public void OnlyMajorUpgradeRequiresUpgrade()
        {
            Model model = Harness.Start();

            // Neither a minor-update bundle nor a downgraded MSI package ends first-install mode.
            model.OnDetectRelatedBundle(new DetectRelatedBundleEventArgs("{B}", RelationType.Upgrade, "", true, 0, RelatedOperation.MinorUpdate));
            model.OnDetectRelatedMsiPackage(new DetectRelatedMsiPackageEventArgs("FineReader", "{P}", true, 0, RelatedOperation.Downgrade));
            Assert.True(model.IsFirstInstall);

            // Only a major-upgrade relation sets IsUpgradeRequired, and that also turns off
            // IsFirstInstall.
            model.OnDetectRelatedBundle(new DetectRelatedBundleEventArgs("{B}", RelationType.Upgrade, "", true, 0, RelatedOperation.MajorUpgrade));
            Assert.True(model.IsUpgradeRequired);
            Assert.False(model.IsFirstInstall);
        }

        [Fact]
        public void MigrateOnUpgradeCarriesOldFeatureStatesIntoFineReaderOnly()
        {
            Harness.Start();
            var packages = new PackageModel();
            packages.Add("FineReader");
            packages.AddFeature("FineReader", "HotFolder", FeatureState.Absent);
            packages.AddFeature("FineReader", "SSR", FeatureState.Local);
            packages.Add("Other");
            packages.AddFeature("Other", "Tool", FeatureState.Local);
            // Related entries describe the old product being replaced. Their states override those
            // of the same package's new features during migration.
            packages.AddRelatedPackage("FineReader", RelatedOperation.MajorUpgrade);
            packages.AddRelatedFeature("FineReader", "HotFolder", FeatureState.Local);
            packages.AddRelatedFeature("FineReader", "Retired", FeatureState.Local);
            packages.AddRelatedPackage("Other", RelatedOperation.MajorUpgrade);
            packages.AddRelatedFeature("Other", "Tool", FeatureState.Absent);

            packages.MigrateOnUpgrade();

            Assert.Equal(FeatureState.Local, packages["FineReader"].GetFeatureState("HotFolder"));
            // SSR had no state in the old product, so it is reset to Unknown rather than keeping
            // its detected Local.
            Assert.Equal(FeatureState.Unknown, packages["FineReader"].GetFeatureState("SSR"));
            // Features that exist only in the old product are not added to the new one.
            Assert.False(packages["FineReader"].Features.ContainsKey("Retired"));
            // The old Absent for Tool is not applied to the other package, which keeps its own
            // detected state.
            Assert.Equal(FeatureState.Local, packages["Other"].GetFeatureState("Tool"));
        }
    }
}
