/*
 * Shows the license text in a rich text box and enables Next only while the acceptance checkbox is
 * ticked. The checkbox state is written to the shared Model as IsEulaAccepted when the user leaves
 * with Back or Next. Without the full UI, the page passes straight through with Next.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary> Interaction logic for EulaPage.xaml </summary>
    public partial class EulaPage : IPage
    {
        /// <summary>
        /// Read from App.Current once, when the page is constructed.
        /// </summary>
        private readonly Model Model = App.Current.Model;

        public EulaPage()
        {
            Loaded += EulaPage_Loaded;
            Unloaded += (sender, e) =>
            {
                this.Log(LogLevel.Verbose, "Unloaded");
            };
            InitializeComponent();
        }

        /// <summary>
        /// In non-full UI mode the page exits with Next without calling SaveModel, so
        /// IsEulaAccepted keeps whatever value the model already held.
        /// </summary>
        private void EulaPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "Loaded");

            // Initialize
            CheckAcceptPrivacyPolicy.Checked += OnAgreementCheckChanged;
            CheckAcceptPrivacyPolicy.Unchecked += OnAgreementCheckChanged;
            // Each load resets the checkbox to unchecked and disables Next, so acceptance must be
            // given again every time the page is shown.
            CheckAcceptPrivacyPolicy.IsChecked = false;
            NextButton.IsEnabled = false;

            // Load EULA
            try
            {
                // load internal EULA resource
                using (var stream = new MemoryStream(System.Text.Encoding.Default.GetBytes(Resource.EULA)))
                {
                    // SelectAll followed by Selection.Load replaces the whole content of the box
                    // with the RTF, whose bytes come from the resource string through
                    // Encoding.Default.
                    EulaRichTextBox.SelectAll();
                    EulaRichTextBox.Selection.Load(stream, DataFormats.Rtf);
                }
            }
            catch (Exception ex)
            {
                this.Log(LogLevel.Error, $"EULA load failed: {ex}");
                // On failure, the error text is appended after whatever the box already holds, and
                // the page stays usable.
                EulaRichTextBox.AppendText($" load failed: {ex}");
            }

            // In not interactive mode skip this page
            if (!Model.IsFullUIMode)
                Model.PageExit(this, UiStateProcessor.PageExit.Next);
        }

        private void OnAgreementCheckChanged(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; an indeterminate (null) state counts as not accepted.
            NextButton.IsEnabled = CheckAcceptPrivacyPolicy.IsChecked.GetValueOrDefault();
        }

        private void SaveModel()
        {
            Model.IsEulaAccepted = CheckAcceptPrivacyPolicy.IsChecked.GetValueOrDefault();
            this.Log(LogLevel.Verbose, $"Model saved.");
        }

        #region Events Handler

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, $"BackButton_Click");
            // Back saves as well as Next, so the model gets the checkbox state on either exit;
            // Cancel does not save.
            SaveModel();
            Model.PageExit(this, UiStateProcessor.PageExit.Back);
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, $"NextButton_Click");
            SaveModel();
            Model.PageExit(this, UiStateProcessor.PageExit.Next);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "CancelButton_Click");
            Model.PageExit(this, UiStateProcessor.PageExit.Cancel);
        }

        private void PrivacyPolicy_Click(object sender, RoutedEventArgs e)
        {
            TORLATIXLinks.OpenLink(LinkTarget.PrivacyPolicy);
        }

        #endregion Events Handler

        #region IPage interface member
        public void ValidateModel()
        {
        }
        #endregion IPage interface member
    }
}
