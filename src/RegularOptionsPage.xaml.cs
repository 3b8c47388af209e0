/*
 * Wizard page for general options: desktop shortcut, update checking, silent update installation
 * and screenshot reader autorun. It loads these from the shared Model on each Loaded event and
 * saves them back on Back or Next. Two dependencies are kept both in the checkboxes and in the
 * saved values: silent updates need update checking, and autorun needs the screenshot reader.
 * Outside full UI mode it reports Next at once.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// Interaction logic for RegularOptionsPage.xaml
    /// </summary>
    public partial class RegularOptionsPage : UserControl, IPage
    {
        public RegularOptionsPage()
        {
            Loaded += Page_Loaded;
            Unloaded += (sender, e) => this.Log(LogLevel.Verbose, "Unloaded");

            InitializeComponent();

            // Keeps the pair consistent: clearing update checks clears silent install, and ticking
            // silent install ticks update checks.
            CheckUpdatesCheckBox.Unchecked += (sender, e) => UpdatesSilentlyCheckBox.IsChecked = false;
            UpdatesSilentlyCheckBox.Checked += (sender, e) => CheckUpdatesCheckBox.IsChecked = true;

            // Decided once, from the Model at construction time; a hidden box still takes its
            // layout space.
            if (!Model.IsScreenshotReader)
            {
                SSRAutorunCheckBox.Visibility = Visibility.Hidden;
            }
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "Loaded");

            LoadModel();

            // During an upgrade the user cannot go back to earlier pages from here.
            if (Model.IsUpgradeRequired)
            {
                BackButton.IsEnabled = false;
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
            DesktopShortcutCheckBox.IsChecked = Model.IsDesktop;
            CheckUpdatesCheckBox.IsChecked = Model.IsUpdates;
            UpdatesSilentlyCheckBox.IsChecked = Model.IsUpdates && Model.IsUpdatesNoPrompt;
            SSRAutorunCheckBox.IsChecked = Model.IsScreenshotReaderOpt;

            this.Log(LogLevel.Verbose, "Model loaded.");
        }

        private void SaveModel()
        {
            Model.IsDesktop = DesktopShortcutCheckBox.IsChecked.GetValueOrDefault();
            Model.IsUpdates = CheckUpdatesCheckBox.IsChecked.GetValueOrDefault();
            // The dependencies are applied again on save, so a ticked autorun box with the
            // screenshot reader off is stored as false.
            Model.IsUpdatesNoPrompt = Model.IsUpdates && UpdatesSilentlyCheckBox.IsChecked.GetValueOrDefault();
            Model.IsScreenshotReaderOpt = SSRAutorunCheckBox.IsChecked.GetValueOrDefault()
                && Model.IsScreenshotReader;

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

            SaveModel();
            Model.PageExit(this, UiStateProcessor.PageExit.Next);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "CancelButton_Click");

            // Cancel skips SaveModel, so edits on this page are not stored.
            Model.PageExit(this, UiStateProcessor.PageExit.Cancel);
        }
        #region IPage Members
        public void ValidateModel()
        {
        }
        #endregion
    }
}
