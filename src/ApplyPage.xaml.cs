/*
 * Shows install or uninstall progress while the engine applies the plan. When loaded, the page
 * starts its slideshow if visible, attaches wrapped handlers to the engine's apply events and
 * calls Engine.Apply with the host window's handle; in debug slides mode it does neither of the
 * last two and only shows slides. Each handler passes its event to the Model first, then updates
 * the stage text or progress bar through the page's Dispatcher. CurrentStage and currentPackageId
 * decide when the stage text changes, and ApplyComplete fills the bar and asks the Model to move
 * to the next page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FineReader.Setup.UI;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
	/// <summary>
	/// Interaction logic for ApplyPage.xaml
	/// </summary>
	public partial class ApplyPage : UserControl, IPage
	{
		/// <summary>
		/// Seconds each slide stays before the switcher moves on.
		/// </summary>
		static int slidesIntervalSec = 5;

		/// <summary>
		/// Records which kind of engine work the stage text currently describes, so repeated events
		/// for the same package don't rewrite it.
		/// </summary>
		enum InstallStage
		{
			Starting = 0,
			Acquiring,
			Verifying,
			Packages,
		}

		InstallStage CurrentStage;
		/// <summary>
		/// Package or container the stage text refers to; together with CurrentStage it filters
		/// repeated begin events.
		/// </summary>
		string currentPackageId = String.Empty;
		SlidesSwitcher slidesSwitcher = new SlidesSwitcher(Slide.InstallSlides);

		/// <summary>
		/// Divisor for the combined progress; it starts at 1 and is updated by the ApplyPhaseCount
		/// event.
		/// </summary>
		int phaseCount = 1;
		/// <summary>
		/// Latest overall percentages from the cache and execute progress events, summed by
		/// calcCurrentProgressValue.
		/// </summary>
		int cachePercentage;
		int executePercentage;

		public ApplyPage()
		{
			this.Loaded += Page_Loaded;
			this.Unloaded += Page_Unloaded;
			this.InitializeComponent();

			// Uninstall gets its own title and description and hides the slides; the Model getter
			// goes through App.Current, so the page must be built while Run is active.
			if (Model.InstallAction == LaunchAction.Uninstall)
			{
				// Uninstall
				TitleTextBlock.Text = Resource.IDS__IsProgressDlg_15;
				DescriptionTextBlock.Text = Resource.IDS__IsProgressDlg_16;
				SlidesPanel.Visibility = Visibility.Hidden;
			}
			else if (Model.IsUpgradeRequired)
			{
				// During an upgrade the cancel button is hidden for install and modify, but stays
				// visible for other actions.
				if (Model.InstallAction == LaunchAction.Install ||
					Model.InstallAction == LaunchAction.Modify)
				{
					CancelButton.Visibility = Visibility.Hidden;
				}
			}
			
			// Debug slides mode overrides the uninstall hiding above and adds the label and Back
			// button used to step through slides.
			if (Model.IsDebugSlidesMode)
			{
				SlidesPanel.Visibility = Visibility.Visible;
				DebugSlidesLabel.Visibility = Visibility.Visible;
				BackButton.Visibility = Visibility.Visible;
			}

		}

		App App
		{
			get
			{
				return App.Current;
			}
		}

		Engine Engine
		{
			get
			{
				return this.App.Engine;
			}
		}

		Model Model
		{
			get
			{
				return this.App.Model;
			}
		}

		void Page_Loaded(object sender, RoutedEventArgs e)
		{
			this.Log(LogLevel.Verbose, "Loaded");
			// Start slides
			//
			if (SlidesPanel.Visibility == Visibility.Visible)
			{
				// The switcher gets the page's controls and interval before the first slide is
				// shown and the timer started.
				slidesSwitcher.ImageControl = SlideImage;
				slidesSwitcher.CaptionControl = SlideCaption;
				slidesSwitcher.TextControl = SlideText;
				slidesSwitcher.TimerIntervalSec = slidesIntervalSec;
				slidesSwitcher.FirstSlide();
				slidesSwitcher.Start();
				updateDebugSlidesLabelText();
			}

			// Handlers are attached before Apply is called, so the first events already find them.
			if (!Model.IsDebugSlidesMode)
			{
				this.App.ApplyBegin += FuncWrap.WixHandlerWrap<ApplyBeginEventArgs>(this.App_ApplyBegin);
				this.App.ResolveSource += FuncWrap.WixHandlerWrap<ResolveSourceEventArgs>(this.App_ResolveSource);
				this.App.CacheAcquireBegin += FuncWrap.WixHandlerWrap<CacheAcquireBeginEventArgs>(this.App_CacheAcquireBegin);
				this.App.CacheAcquireProgress += FuncWrap.WixHandlerWrap<CacheAcquireProgressEventArgs>(this.App_CacheAcquireProgress);
				this.App.CacheAcquireComplete += FuncWrap.WixHandlerWrap<CacheAcquireCompleteEventArgs>(this.App_CacheAcquireComplete);
				this.App.CacheVerifyBegin += FuncWrap.WixHandlerWrap<CacheVerifyBeginEventArgs>(this.App_CacheVerifyBegin);
				this.App.CacheVerifyComplete += FuncWrap.WixHandlerWrap<CacheVerifyCompleteEventArgs>(this.App_CacheVerifyComplete);
				this.App.ExecutePackageBegin += FuncWrap.WixHandlerWrap<ExecutePackageBeginEventArgs>(this.App_ExecutePackageBegin);
				this.App.ExecutePackageComplete += FuncWrap.WixHandlerWrap<ExecutePackageCompleteEventArgs>(this.App_ExecutePackageComplete);
				this.App.Progress += FuncWrap.WixHandlerWrap<ProgressEventArgs>(this.App_Progress);
				this.App.ExecuteProgress += FuncWrap.WixHandlerWrap<ExecuteProgressEventArgs>(this.App_ExecuteProgress);
				this.App.ApplyPhaseCount += FuncWrap.WixHandlerWrap<ApplyPhaseCountArgs>(this.App_ApplyPhaseCount);
				this.App.ApplyComplete += FuncWrap.WixHandlerWrap<ApplyCompleteEventArgs>(this.App_ApplyComplete);
				this.App.Error += FuncWrap.WixHandlerWrap<ErrorEventArgs>(this.App_Error);

				// The page must be the direct content of a Window, since Parent is cast to Window
				// to get the parent handle passed to the engine.
				this.Engine.Apply(new System.Windows.Interop.WindowInteropHelper((Window)this.Parent).Handle);
			}
		}

		void Page_Unloaded(object sender, RoutedEventArgs e)
		{
			this.Log(LogLevel.Verbose, "Page_Unloaded");
			// Stops the slide timer when the page leaves the frame.
			slidesSwitcher.Stop();
		}

		void App_ApplyBegin(object sender, ApplyBeginEventArgs e)
		{
			this.Model.OnApplyBegin(e);
			// Stage text is set through the page's dispatcher, while the model call above runs on
			// the thread that raised the event.
			this.Dispatcher.Invoke(() => {
				StageTextBlock.Text = Resource.Apply_Begin;
			});
		}

		void App_ResolveSource(object sender, ResolveSourceEventArgs e)
		{
			this.Model.OnResolveSource(e);
		}

		void App_CacheAcquireBegin(object sender, CacheAcquireBeginEventArgs e)
		{
			this.Model.OnCacheAcquireBegin(e);
			this.Dispatcher.Invoke(() => {
				StageTextBlock.Text = string.Format(Resource.Apply_Acquire, App.BootstrapperApplicationData.GetPackageDisplayName(e.PackageOrContainerId));
				// The acquire text is rewritten on every begin, but stage and package change only
				// for a new package or on entering acquiring; the Acquiring stage then holds off
				// the verify text.
				if (CurrentStage != InstallStage.Acquiring || currentPackageId != e.PackageOrContainerId)
				{
					currentPackageId = e.PackageOrContainerId;
					CurrentStage = InstallStage.Acquiring;
				}
			});
		}

		void App_CacheAcquireProgress(object sender, CacheAcquireProgressEventArgs e)
		{
			this.Model.OnCacheAcquireProgress(e);
			// The field is written on the event's thread; updateProgressValue marshals only the
			// bar update.
			cachePercentage = e.OverallPercentage;
			updateProgressValue();
		}

		void App_CacheAcquireComplete(object sender, CacheAcquireCompleteEventArgs e)
		{
			this.Model.OnCacheAcquireComplete(e);
			this.Dispatcher.Invoke(() => {
				// Acquiring has ended, so the verify that follows shows its own text.
				if (CurrentStage == InstallStage.Acquiring)
				{
					CurrentStage = InstallStage.Starting;
				}
			});
		}

		void App_CacheVerifyBegin(object sender, CacheVerifyBeginEventArgs e)
		{
			this.Model.OnCacheVerifyBegin(e);
			this.Dispatcher.Invoke(() => {
				// While acquiring, verify events leave the text alone. For example, once acquire
				// of package A completes and the stage resets to Starting, a verify for B switches
				// to B's verify text, and a second verify for B changes nothing.
				if (CurrentStage != InstallStage.Acquiring)
				{
					if (CurrentStage != InstallStage.Verifying || currentPackageId != e.PackageId)
					{
						currentPackageId = e.PackageId;
						CurrentStage = InstallStage.Verifying;
						StageTextBlock.Text = string.Format(Resource.Apply_Verify, App.BootstrapperApplicationData.GetPackageDisplayName(e.PackageId));
					}
				}
			});
		}

		void App_CacheVerifyComplete(object sender, CacheVerifyCompleteEventArgs e)
		{
			this.Model.OnCacheVerifyComplete(e);
		}

		void App_ExecutePackageBegin(object sender, ExecutePackageBeginEventArgs e)
		{
			this.Model.OnExecutePackageBegin(e);
			this.Dispatcher.Invoke(() => {
				var packageName = App.BootstrapperApplicationData.GetPackageDisplayName(e.PackageId);

				// Executing a package always takes over the stage text, whatever stage came
				// before.
				CurrentStage = InstallStage.Packages;
				StageTextBlock.Text = string.Format((Model.InstallAction == LaunchAction.Uninstall)? Resource.Apply_Package_Uninstall: Resource.Apply_Package_Install, packageName);
			});
		}

		void App_Progress(object sender, ProgressEventArgs e)
		{
			this.Model.OnApplyProgress(e);
		}

		void App_ExecuteProgress(object sender, ExecuteProgressEventArgs e)
		{
			this.Model.OnExecuteProgress(e);
			executePercentage = e.OverallPercentage;
			updateProgressValue();
		}

		void App_ApplyPhaseCount(object sender, ApplyPhaseCountArgs e)
		{
			// Math.Max keeps the divisor at least 1, so a zero count cannot cause a division by
			// zero.
			phaseCount = Math.Max(1, e.PhaseCount);
		}

		void App_ExecutePackageComplete(object sender, ExecutePackageCompleteEventArgs e)
		{
			this.Model.OnExecutePackageComplete(e);
		}

		void App_ApplyComplete(object sender, ApplyCompleteEventArgs e)
		{
			this.Model.OnApplyComplete(e);
			this.Dispatcher.Invoke(() => {
				// The bar is set to 100 even if the summed percentages never reached it.
				StatusProgressBar.Value = 100;
				StageTextBlock.Text = Resource.Apply_Complete;
			});
			// Runs after the Invoke returns, so the final text is set before the Model leaves the
			// page.
			this.Model.PageExit(this, UiStateProcessor.PageExit.Next);
		}

		void App_Error(object sender, ErrorEventArgs e)
		{
			this.Model.OnApplyError(e);
		}

		void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			// CanCloseFrame decides on cancelling; the page then reads IsCancelled and HasErrors
			// from the Model.
			this.Model.CanCloseFrame();
			if (Model.IsCancelled)
			{
				// Once the Model marks the apply cancelled, the button is disabled so it cannot be
				// clicked again.
				var button = sender as Button;
				if (button != null)
				{
					button.IsEnabled = false;
				}
			}

			if (Model.HasErrors)
			{
				// Only with errors does the page exit with Cancel itself; otherwise it stays.
				Model.PageExit(this, UiStateProcessor.PageExit.Cancel);
			}
		}

		double calcCurrentProgressValue()
		{
			// Two phases with cache at 100 and execute at 40 give (100 + 40) / 2 = 70.
			return (cachePercentage + executePercentage) / (double)phaseCount;
		}

		void setProgressValue(double value)
		{
			// Clamped to 0..100 before it reaches the bar.
			if (value < 0)
			{
				value = 0;
			}
			else if (value > 100)
			{
				value = 100;
			}

			this.Dispatcher.Invoke(() => {
				// The bar only moves forward; a value below the current one is ignored.
				if (StatusProgressBar.Value < value)
				{
					StatusProgressBar.Value = value;
				}
			});
		}

		void updateProgressValue()
		{
			setProgressValue(calcCurrentProgressValue());
		}

		#region IPage Members

		/// <summary>
		/// Nothing on this page needs checking before a page change.
		/// </summary>
		public void ValidateModel()
		{
		}

		#endregion

		void BackButton_Click(object sender, RoutedEventArgs e)
		{
			// Back is visible only in debug slides mode, where it leaves the page through the
			// Model.
			this.Model.PageExit(this, UiStateProcessor.PageExit.Back);
		}

		private void updateDebugSlidesLabelText()
		{
			// The text shows whether the slide timer is running.
			DebugSlidesLabel.Text = "Debug slides mode. Timer is " + (slidesSwitcher.IsStarted ? "on" : "off");

		}

		private void SlidesPanel_LeftMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (Model.IsDebugSlidesMode)
			{
				// A click advances the slide only in debug slides mode.
				slidesSwitcher.NextSlide();
			}
		}
		private void DebugSlidesLabel_LeftMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (Model.IsDebugSlidesMode)
			{
				// Timer switch
				slidesSwitcher.IsStarted = !slidesSwitcher.IsStarted;
				// The label is refreshed after the toggle so it shows the new timer state.
				updateDebugSlidesLabelText();
			}
		}
	}
}
