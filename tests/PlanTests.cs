/*
 * Tests the Model's plan callbacks: what OnPlanBegin writes to engine variables, how
 * OnPlanMsiFeature sets feature states, and how failed plan results become errors. Each test
 * starts from Harness.Start and replays the detect events that the plan step depends on, then
 * checks engine variables, event argument states, ErrorMessage and logged messages.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace FineReader.Setup.UI.Tests
{
    public class PlanTests
    {
        [Fact]
        public void PlanBeginPassesFirstInstallOptionsToEngine()
        {
            Model model = Harness.Start();
            // Detecting this package makes it one that OnPlanBegin can mark as requested.
            model.OnDetectPackageBegin("NetFx472Redist");
            model.Location = "/opt/fr";
            model.SN = "ABC";
            model.IsHotFolder = true;
            // A different value is put in first, so that the variable change gets logged with its
            // old and new values.
            Harness.Engine.StringVariables["HF"] = "0";

            model.OnPlanBegin();

            Assert.True(model.PackageModel.IsRequested("NetFx472Redist"));
            Assert.Equal("/opt/fr", Harness.Engine.StringVariables["INSTALLDIR"]);
            Assert.Equal("ABC", Harness.Engine.StringVariables["SN"]);
            Assert.Equal("1", Harness.Engine.StringVariables["HF"]);
            // CommandLine.ToModel never ran here, so the Screenshot Reader option was never turned
            // on and is written as 0.
            Assert.Equal("0", Harness.Engine.StringVariables["SSR"]);
            Assert.Contains("Verbose: FineReader.Setup.UI.Model: PROPERTY CHANGE: HF. Its current value is '0'. Its new value: '1'.", Harness.Engine.Messages);
        }

        [Fact]
        public void PlanBeginLeavesEngineAloneForInstalledProductAndRequestsNothingOnUninstall()
        {
            Model model = Harness.Start(action: LaunchAction.Uninstall);
            // An installed product together with an uninstall action means OnPlanBegin writes no
            // variables and requests no package.
            model.OnDetectBegin(new DetectBeginEventArgs(true, 1));
            model.OnDetectPackageBegin("NetFx472Redist");

            model.OnPlanBegin();

            Assert.False(model.PackageModel.IsRequested("NetFx472Redist"));
            Assert.Empty(Harness.Engine.StringVariables);
        }

        [Fact]
        public void MsiFeaturesFollowRequestsOnlyForRequestedPackageOnInstall()
        {
            Model model = Harness.Start();
            model.OnDetectPackageBegin("FineReader");
            model.OnDetectFeature("FineReader", "HotFolder", FeatureState.Local);
            model.OnDetectFeature("FineReader", "SSR", FeatureState.Absent);

            // When the package itself is not requested, the feature event's state is left as the
            // engine proposed it.
            model.OnPlanPackageBegin(new PlanPackageBeginEventArgs("FineReader", RequestState.Absent));
            var notRequested = new PlanMsiFeatureEventArgs("FineReader", "HotFolder", FeatureState.Absent);
            model.OnPlanMsiFeature(notRequested);
            Assert.Equal(FeatureState.Absent, notRequested.State);

            // Once the package is requested, each feature gets its detected state, which replaces
            // the one passed in.
            model.OnPlanPackageBegin(new PlanPackageBeginEventArgs("FineReader", RequestState.Present));
            var hotFolder = new PlanMsiFeatureEventArgs("FineReader", "HotFolder", FeatureState.Absent);
            var ssr = new PlanMsiFeatureEventArgs("FineReader", "SSR", FeatureState.Local);
            model.OnPlanMsiFeature(hotFolder);
            model.OnPlanMsiFeature(ssr);
            Assert.Equal(FeatureState.Local, hotFolder.State);
            Assert.Equal(FeatureState.Absent, ssr.State);

            // On uninstall the proposed state is kept even for a requested package.
            model.InstallAction = LaunchAction.Uninstall;
            var uninstall = new PlanMsiFeatureEventArgs("FineReader", "HotFolder", FeatureState.Absent);
            model.OnPlanMsiFeature(uninstall);
            Assert.Equal(FeatureState.Absent, uninstall.State);
        }

        [Fact]
        public void FailedPlanSetsError()
        {
            Model model = Harness.Start();

            // A zero status counts as success and sets no error.
            model.OnPlanPackageComplete(new PlanPackageCompleteEventArgs("FineReader", 0, PackageState.Absent, RequestState.Present, ActionState.Install, ActionState.Uninstall));
            Assert.False(model.HasErrors);

            // A non-zero status sets a package error that names the package's display name from
            // the bundle data, and logs it at Error level.
            model.OnPlanPackageComplete(new PlanPackageCompleteEventArgs("FineReader", unchecked((int)0x80070643), PackageState.Absent, RequestState.Present, ActionState.Install, ActionState.Uninstall));
            Assert.True(model.HasErrors);
            Assert.Equal(string.Format(Resource.Apply_Error_Package, "TORLATIX FineReader 16"), model.ErrorMessage);
            Assert.Contains("Error: FineReader.Setup.UI.Model: " + model.ErrorMessage, Harness.Engine.Messages);

            // A failed plan replaces the package-specific message with the general apply error.
            model.OnPlanComplete(new PlanCompleteEventArgs(unchecked((int)0x80004005)));
            Assert.Equal(Resource.Apply_Error, model.ErrorMessage);
        }
    }
}
