/*
 * Lets the user choose a typical or custom setup and a destination folder, backed by the shared
 * application Model. On load the controls are filled from the Model; outside full UI mode the page
 * moves on at once. Back and Next copy the controls into the Model before calling PageExit, while
 * Cancel does not. ValidateModel reports a bad path or too little disk space by throwing.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI {
    
    public partial class SetupTypePage : UserControl, IPage {

        public SetupTypePage() {
            this.Loaded += new RoutedEventHandler(Page_Loaded);
            this.Unloaded += new RoutedEventHandler((sender, e) => {
                this.Log(LogLevel.Verbose, "Unloaded");
            });
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e) {
            this.Log(LogLevel.Verbose, "Loaded");
            LoadModel();
            // LoadModel has already run here, but SaveModel is not called, so in this mode the
            // Model's values pass on unchanged.
            if (!this.Model.IsFullUIMode) {
                this.Model.PageExit(this, UiStateProcessor.PageExit.Next);
            }
        }

        private App App {
            get {
                return FineReader.Setup.UI.App.Current;
            }
        }

        private Model Model {
            get {
                return this.App.Model;
            }
        }

        private void LoadModel() {
            // Both radio buttons come from one flag: true checks Custom, false checks Typical.
            CustomOption.IsChecked = this.Model.ShowFeaturePage;
            TypicalOption.IsChecked = !this.Model.ShowFeaturePage;
            LocationTextBox.Text = this.Model.Location;
        }

        private void SaveModel() {
            // IsChecked is a nullable bool, so "== true" treats an unset state as Typical.
            this.Model.ShowFeaturePage = CustomOption.IsChecked == true;
            this.Model.Location = LocationTextBox.Text;
        }

        private void BrowseButton_Click(object sender, RoutedEventArgs e) {
            using (System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog()) {
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                    LocationTextBox.Text = dialog.SelectedPath;
                }
            }
        }

        private void BackButton_Click(object sender, RoutedEventArgs e) {
            this.Log(LogLevel.Verbose, "BackButton_Click");
            SaveModel();
            this.Model.PageExit(this, UiStateProcessor.PageExit.Back);
        }

        private void NextButton_Click(object sender, RoutedEventArgs e) {
            this.Log(LogLevel.Verbose, "NextButton_Click");
            SaveModel();
            this.Model.PageExit(this, UiStateProcessor.PageExit.Next);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e) {
            this.Log(LogLevel.Verbose, "CancelButton_Click");
            // SaveModel is skipped, so edits on this page are not written to the Model.
            this.Model.PageExit(this, UiStateProcessor.PageExit.Cancel);
        }

        public void ValidateModel() {
            // This checks the Model, not the text box, so it only sees typed text after SaveModel
            // has run.
            FileSystem.CheckPathValid(this.Model.Location);
            if (this.Model.IsOutOfDiskSpaceMax()) {
                throw new UserMessageException(this.Model.OutOfDiskSpaceInfo, null);
            }
        }
    }
}
