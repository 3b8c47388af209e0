/*
 * Wizard page where the user picks which optional integrations and components to install. On load
 * it copies five feature flags from the shared Model into checkboxes. Back and Next copy them back
 * before reporting the exit, while Cancel leaves the Model as it was. Outside full UI mode the
 * page reports Next as soon as it loads, so the Model keeps its values.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// Interaction logic for FeaturePage.xaml
    /// </summary>
    public partial class FeaturePage : UserControl, IPage
    {
        public FeaturePage()
        {
            Loaded += Page_Loaded;
            Unloaded += (sender, e) => this.Log(LogLevel.Verbose, "Unloaded");

            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "Loaded");

            LoadModel();

            if (Model.Modifying)
            {
                // When an existing installation is being modified, the Next button takes the
                // install label.
                NextButton.Content = Resource.IDS_INSTALL;
            }

            if (!Model.IsFullUIMode)
            {
                // Easy mode.
                Model.PageExit(this, UiStateProcessor.PageExit.Next);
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
    
        private void LoadModel()
        {
            ExplorerCheckBox.IsChecked = Model.IsExplorer;
            OfficeCheckBox.IsChecked = Model.IsMsOffice;
            ScreenshotReaderCheckBox.IsChecked = Model.IsScreenshotReader;
            HotFolderCheckBox.IsChecked = Model.IsHotFolder;
            CompareDocumentsCheckBox.IsChecked = Model.IsCompareDocuments;

            this.Log(LogLevel.Verbose, "Model loaded.");
        }

        /// <summary>
        /// GetValueOrDefault maps an unset (null) checkbox state to false.
        /// </summary>
        private void SaveModel()
        {
            Model.IsExplorer = ExplorerCheckBox.IsChecked.GetValueOrDefault();
            Model.IsMsOffice = OfficeCheckBox.IsChecked.GetValueOrDefault();
            Model.IsScreenshotReader = ScreenshotReaderCheckBox.IsChecked.GetValueOrDefault();
            Model.IsHotFolder = HotFolderCheckBox.IsChecked.GetValueOrDefault();
            Model.IsCompareDocuments = CompareDocumentsCheckBox.IsChecked.GetValueOrDefault();

            this.Log(LogLevel.Verbose, "Model saved.");
        }

        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "BackButton_Click");

            SaveModel();
            Model.PageExit(this, UiStateProcessor.PageExit.Back);
        }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "NextButton_Click");

            // Saved before the exit is reported, so LoadModel on a later visit shows these
            // choices.
            SaveModel();
            Model.PageExit(this, UiStateProcessor.PageExit.Next);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "CancelButton_Click");

            // Cancel does not call SaveModel, so checkbox changes on this page are dropped.
            Model.PageExit(this, UiStateProcessor.PageExit.Cancel);
        }

        #region IPage Members
        /// <summary>
        /// Nothing to check here; the interface still requires the method.
        /// </summary>
        public void ValidateModel()
        {
        }
        #endregion
    }
}
