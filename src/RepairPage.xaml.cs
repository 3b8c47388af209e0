/*
 * Shows the repair page, relabelled for an update when the model says an upgrade is required.
 * Outside full UI mode the page exits forward by itself. ValidateModel refuses to proceed when the
 * model reports too little disk space.
 */
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.Windows;
using System.Windows.Controls;

namespace FineReader.Setup.UI
{
    public partial class RepairPage : UserControl, IPage
    {
		public RepairPage()
		{
			Loaded += Page_Loaded;
			Unloaded += (sender, e) => this.Log(LogLevel.Verbose, "Unloaded");
			InitializeComponent();
			// This runs after InitializeComponent because it sets the texts of controls the markup
			// creates. It is evaluated once, at construction.
			if (Model.IsUpgradeRequired)
			{
				TitleTextBlock.Text = Resource.Repair_Page_Title_0_Update;

				Title_1.Text = Resource.Repair_Page_Title_1_Update;

				//Descriptions
				Hint.Text = Resource.Upgrade_Old_Version_Warning;

				NextButton.Content = Resource.IDS_OK;
			}


		}

		private App App
        {
            get { return App.Current; }
        }



		private Model Model
		{
			get { return App.Model; }
		}

		void Page_Loaded(object sender, RoutedEventArgs e)
        {
			this.Log(LogLevel.Verbose, "Loaded");
			// Without full UI the page does not wait for input and exits forward as soon as it
			// loads.
			if (!Model.IsFullUIMode)
			{
				Model.PageExit(this, UiStateProcessor.PageExit.Next);
			}
        }

        #region Form Events
		private void NextButton_Click(object sender, RoutedEventArgs e)
		{
			this.Log(LogLevel.Verbose, "NextButton_Click");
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
			if (Model.IsOutOfDiskSpace())
			{
				throw new UserMessageException(Model.OutOfDiskSpaceInfo);
			}
		}
	}
}
