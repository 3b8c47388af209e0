/*
 * Lets the user choose modify, repair or uninstall, plus the UI language, then leaves through
 * Model.PageExit with the exit that matches the chosen action. The radio buttons are filled from
 * Model.InstallAction in the constructor and written back on Next. A language choice that the
 * model treats as a UI language change rebuilds the page through its parent Frame. In non-full UI
 * mode, the page presses Next on its own.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary> Interaction logic for ModifyPage.xaml </summary>
    public partial class ModifyPage : IPage
    {
        private App App => App.Current;
        private Model Model => App.Model;
        /// <summary>
        /// Null when the page is not hosted directly in a Frame; a reload request then throws
        /// NullReferenceException.
        /// </summary>
        private Frame Frame => Parent as Frame;
        private Engine Engine => App.Engine;

        public ModifyPage()
        {
            Loaded += ModifyPage_Loaded;
            Unloaded += ModifyPage_Unloaded;
            InitializeComponent();
            // LoadModel runs after InitializeComponent because it sets the radio buttons created
            // there.
            LoadModel();
        }

        private void ModifyPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "Loaded");

            UiLanguages.PrepareComboBox(LanguageComboBox, Model.ProductLanguage);
            // Do not restart setup unless a selected language changes UI language
            if (UiLanguages.UseLanguageFromSelectedCombo(LanguageComboBox, Model))
            {
                Frame.ReloadCurrentPage();
            }
            // The selection handler is attached only after the initial combo setup, so selection
            // changes made during PrepareComboBox or the check above do not reach it. Unloaded
            // detaches it, so a page replaced by a reload stops reacting.
            LanguageComboBox.SelectionChanged += OnLanguageComboBoxSelectionChanged;

            // Without the full UI nobody can press Next, so the page moves on by itself with the
            // action the model holds.
            if (!Model.IsFullUIMode)
            {
                NextButton_Click(this, e);
            }
        }

        private void OnLanguageComboBoxSelectionChanged(object o, SelectionChangedEventArgs args)
        {
            this.Log(LogLevel.Verbose, "Language_Click: " + LanguageComboBox.SelectedIndex);
            if (UiLanguages.UseLanguageFromSelectedCombo(LanguageComboBox, Model))
            {
                Frame.ReloadCurrentPage();
            }
        }

        private void ModifyPage_Unloaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "Unloaded");
            LanguageComboBox.SelectionChanged -= OnLanguageComboBoxSelectionChanged;
        }

        private void LoadModel()
        {
            // Exactly one radio is set when InstallAction is Modify, Repair or Uninstall. For any
            // other action none matches, and Modify is chosen as the default below.
            ModifyRadio.IsChecked = (Model.InstallAction == LaunchAction.Modify);
            RepairRadio.IsChecked = (Model.InstallAction == LaunchAction.Repair);
            UninstallRadio.IsChecked = (Model.InstallAction == LaunchAction.Uninstall);
            if (!ModifyRadio.IsChecked.GetValueOrDefault()
                && !RepairRadio.IsChecked.GetValueOrDefault()
                && !UninstallRadio.IsChecked.GetValueOrDefault())
            {
                ModifyRadio.IsChecked = true;
            }
        }

        private void SaveModel()
        {
            // If no radio is checked, InstallAction keeps its previous value.
            if (ModifyRadio.IsChecked.GetValueOrDefault())
                Model.InstallAction = LaunchAction.Modify;
            else if (RepairRadio.IsChecked.GetValueOrDefault())
                Model.InstallAction = LaunchAction.Repair;
            else if (UninstallRadio.IsChecked.GetValueOrDefault())
                Model.InstallAction = LaunchAction.Uninstall;
        }

        #region Events handler

        private void NextButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, $"NextButton_Click");
            SaveModel();
            // Only the three handled actions exit the page; any other InstallAction leaves the
            // page where it is.
            switch (Model.InstallAction)
            {
                case LaunchAction.Modify:
                    this.Log(LogLevel.Verbose, "Modify");
                    Model.PageExit(this, UiStateProcessor.PageExit.Modify);
                    break;
                case LaunchAction.Repair:
                    this.Log(LogLevel.Verbose, "Repair");
                    Model.PageExit(this, UiStateProcessor.PageExit.Repair);
                    break;
                case LaunchAction.Uninstall:
                    this.Log(LogLevel.Verbose, "Uninstall");
                    Model.PageExit(this, UiStateProcessor.PageExit.Uninstall);
                    break;
            }
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, $"CancelButton_Click");
            Model.PageExit(this, UiStateProcessor.PageExit.Cancel);
        }
        #endregion

        #region IPage interface member
        public void ValidateModel()
        {
        }
        #endregion
    }
}
