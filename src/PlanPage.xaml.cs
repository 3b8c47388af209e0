/*
 * Drives the planning phase of the bundle and shows its progress. On load, the page subscribes
 * handlers to the application's plan events and then asks the engine to plan the model's install
 * action. Each handler forwards its event to the model, logs it and writes a status line. When
 * planning completes the page exits forward on its own, so the Next button is a second route to
 * the same exit.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.Windows;
using System.Windows.Controls;

namespace FineReader.Setup.UI
{
	public partial class PlanPage : UserControl, IPage
	{
		public PlanPage()
		{
			Loaded += PlanPage_Loaded;
			Unloaded += (sender, e) => this.Log(LogLevel.Verbose, "Unloaded");
			InitializeComponent();
		}

		private App App
		{
			get { return App.Current; }
		}

		private Engine Engine
		{
			get { return App.Engine; }
		}

		private Model Model
		{
			get { return App.Model; }
		}

		void PlanPage_Loaded(object sender, RoutedEventArgs e)
		{
			this.Log(LogLevel.Verbose, "Loaded");
			// Handlers are attached before Engine.Plan on the last line, so events raised as soon
			// as planning starts reach this page. Only PlanBegin passes this.LogHandler to the
			// wrapper; the others pass null.
			App.PlanBegin += FuncWrap.WixHandlerWrap<PlanBeginEventArgs>(App_PlanBegin, this.LogHandler);
			App.PlanPackageBegin += FuncWrap.WixHandlerWrap<PlanPackageBeginEventArgs>(App_PlanPackageBegin, null);
			App.PlanMsiFeature += FuncWrap.WixHandlerWrap<PlanMsiFeatureEventArgs>(App_PlanMsiFeature, null);
			App.PlanPackageComplete += FuncWrap.WixHandlerWrap<PlanPackageCompleteEventArgs>(App_PlanPackageComplete, null);
			App.PlanComplete += FuncWrap.WixHandlerWrap<PlanCompleteEventArgs>(App_PlanComplete, null);
			App.PlanRelatedBundle += FuncWrap.WixHandlerWrap<PlanRelatedBundleEventArgs>(App_PlanRelatedBundle, null);
			Engine.Plan(Model.InstallAction);
		}

		private void App_PlanBegin(object sender, PlanBeginEventArgs e)
		{
			Model.OnPlanBegin();
			// Engine events are handled here, so text updates go through the dispatcher to the
			// thread that owns StatusTextBlock. Invoke waits for the update before the handler
			// returns.
			Dispatcher.Invoke(new Action(() =>
			{
				StatusTextBlock.Text =  Resource.Apply_Begin;
			}));
		}

		private void App_PlanPackageBegin(object sender, PlanPackageBeginEventArgs e)
		{
			this.LogHandler("App_PlanPackageBegin", String.Format("{0} {1}", e.PackageId, e.State));
			Model.OnPlanPackageBegin(e);

			Dispatcher.Invoke(new Action(() =>
				{
					StatusTextBlock.Text = String.Format(Resource.Detect_Package_Begin,
						App.BootstrapperApplicationData.GetPackageDisplayName(e.PackageId))+ " " + 
						String.Format(Resource.Detect_Package_Complete, e.State) +"\r\n";
				}));
		}

		private void App_PlanMsiFeature(object sender, PlanMsiFeatureEventArgs e)
		{
			Model.OnPlanMsiFeature(e);

			this.LogHandler("App_PlanMsiFeature", String.Format("{0} {1}", e.FeatureId, e.State));

			Dispatcher.Invoke(new Action(() =>
			{
				StatusTextBlock.Text = String.Format(Resource.Detect_Package_Feature, e.FeatureId, e.State)+"\r\n";
			}));
		}

		private void App_PlanPackageComplete(object sender, PlanPackageCompleteEventArgs e)
		{
			this.LogHandler("App_PlanPackageComplete", String.Format("{0}", e.Execute));
			Model.OnPlanPackageComplete(e);

			// This is checked after OnPlanPackageComplete, so errors recorded for this package
			// replace the normal completion text.
			if (Model.HasErrors)
			{
				Dispatcher.Invoke(new Action(() =>
				{
					StatusTextBlock.Text = Model.ErrorMessage+"\r\n";
				}));
			}
			else
			{
				Dispatcher.Invoke(new Action(() =>
				{
					StatusTextBlock.Text = String.Format(Resource.Detect_Complete, e.Execute)+"\r\n";
				}));
			}
		}

		private void App_PlanComplete(object sender, PlanCompleteEventArgs e)
		{
			this.LogHandler("App_PlanComplete", String.Format("{0}", e.Status));
			Model.OnPlanComplete(e);

			Dispatcher.Invoke(new Action(() =>
			{
				StatusTextBlock.Text = String.Format(Resource.Detect_Complete,Model.InstallAction)+"\r\n";
			}));

			// Moves the wizard on as soon as planning finishes, without waiting for the Next
			// button.
			Model.PageExit(this, UiStateProcessor.PageExit.Next);
		}

		private void App_PlanRelatedBundle(object sender, PlanRelatedBundleEventArgs e)
		{
			// Only logged; related bundles change neither the model nor the status text.
			this.LogHandler("App_PlanRelatedBundle", String.Format("{0} {1}", e.BundleId, e.State));
		}

		#region Form Events
		private void NextButton_Click(object sender, RoutedEventArgs e)
		{
			Model.PageExit(this, UiStateProcessor.PageExit.Next);
		}
		#endregion

		private void CancelButton_Click(object sender, RoutedEventArgs e)
		{
			this.Log(LogLevel.Verbose, "CancelButton_Click");
			Model.PageExit(this, UiStateProcessor.PageExit.Cancel);
		}

		public void ValidateModel()
		{
		}
	}
}
