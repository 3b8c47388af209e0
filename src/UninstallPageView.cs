/*
 * Shows the removal page. Its Next leads to PlanPage and its Cancel to a null target in
 * UiStateProcessor. Outside full UI mode it advances on load without waiting for the user.
 */
namespace FineReader.Setup.UI
{
    using System.Windows;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using UserControl = System.Windows.Controls.UserControl;

    public partial class UninstallPage : UserControl, IPage
    {
        public UninstallPage()
        {
            this.Loaded += Page_Loaded;
            this.Unloaded += (sender, e) =>
            {
                this.Log(LogLevel.Verbose, "Unloaded");
            };

            InitializeComponent();
        }

        private App App { get { return App.Current; } }
        private Model Model { get { return App.Model; } }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "Loaded");

            // Skipping works because UninstallPage plus Next has a single unconditional entry in
            // the table, so it always resolves to PlanPage and no condition can stop the flow.
            if(!Model.IsFullUIMode)
            {
                this.Model.PageExit(this, UiStateProcessor.PageExit.Next);
            }
        }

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
