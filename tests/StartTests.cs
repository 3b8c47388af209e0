/*
 * Tests that the factory builds the App from the shipped config and command, and how the Model
 * turns launch action and display mode into its mode flags. Embedded display counts as silent,
 * Passive moves pages on by itself but is not silent, and Full does neither.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace FineReader.Setup.UI.Tests
{
    public class StartTests
    {
        [Fact]
        public void FactoryCreatesAppFromShippedConfig()
        {
            App app = Harness.Create("HF=0", LaunchAction.Repair, Display.Passive);

            Assert.Equal(LaunchAction.Repair, app.Command.Action);
            // The raw command line comes back split into separate arguments.
            Assert.Equal(new[] { "HF=0" }, app.Command.GetCommandLineArgs());
        }

        [Fact]
        public void ModelTakesActionAndModeFromCommand()
        {
            Model model = Harness.Start(action: LaunchAction.Modify, display: Display.Embedded);
            Assert.True(model.Modifying);
            Assert.True(model.IsSilentMode);
            Assert.True(model.AutoGoNext);

            model = Harness.Start(display: Display.Passive);
            Assert.True(model.Installing);
            Assert.False(model.IsSilentMode);
            Assert.True(model.AutoGoNext);

            model = Harness.Start(display: Display.Full);
            Assert.True(model.IsFullUIMode);
            Assert.False(model.AutoGoNext);
        }
    }
}
