/*
 * Tests how CommandLine.ToModel copies command-line options onto a Model, and how ExtractBoolValue
 * reads a single flag. Each test gets a fresh Model from Harness.Start and may replay detect
 * events before calling ToModel. The tests cover three cases: a first install fills every option,
 * an installed product changes only the passed options, and an upgrade changes none.
 */
using System;
using System.IO;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace FineReader.Setup.UI.Tests
{
    public class CommandLineTests
    {
        [Fact]
        public void FirstInstallTakesBuiltInDefaults()
        {
            // The default location is built under this variable, so setting it makes the expected
            // path the same on any machine.
            Environment.SetEnvironmentVariable("ProgramW6432", "/programs");
            Model model = Harness.Start();

            new CommandLine().ToModel(model);

            Assert.Equal(Path.Combine("/programs", "TORLATIX FineReader 16"), model.Location);
            Assert.True(model.IsCompareDocuments && model.IsHotFolder && model.IsScreenshotReader && model.IsScreenshotReaderOpt);
            Assert.True(model.IsDesktop && model.IsExplorer && model.IsMsOffice && model.IsUpdates);
            // Not every default is on: the no-prompt update option and both consent options start
            // off.
            Assert.False(model.IsUpdatesNoPrompt || model.IsMarketingTipsAllowed || model.IsStatisticsAllowed);
            Assert.Equal("", model.SN);
        }

        [Fact]
        public void PassedOptionsWinAndDependentOptionsStayOff()
        {
            // SSR_AUTORUN=1 and INSTALL_UPDATES=1 are passed but must still end up off, because
            // their parent options SSR and CHECK_UPDATES are 0.
            Model model = Harness.Start("INSTALLDIR=\"/tmp/a b\" HF=0 SSR=0 SSR_AUTORUN=1 CHECK_UPDATES=0 INSTALL_UPDATES=1 Language=1049 SN=ABC");

            new CommandLine().ToModel(model);

            // The quotes that held the space together are removed from the stored path.
            Assert.Equal("/tmp/a b", model.Location);
            Assert.False(model.IsHotFolder);
            Assert.False(model.IsScreenshotReader);
            Assert.False(model.IsScreenshotReaderOpt);
            Assert.False(model.IsUpdates);
            Assert.False(model.IsUpdatesNoPrompt);
            Assert.Equal(1049, model.ProductLanguage);
            Assert.Equal("ru-RU", Resource.Culture.Name);
            Assert.Equal("ABC", model.SN);
        }

        [Fact]
        public void InstalledProductChangesOnlyPassedOptions()
        {
            Model model = Harness.Start("HF=0 SHCTDESKTOP=1");
            // Reporting the product as installed makes ToModel change only passed options instead
            // of applying defaults.
            model.OnDetectBegin(new DetectBeginEventArgs(true, 2));
            model.IsHotFolder = true;

            new CommandLine().ToModel(model);

            Assert.False(model.IsHotFolder);
            Assert.True(model.IsDesktop);
            // Explorer was not passed, so it keeps the model's own value rather than getting a
            // first-install default.
            Assert.False(model.IsExplorer);
            Assert.Null(model.Location);
        }

        [Fact]
        public void UpgradeChangesNoOption()
        {
            Model model = Harness.Start("HF=0 INSTALLDIR=/tmp/new");
            // A major-upgrade related bundle makes ToModel skip every option, including the HF and
            // INSTALLDIR passed above.
            model.OnDetectRelatedBundle(new DetectRelatedBundleEventArgs("{B}", RelationType.Upgrade, "", true, 0, RelatedOperation.MajorUpgrade));
            model.IsHotFolder = true;

            new CommandLine().ToModel(model);

            Assert.True(model.IsHotFolder);
            Assert.Null(model.Location);
        }

        [Fact]
        public void BoolValuesAreJudgedByTheirEnding()
        {
            // Lookups ignore case ("a" finds A). 10 reads as false, D is passed twice and still
            // reads as false, and a missing name returns the default it was given.
            Harness.Start("A=yes B=NO C=10 D=maybe D=1");
            var commandLine = new CommandLine();

            Assert.True(commandLine.ExtractBoolValue("a", false));
            Assert.False(commandLine.ExtractBoolValue("B", true));
            Assert.False(commandLine.ExtractBoolValue("C", true));
            Assert.False(commandLine.ExtractBoolValue("D", false));
            Assert.True(commandLine.ExtractBoolValue("Missing", true));
        }
    }
}
