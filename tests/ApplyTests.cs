/*
 * Drives Model's apply callbacks directly, without an engine run, and checks what ends up in
 * HasErrors, ErrorMessage, NeedRestart, the event results and CanCloseFrame. Each test starts from
 * Harness.Start, whose default model has ShowLaunchFR true, as the restart test asserts. Most
 * tests end with OnApplyComplete, since that is where kept step errors become ErrorMessage.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

namespace FineReader.Setup.UI.Tests
{
    public class ApplyTests
    {
        /// <summary>
        /// Model counts any negative status as a failure, and E_FAIL is one such HRESULT.
        /// </summary>
        private const int E_FAIL = unchecked((int)0x80004005);

        [Fact]
        public void FailedApplyKeepsLastPackageError()
        {
            Model model = Harness.Start();
            model.OnApplyBegin(new ApplyBeginEventArgs());
            model.OnCacheAcquireComplete(new CacheAcquireCompleteEventArgs("FineReader", "payload", E_FAIL, 0));
            model.OnExecutePackageComplete(new ExecutePackageCompleteEventArgs("NetFx472Redist", E_FAIL, ApplyRestart.None, 0));
            // Step failures are only kept, not reported, until OnApplyComplete.
            Assert.False(model.HasErrors);

            model.OnApplyComplete(new ApplyCompleteEventArgs(E_FAIL, ApplyRestart.None));

            Assert.True(model.HasErrors);
            // The later package failure replaces the acquire failure, and the message uses the
            // display name from the bundle data for its id.
            Assert.Equal(string.Format(Resource.Apply_Error_Package, "Microsoft .NET Framework 4.7.2"), model.ErrorMessage);
        }

        [Fact]
        public void FailedApplyWithoutPackageErrorGivesApplyError()
        {
            Model model = Harness.Start();

            model.OnApplyComplete(new ApplyCompleteEventArgs(E_FAIL, ApplyRestart.None));

            Assert.Equal(Resource.Apply_Error, model.ErrorMessage);
        }

        [Fact]
        public void RequiredRestartHidesLaunch()
        {
            Model model = Harness.Start();
            Assert.True(model.ShowLaunchFR);

            model.OnApplyComplete(new ApplyCompleteEventArgs(0, ApplyRestart.RestartRequired));

            Assert.True(model.NeedRestart);
            Assert.False(model.ShowLaunchFR);
            Assert.False(model.HasErrors);
        }

        [Fact]
        public void ResolveSourceDownloadsOrCancels()
        {
            Model model = Harness.Start();
            var download = new ResolveSourceEventArgs("FineReader", "payload", "/media/FineReader.msi", "/srv/FineReader.msi");
            // A null download source makes OnResolveSource cancel and keep an error naming the
            // local path.
            var missing = new ResolveSourceEventArgs("FineReader", "payload", "/media/FineReader.msi", null);

            model.OnResolveSource(download);
            model.OnResolveSource(missing);
            model.OnApplyComplete(new ApplyCompleteEventArgs(E_FAIL, ApplyRestart.None));

            Assert.Equal(Result.Download, download.Result);
            Assert.Equal(Result.Cancel, missing.Result);
            Assert.Equal(string.Format(Resource.Resolve_Source_Error, "/media/FineReader.msi"), model.ErrorMessage);
        }

        [Fact]
        public void PassiveCancelWhileApplyingIsAcceptedAtOnceAndRollsBack()
        {
            // Passive is not full UI, so no cancel dialog is involved.
            Model model = Harness.Start(display: Display.Passive);
            // Before apply, the window closes without marking a cancel.
            Assert.True(model.CanCloseFrame());
            Assert.False(model.IsCancelled);

            model.OnApplyBegin(new ApplyBeginEventArgs());
            // During apply the cancel is accepted, but the window stays open for the rollback.
            Assert.False(model.CanCloseFrame());
            Assert.True(model.IsCancelled);

            var progress = new ExecuteProgressEventArgs("FineReader", 50, 50);
            model.OnExecuteProgress(progress);
            Assert.Equal(Result.Cancel, progress.Result);

            model.OnApplyComplete(new ApplyCompleteEventArgs(E_FAIL, ApplyRestart.None));
            Assert.True(model.HasErrors);
            // Once OnApplyComplete clears the applying flag, the window may close.
            Assert.True(model.CanCloseFrame());
        }
    }
}
