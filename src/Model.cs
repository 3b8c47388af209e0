/*
 * Holds the state of one setup run and answers the engine's callbacks, which arrive as Detect,
 * then Plan, then Apply. Detect callbacks fill PackageModel and the install and upgrade flags.
 * OnDetectComplete then derives the options from installed features, the registry language and the
 * command line, in that order, so whatever the command line writes wins. Pages change the options,
 * and RequestPackagesFromOptions turns them into package and feature requests, both for disk space
 * checks and at OnPlanBegin. During Apply every answer becomes Cancel once IsCancelled is set, and
 * the last failed step is kept until OnApplyComplete turns it into ErrorMessage.
 */
using System.Linq;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// State of one setup run: the user's answers, what detection found, and the answers given to
    /// the engine while it plans and applies. Pages read it through App.Current.Model.
    /// </summary>
    public class Model
    {
        private UiStateProcessor uiStateProcessor;
        /// <summary>
        /// Replaced by every disk space check, so it reflects the package requests as they were at
        /// the latest check.
        /// </summary>
        private InstallCost installCost;
        private int productLanguage;
        /// <summary>
        /// Cleared only by DisableCancelConfirm; while it is false in full UI, CanCloseFrame
        /// neither asks the user nor marks the run cancelled.
        /// </summary>
        private bool isCancelConfirmEnabled = true;
        /// <summary>
        /// True from OnApplyBegin to OnApplyComplete; CanCloseFrame returns false for as long as it
        /// is set.
        /// </summary>
        private bool isApplying;
        // The last failure reported while applying; it becomes ErrorMessage when apply completes.
        private string lastApplyError;

        internal Model()
        {
            // Starts as the command line's action; the setter lets it change later, and
            // Installing, Modifying and the Repair and Uninstall checks all read the current
            // value.
            InstallAction = App.Current.Command.Action;
            PackageModel = new PackageModel();
        }

        #region Mode

        private static Display Display => App.Current.Command.Display;

        internal bool IsFullUIMode => Display == Display.Full;

        /// <summary>
        /// Passive is neither full nor silent: IsFullUIMode and IsSilentMode are both false for it,
        /// while AutoGoNext is true.
        /// </summary>
        internal bool IsSilentMode => Display == Display.None || Display == Display.Embedded;

        internal bool AutoGoNext => !IsFullUIMode;

        internal bool Installing => InstallAction == LaunchAction.Install;

        internal bool Modifying => InstallAction == LaunchAction.Modify;

        #endregion

        #region State

        internal LaunchAction InstallAction { get; set; }
        internal string Location { get; set; }
        internal string SN { get; set; }
        internal bool ShowFeaturePage { get; set; }
        internal bool IsEulaAccepted { get; set; }
        internal bool IsDontAskAboutDefault { get; set; }
        internal bool IsDebugSlidesMode { get; set; }
        internal bool IsUnsupportedVersionInstalled { get; set; }

        internal bool IsDesktop { get; set; }
        internal bool IsExplorer { get; set; }
        internal bool IsMsOffice { get; set; }
        internal bool IsHotFolder { get; set; }
        internal bool IsScreenshotReader { get; set; }
        internal bool IsScreenshotReaderOpt { get; set; }
        internal bool IsCompareDocuments { get; set; }
        internal bool IsUpdates { get; set; }
        internal bool IsUpdatesNoPrompt { get; set; }
        internal bool IsMarketingTipsAllowed { get; set; }
        internal bool IsStatisticsAllowed { get; set; }

        /// <summary>
        /// LCID of the interface language. A new value is applied to the UI at once.
        /// </summary>
        internal int ProductLanguage
        {
            get { return productLanguage; }
            set
            {
                // Assigning the current LCID again does nothing, so the UI language is not applied
                // a second time.
                if (productLanguage == value)
                {
                    return;
                }
                productLanguage = value;
                // The field is stored first, so the model passed here already carries the new
                // LCID.
                UiLanguages.UseLanguageFromModel(this);
            }
        }

        internal bool IsProductInstalled { get; private set; }
        internal bool IsUpgradeRequired { get; private set; }
        /// <summary>
        /// The setup was started by the product itself, so the language is already chosen.
        /// </summary>
        internal bool WasModulesUsed { get; private set; }
        /// <summary>
        /// True only when detection found neither this bundle installed nor a major upgrade; either
        /// one makes OnDetectComplete load the installed options and makes OnPlanBegin skip setting
        /// engine variables.
        /// </summary>
        internal bool IsFirstInstall => !IsProductInstalled && !IsUpgradeRequired;

        /// <summary>
        /// This class never resets these: once any SetError runs, HasErrors stays true and
        /// ErrorMessage holds the message of the latest call.
        /// </summary>
        internal bool HasErrors { get; private set; }
        internal string ErrorMessage { get; private set; }

        internal bool NeedRestart { get; private set; }
        /// <summary>
        /// False for Modify, Repair and Uninstall, and after a restart request from either
        /// OnApplyComplete or OnExecutePackageComplete.
        /// </summary>
        internal bool ShowLaunchFR => Installing && !NeedRestart;

        /// <summary>
        /// Set only by CanCloseFrame and never cleared, so a cancel lasts for the rest of the run.
        /// </summary>
        internal bool IsCancelled { get; private set; }

        internal PackageModel PackageModel { get; private set; }

        private void SetError(string message)
        {
            HasErrors = true;
            ErrorMessage = message;
            this.Log(LogLevel.Error, message);
        }

        #endregion

        #region Detect

        internal void OnDetectBegin(DetectBeginEventArgs e)
        {
            // e.Installed is the engine's report for this bundle, and IsFirstInstall depends on
            // it.
            IsProductInstalled = e.Installed;
        }

        internal void OnDetectPackageBegin(string packageId)
        {
            PackageModel.Add(packageId);
        }

        internal void OnDetectFeature(string packageId, string featureId, FeatureState state)
        {
            PackageModel.AddFeature(packageId, featureId, state);
        }

        internal void OnDetectPackageComplete(string packageId, PackageState state)
        {
            PackageModel.SetState(packageId, state);
        }

        internal void OnDetectRelatedBundle(DetectRelatedBundleEventArgs e)
        {
            // Only a major upgrade counts; other related operations leave IsUpgradeRequired
            // unchanged.
            if (e.Operation == RelatedOperation.MajorUpgrade)
            {
                IsUpgradeRequired = true;
            }
        }

        internal void OnDetectRelatedMsiPackage(DetectRelatedMsiPackageEventArgs e)
        {
            // Every related package is recorded, whatever its operation; only a major upgrade goes
            // on to mark the upgrade and read the old feature states.
            PackageModel.AddRelatedPackage(e.PackageId, e.Operation);
            if (e.Operation != RelatedOperation.MajorUpgrade)
            {
                return;
            }

            IsUpgradeRequired = true;
            // The old product's feature states are carried into the new package by MigrateOnUpgrade.
            foreach (string feature in App.Current.BootstrapperApplicationData.SelectFeatures(e.PackageId))
            {
                // The feature names come from this bundle's data for the package id, while the
                // states come from Windows Installer for the old product code. A state outside the
                // four known ones becomes Unknown.
                PackageModel.AddRelatedFeature(e.PackageId, feature, Product.GetFeatureState(e.ProductCode, feature));
            }
        }

        /// <summary>
        /// The order matters. The unsupported-version error is recorded without stopping detection.
        /// Migration comes before LoadInstalledOptions reads the main package's feature states. The
        /// command line is read last, so anything it writes replaces the installed options and the
        /// registry language.
        /// </summary>
        internal void OnDetectComplete()
        {
            if (IsUnsupportedVersionInstalled)
            {
                SetError(Resource.Another_Product_Version_Installed);
            }

            if (IsUpgradeRequired)
            {
                PackageModel.MigrateOnUpgrade();
            }

            if (!IsFirstInstall)
            {
                LoadInstalledOptions();
            }

            // This goes through the ProductLanguage setter, so the UI switches to this language at
            // once unless it equals the current value.
            ProductLanguage = UiLanguages.GetLanguageCodeFromRegistry(this);

            var commandLine = new CommandLine();
            commandLine.ToModel(this);
            // This is read after ToModel; when the parameter is absent from the command line it is
            // false.
            WasModulesUsed = commandLine.ExtractBoolValue(Constants.CmdParam.LaunchFromSetup, false);
        }

        /// <summary>
        /// The options of an installed (or upgraded) product start from its features and folder.
        /// </summary>
        private void LoadInstalledOptions()
        {
            // The indexer needs the main package to have been detected.
            Package main = PackageModel[Constants.Packages.Main];
            // Only Local counts as chosen; Source, Advertised, Absent and Unknown all give false.
            IsExplorer = main.GetFeatureState(Constants.Features.Explorer) == FeatureState.Local;
            IsMsOffice = main.GetFeatureState(Constants.Features.MSOffice) == FeatureState.Local;
            IsHotFolder = main.GetFeatureState(Constants.Features.HotFolder) == FeatureState.Local;
            IsScreenshotReader = main.GetFeatureState(Constants.Features.SSR) == FeatureState.Local;
            IsCompareDocuments = main.GetFeatureState(Constants.Features.Comparator) == FeatureState.Local;

            using (RegistryKey key = RegistryWrap.OpenRegistryKey(RegistryWrap.KeyLocation.LocalMachine, Constants.Registry.KeyFineReader))
            {
                // A missing key gives null through key?, and so does a missing value; in both
                // cases Location keeps its earlier value.
                object installDir = key?.GetValue(Constants.Registry.KeyInstallDir);
                if (installDir != null)
                {
                    Location = installDir.ToString();
                }
            }
        }

        #endregion

        #region Options to packages

        /// <summary>
        /// Every package is requested local except on Uninstall, and only configurable packages get
        /// feature requests. Those start with every feature requested, then the five optional
        /// features are set from their flags, so any feature not listed here stays requested. For
        /// example, with IsHotFolder false and the other four true, only HotFolder is turned off.
        /// </summary>
        private void RequestPackagesFromOptions()
        {
            foreach (string packageId in PackageModel.GetIdList())
            {
                Package package = PackageModel[packageId];
                package.SetLocal(InstallAction != LaunchAction.Uninstall);
                if (!Constants.IsConfigurablePackage(packageId))
                {
                    continue;
                }

                package.RequestAllFeatures(true);
                package.RequestLocal(Constants.Features.Explorer, IsExplorer);
                package.RequestLocal(Constants.Features.MSOffice, IsMsOffice);
                package.RequestLocal(Constants.Features.HotFolder, IsHotFolder);
                package.RequestLocal(Constants.Features.SSR, IsScreenshotReader);
                package.RequestLocal(Constants.Features.Comparator, IsCompareDocuments);
            }
        }

        #endregion

        #region Disk space

        internal bool IsOutOfDiskSpace()
        {
            // The requests are rebuilt from the options first, so the cost follows the current
            // choices; a Repair is costed as a reinstall.
            RequestPackagesFromOptions();
            return IsOutOfDiskSpace(InstallAction == LaunchAction.Repair);
        }

        /// <summary>
        /// Checks the space for every package with all its features, the most a custom choice can
        /// need.
        /// </summary>
        internal bool IsOutOfDiskSpaceMax()
        {
            // These maximal requests stay in place until the next RequestPackagesFromOptions,
            // which IsOutOfDiskSpace and OnPlanBegin both call first.
            foreach (string packageId in PackageModel.GetIdList())
            {
                PackageModel[packageId].SetLocal(true);
                PackageModel[packageId].RequestAllFeatures(true);
            }
            return IsOutOfDiskSpace(false);
        }

        private bool IsOutOfDiskSpace(bool isReinstall)
        {
            // A new InstallCost is built from the requests as they are now and checked against the
            // chosen Location.
            installCost = new InstallCost(PackageModel);
            return installCost.IsOutOfDiskSpace(Location, isReinstall);
        }

        /// <summary>
        /// This reads the InstallCost of the latest check, so IsOutOfDiskSpace or
        /// IsOutOfDiskSpaceMax must have run first.
        /// </summary>
        internal string OutOfDiskSpaceInfo => installCost.GetOutOfDiskSpaceInfo();

        #endregion

        #region Plan

        internal void OnPlanBegin()
        {
            // Requests are rebuilt at every plan, so OnPlanPackageBegin and OnPlanMsiFeature see
            // the latest options.
            RequestPackagesFromOptions();
            // For an upgrade, modify, repair or uninstall, no engine variables are set here, and
            // the engine keeps whatever values it already holds.
            if (!IsFirstInstall)
            {
                return;
            }

            // The bundle passes these variables to the main package's properties.
            SetEngineVariable(Constants.CmdParam.InstallDir, Location);
            SetEngineVariable(Constants.CmdParam.SN, SN);
            // Booleans reach the engine as "1" or "0" through the bool overload.
            SetEngineVariable(Constants.CmdParam.ShctDesktop, IsDesktop);
            SetEngineVariable(Constants.CmdParam.Explorer, IsExplorer);
            SetEngineVariable(Constants.CmdParam.MsOffice, IsMsOffice);
            SetEngineVariable(Constants.CmdParam.HotFolder, IsHotFolder);
            SetEngineVariable(Constants.CmdParam.SSR, IsScreenshotReader);
            SetEngineVariable(Constants.CmdParam.SSRopt, IsScreenshotReaderOpt);
            SetEngineVariable(Constants.CmdParam.Comparator, IsCompareDocuments);
            SetEngineVariable(Constants.CmdParam.Updates, IsUpdates);
            SetEngineVariable(Constants.CmdParam.UpdatesNoPrompt, IsUpdatesNoPrompt);
            SetEngineVariable(Constants.CmdParam.MarketingTipsAllowed, IsMarketingTipsAllowed);
            SetEngineVariable(Constants.CmdParam.StatisticsAllowed, IsStatisticsAllowed);
            SetEngineVariable(Constants.CmdParam.DontAskAboutDefault, IsDontAskAboutDefault);
            SetEngineVariable(Constants.CmdParam.EulaAccepted, IsEulaAccepted);
        }

        private void SetEngineVariable(string name, bool value)
        {
            SetEngineVariable(name, value ? "1" : "0");
        }

        private void SetEngineVariable(string name, string value)
        {
            Engine engine = App.Current.Engine;
            // The old value is read only for the log line; the new one is then written whether or
            // not it differs.
            engine.TryGetStringVariable(name, out string current);
            this.Log(LogLevel.Verbose, string.Format(Constants.ChangePropertyLog, name, current, value));
            engine.StringVariables[name] = value;
        }

        internal void OnPlanPackageBegin(PlanPackageBeginEventArgs e)
        {
            // This feeds the engine's planned state back into the model: Present or Repair means
            // local, and any other state, such as Absent or None, means not local. Packages the
            // model never detected are skipped.
            if (PackageModel.GetIdList().Contains(e.PackageId))
            {
                PackageModel[e.PackageId].SetLocal(e.State == RequestState.Present || e.State == RequestState.Repair);
            }
        }

        internal void OnPlanMsiFeature(PlanMsiFeatureEventArgs e)
        {
            // The feature state is overridden only for a requested package during Install or
            // Modify; on Repair or Uninstall the engine's planned state stands. A feature whose
            // request is off, such as SSR with IsScreenshotReader false, is planned Absent.
            if (PackageModel.IsRequested(e.PackageId) && (Installing || Modifying))
            {
                e.State = PackageModel.IsRequested(e.PackageId, e.FeatureId) ? FeatureState.Local : FeatureState.Absent;
            }
        }

        internal void OnPlanPackageComplete(PlanPackageCompleteEventArgs e)
        {
            // A negative status is a failing HRESULT. Planning errors go straight to SetError,
            // unlike apply step errors, which wait for OnApplyComplete.
            if (e.Status < 0)
            {
                SetError(string.Format(Resource.Apply_Error_Package, PackageDisplayName(e.PackageId)));
            }
        }

        internal void OnPlanComplete(PlanCompleteEventArgs e)
        {
            if (e.Status < 0)
            {
                SetError(Resource.Apply_Error);
            }
        }

        #endregion

        #region Apply

        private static string PackageDisplayName(string packageId)
        {
            return App.Current.BootstrapperApplicationData.GetPackageDisplayName(packageId);
        }

        /// <summary>
        /// A failed step keeps its message until ApplyComplete reports the result.
        /// </summary>
        private void KeepApplyError(int status, string format, string packageId)
        {
            // A later failure overwrites an earlier one and a success never clears it, so the kept
            // message is that of the last failed step.
            if (status < 0)
            {
                lastApplyError = string.Format(format, PackageDisplayName(packageId));
            }
        }

        /// <summary>
        /// Once the user has cancelled, every answer to the engine is Cancel, so it rolls back.
        /// </summary>
        private void CancelIfRequested(ResultEventArgs e)
        {
            // This overwrites any Result already chosen, which is why OnResolveSource calls it
            // last: a cancel wins over Download.
            if (IsCancelled)
            {
                e.Result = Result.Cancel;
            }
        }

        internal void OnApplyBegin(ApplyBeginEventArgs e)
        {
            // This is set before the cancel check, so a CanCloseFrame during apply keeps the
            // window open.
            isApplying = true;
            CancelIfRequested(e);
        }

        internal void OnApplyComplete(ApplyCompleteEventArgs e)
        {
            // This is cleared first, so after completion CanCloseFrame may close the window.
            isApplying = false;
            // NeedRestart may already have been set by OnExecutePackageComplete; nothing here
            // resets it.
            if (e.Restart == ApplyRestart.RestartRequired)
            {
                NeedRestart = true;
            }
            if (e.Status < 0)
            {
                // When no step error was kept, the general message is used; a successful apply
                // leaves any earlier detect or plan error as it was.
                SetError(lastApplyError ?? Resource.Apply_Error);
            }
        }

        internal void OnCacheAcquireBegin(CacheAcquireBeginEventArgs e)
        {
            CancelIfRequested(e);
        }

        internal void OnCacheAcquireProgress(CacheAcquireProgressEventArgs e)
        {
            CancelIfRequested(e);
        }

        internal void OnCacheAcquireComplete(CacheAcquireCompleteEventArgs e)
        {
            CancelIfRequested(e);
            KeepApplyError(e.Status, Resource.Apply_Acquire_Error, e.PackageOrContainerId);
        }

        internal void OnCacheVerifyBegin(CacheVerifyBeginEventArgs e)
        {
            CancelIfRequested(e);
        }

        internal void OnCacheVerifyComplete(CacheVerifyCompleteEventArgs e)
        {
            CancelIfRequested(e);
            KeepApplyError(e.Status, Resource.Apply_Acquire_Error, e.PackageId);
        }

        internal void OnExecutePackageBegin(ExecutePackageBeginEventArgs e)
        {
            CancelIfRequested(e);
        }

        internal void OnExecutePackageComplete(ExecutePackageCompleteEventArgs e)
        {
            CancelIfRequested(e);
            if (e.Restart == ApplyRestart.RestartRequired)
            {
                NeedRestart = true;
            }
            KeepApplyError(e.Status, Resource.Apply_Error_Package, e.PackageId);
        }

        internal void OnApplyProgress(ProgressEventArgs e)
        {
            CancelIfRequested(e);
        }

        internal void OnExecuteProgress(ExecuteProgressEventArgs e)
        {
            CancelIfRequested(e);
        }

        internal void OnResolveSource(ResolveSourceEventArgs e)
        {
            // A non-empty download source means the payload can be fetched. Otherwise the local
            // path is named in the kept error and the engine is told to cancel.
            if (!string.IsNullOrEmpty(e.DownloadSource))
            {
                e.Result = Result.Download;
            }
            else
            {
                lastApplyError = string.Format(Resource.Resolve_Source_Error, e.LocalSource);
                e.Result = Result.Cancel;
            }
            CancelIfRequested(e);
        }

        internal void OnApplyError(ErrorEventArgs e)
        {
            // The message is kept even when no dialog is shown, so it reaches ErrorMessage if
            // apply fails.
            lastApplyError = e.ErrorMessage;
            CancelIfRequested(e);
            // After a cancel, or outside full UI, no dialog is shown and e.Result stays as the
            // cancel check left it.
            if (IsCancelled || !IsFullUIMode)
            {
                return;
            }

            // The low bits of the hint are the message box style, which MessageBoxButtons mirrors.
            var buttons = (System.Windows.Forms.MessageBoxButtons)(e.UIHint & 0xF);
            string message = e.ErrorMessage;
            // For example, a hint of 0x15 masks to 5, which is RetryCancel, and gets the retry and
            // cancel hint appended; other button sets get no extra text.
            if (buttons == System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore)
            {
                message += "\n\n" + Resource.Common_ErrorHint_AbortRetryIgnore;
            }
            else if (buttons == System.Windows.Forms.MessageBoxButtons.RetryCancel)
            {
                message += "\n\n" + Resource.Common_ErrorHint_RetryCancel;
            }
            // DialogResult and Result share their values (OK = Ok = 1 ... No = 7).
            e.Result = (Result)App.Current.ShowMessage(message, null, buttons, System.Windows.Forms.MessageBoxIcon.Error);
        }

        #endregion

        #region Navigation

        internal void PageExit(object page, UiStateProcessor.PageExit exit)
        {
            // Only Next validates the page; any other exit goes straight to the state processor.
            // In full UI a UserMessageException shows its message and returns, so the user stays
            // on the page. In other modes it is recorded with SetError and navigation continues,
            // so an unattended run moves on with HasErrors set.
            if (exit == UiStateProcessor.PageExit.Next)
            {
                try
                {
                    ((IPage)page).ValidateModel();
                }
                catch (UserMessageException exception)
                {
                    if (IsFullUIMode)
                    {
                        App.Current.ShowUserMessage(exception.Message);
                        return;
                    }
                    SetError(exception.Message);
                }
            }

            // Made once, on first use.
            if (uiStateProcessor == null)
            {
                uiStateProcessor = new UiStateProcessor(this);
            }
            // UiStateProcessor.Process picks the next page from the current page and the exit, and
            // the frame shows it.
            App.Current.Frame.SwitchPage(uiStateProcessor.Process(page, exit));
        }

        internal void DisableCancelConfirm()
        {
            isCancelConfirmEnabled = false;
        }

        /// <summary>
        /// Asks the user once in full UI; outside it nobody can be asked, so a cancel while
        /// applying is accepted at once. While applying the window stays open: the engine rolls
        /// back and ApplyComplete leads on.
        /// </summary>
        internal bool CanCloseFrame()
        {
            // In full UI on the first close, a confirmed dialog sets IsCancelled and the window
            // closes unless apply is running, while a refused dialog returns false and changes
            // nothing. A later close skips the dialog. Outside full UI, before apply the result is
            // true with no cancel, and during apply IsCancelled is set and the result is false. In
            // full UI with confirmation disabled, nothing is set and the result is just
            // !isApplying.
            if (IsFullUIMode && isCancelConfirmEnabled && !IsCancelled)
            {
                if (!App.Current.ShowCancelDialog())
                {
                    return false;
                }
                IsCancelled = true;
            }
            else if (!IsFullUIMode && isApplying)
            {
                IsCancelled = true;
            }
            return !isApplying;
        }

        #endregion
    }
}
