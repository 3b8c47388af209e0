/*
 * Shows the first wizard page, where the user picks the UI language and then goes on or cancels
 * through the model. On load it fills the language combo and applies any language already chosen,
 * reloading the page if that applied. It then listens for user changes. Outside full UI mode it
 * advances at once.
 */
namespace FineReader.Setup.UI
{
    using System;
    using System.Windows;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

    using UserControl = System.Windows.Controls.UserControl;

    public partial class StartPage : UserControl, IPage
    {
        public StartPage()
        {
            this.Loaded += StartPage_Loaded;
            this.Unloaded += StartPage_Unloaded;

            InitializeComponent();
        }

        private void StartPage_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "Unloaded");
            // Detaching here pairs with the attach in the Loaded handler, so a page that loads
            // again holds the handler only once instead of twice.
            LanguageComboBox.SelectionChanged -= OnLanguageComboBoxOnSelectionChanged;
        }

        private void StartPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "Loaded");
            // The combo is filled before the selection handler is attached, so whatever selection
            // preparing it sets does not reach OnLanguageComboBoxOnSelectionChanged.
            UiLanguages.PrepareComboBox(LanguageComboBox, this.Model.ProductLanguage);

            // Applying language set from exe command line or language from bundle MSI of already installed product
            if (UiLanguages.UseLanguageFromSelectedCombo(LanguageComboBox, this.Model))
            {
                this.Frame.ReloadCurrentPage();
            }

            LanguageComboBox.SelectionChanged += OnLanguageComboBoxOnSelectionChanged;

            if (!Model.IsFullUIMode)
            {
                // Outside full UI mode the page is skipped. Next goes straight to the transition
                // table, where StartPage leads to EulaPage, or to ApplyPage in debug slides mode.
                this.Model.PageExit(this, UiStateProcessor.PageExit.Next);
            }
        }

        private void OnLanguageComboBoxOnSelectionChanged(object o, EventArgs args)
        {
            this.Log(LogLevel.Verbose, String.Format("Language_Click: {0}", LanguageComboBox.SelectedIndex));
            if (UiLanguages.UseLanguageFromSelectedCombo(LanguageComboBox, this.Model))
            {
                this.Frame.ReloadCurrentPage();
            }
        }

        private App App { get { return App.Current; } }
        private Model Model { get { return App.Model; } }
        /// <summary>
        /// Null when the parent is not a Frame.
        /// </summary>
        private Frame Frame { get { return this.Parent as Frame; } }
        private Engine Engine { get { return App.Engine; } }

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "NextButton_Click");
            this.Model.PageExit(this, UiStateProcessor.PageExit.Next);
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "CancelButton_Click");
            this.Model.PageExit(this, UiStateProcessor.PageExit.Cancel);
        }

        public void ValidateModel()
        {
        }
    }
}
