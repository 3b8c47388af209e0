/*
 * Shows the final page after the setup run and, on closing, can start the installed application.
 * The constructor sets the launch panel and checkbox once from the model's ShowLaunchFR. The
 * Loaded handler turns off the cancel confirmation and switches the title and panels when
 * uninstalling. Closing goes through Cancel, which UiStateProcessor maps from SuccessPage to a
 * null target.
 */
namespace FineReader.Setup.UI
{
    using System;
    using System.IO;
    using System.Windows;
    using FineReader.Setup.UI.Utility;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using UserControl = System.Windows.Controls.UserControl;
    using Process = System.Diagnostics.Process;
    using Visibility = System.Windows.Visibility;

    public partial class SuccessPage : UserControl, IPage
    {
        public SuccessPage()
        {
            Loaded += Page_Loaded;
            Unloaded += (sender, e) =>
            {
                this.Log(LogLevel.Verbose, "Unloaded.");
            };
            this.InitializeComponent();

            // Must follow InitializeComponent, since it sets controls that call creates.
            LoadModel();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, String.Format("{0}. Restart required:{1}", "Loaded", Model.NeedRestart));
            Model.DisableCancelConfirm();

            bool uninstalling = Model.InstallAction == LaunchAction.Uninstall;
            if (uninstalling)
            {
                TitleTextBlock.Text = Resource.IDS_UITEXT_FeatureWillBeUninstalled;
            }
            // Hidden keeps the guide's layout space while invisible, whereas the remove panel
            // fully collapses when not uninstalling.
            UsersGuideTextBlock.Visibility = uninstalling ? Visibility.Hidden : Visibility.Visible;
            RemovePanel.Visibility = uninstalling ? Visibility.Visible : Visibility.Collapsed;

            if (uninstalling)
            {
                TORLATIXLinks.OpenLink(LinkTarget.Uninstall);
            }
        }

        private Model Model { get { return App.Current.Model; } }

        private void LoadModel()
        {
            FirstInstallPanel.Visibility = Model.ShowLaunchFR ? Visibility.Visible : Visibility.Collapsed;

            LaunchCheckBox.IsChecked = Model.ShowLaunchFR;
        }

        private void Help_Click(object sender, EventArgs e)
        {
            this.Log(LogLevel.Verbose, "Help_Click");
            TORLATIXLinks.OpenOnlineHelpLink(LinkOnlineHelpTopic.ContentOverview);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "CancelButton_Click");
            // IsChecked is a nullable bool, so an indeterminate (null) state counts as unchecked
            // here and nothing is launched.
            if (LaunchCheckBox.IsChecked == true)
            {
                string exePath = Path.Combine(Model.Location, "FineReader.exe");
                if (File.Exists(exePath))
                {
                    // see http://stackoverflow.com/questions/29532931/how-to-start-an-application-from-a-elevated-app-when-still-logged-on-as-standar
                    if (!CommandRunnerFromDesktopUser.ExecuteCommand(exePath, "", ""))
                    {
                        Process.Start(exePath);
                    }
                }
            }
            this.Model.PageExit(this, UiStateProcessor.PageExit.Cancel);
        }

        public void ValidateModel()
        {
        }
    }
}
