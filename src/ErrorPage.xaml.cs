/*
 * Shows the final error or cancellation page of the installer wizard. When it loads, it fills its
 * texts from the shared Model, using uninstall wording when the launch action is Uninstall and a
 * cancel message when the run was cancelled. It then reports a Next exit to the Model straight
 * away. The copy command puts the shown texts on the clipboard.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Text;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// Interaction logic for ErrorPage.xaml
    /// </summary>
    public partial class ErrorPage : UserControl, IPage
    {
        public ErrorPage()
        {
            Loaded += ErrorPage_Loaded;
            Unloaded += (sender, e) => this.Log(LogLevel.Verbose, "Unloaded");
            InitializeComponent();
            // Focus is set after InitializeComponent, once the button exists.
            FinishButton.Focus();
        }
        private void ErrorPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, nameof(ErrorPage_Loaded) + ". Restart required:" + Model.NeedRestart.ToString());
            Model.DisableCancelConfirm();

            // Set page based on install action
            bool uninstall = Model.InstallAction == LaunchAction.Uninstall;
            if (uninstall)
            {
                TitleTextBlock.Text = Resource.Error_Page_Title_0_Uninstall;
                SubtitleTextBlock.Text = Resource.Error_Page_Title_1_Uninstall;
                DescriptionTextBlock.Text = Resource.Error_Page_Description_Uninstall;
            }

            // Set error message
            if (Model.IsCancelled)
            {
                // Cancellation takes precedence over Model.ErrorMessage.
                StatusTextBlock.Text = uninstall ? Resource.Apply_Cancel_Uninstall : Resource.Apply_Cancel;
            }
            else
            {
                StatusTextBlock.Text = Model.ErrorMessage;
            }

            // Reported as soon as the page loads, without waiting for a button.
            Model.PageExit(this, UiStateProcessor.PageExit.Next);
        }
        private Model Model
        {
            get { return App.Current.Model; }
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "CancelButton_Click");

            Model.PageExit(this, UiStateProcessor.PageExit.Cancel);
        }
        #region IPage Members
        public void ValidateModel()
        {
        }
        #endregion
        private void OnCopy(object sender, ExecutedRoutedEventArgs e)
        {
            Clipboard.Clear();
            Clipboard.SetText(GetErrorText());
        }
        /// <summary>
        /// Reads the text blocks, so it copies whatever the Loaded handler set: subtitle,
        /// description and status, separated by blank lines.
        /// </summary>
        private string GetErrorText()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(SubtitleTextBlock.Text);
            sb.AppendLine();
            sb.AppendLine(DescriptionTextBlock.Text);
            sb.AppendLine();
            sb.AppendLine(StatusTextBlock.Text);
            return sb.ToString();
        }

    }
}
