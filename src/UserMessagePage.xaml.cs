/*
 * WPF window that works like a message box, using the Windows Forms button and result enums. The
 * caller sets Buttons before the window loads, and on Loaded only the matching buttons are shown.
 * Each button click stores its DialogResult in Result and closes the window. The copy command puts
 * the message text on the clipboard.
 */
using System.Windows;
using System.Windows.Input;
using WinForms = System.Windows.Forms;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary>
    /// Interaction logic for UserMessagePage.xaml
    /// </summary>
    public partial class UserMessagePage : Window
    {
        /// <summary>
        /// Stays at its default, DialogResult.None, if the window is closed without a button, e.g.
        /// from the title bar.
        /// </summary>
        public WinForms.DialogResult Result;
        public string Caption;
        /// <summary>
        /// Read only in the Loaded handler, so setting it after the window has loaded has no
        /// effect.
        /// </summary>
        public WinForms.MessageBoxButtons Buttons;
        
        public UserMessagePage(string message)
        {
            Loaded += UserMessagePage_Loaded;
            Unloaded += (sender, e) => this.Log(LogLevel.Verbose, "Unloaded");

            InitializeComponent();

            MessageText.Text = message;
        }

        private void UserMessagePage_Loaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "Loaded");
            Title = Resource.Common_Installer_Title;
            // All four are collapsed first, so the switch only needs to show the ones wanted.
            OkButton.Visibility = CancelButton.Visibility = YesButton.Visibility = NoButton.Visibility = Visibility.Collapsed;
            switch (Buttons)
            {
                case WinForms.MessageBoxButtons.OK:
                    OkButton.Visibility = Visibility.Visible;
                    break;
                case WinForms.MessageBoxButtons.OKCancel:
                    OkButton.Visibility = Visibility.Visible;
                    CancelButton.Visibility = Visibility.Visible;
                    break;
                case WinForms.MessageBoxButtons.YesNo:
                    YesButton.Visibility = Visibility.Visible;
                    NoButton.Visibility = Visibility.Visible;
                    break;
                case WinForms.MessageBoxButtons.YesNoCancel:
                    YesButton.Visibility = Visibility.Visible;
                    NoButton.Visibility = Visibility.Visible;
                    CancelButton.Visibility = Visibility.Visible;
                    break;
                // Any other value, such as RetryCancel, falls back to a single OK button.
                default:
                    OkButton.Visibility = Visibility.Visible;
                    break;
            }
        }
        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            // Result is set before Close, so code reacting to the window closing already sees it.
            Result = WinForms.DialogResult.OK;
            Close();
        }
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Result = WinForms.DialogResult.Cancel;
            Close();
        }
        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            Result = WinForms.DialogResult.Yes;
            Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "No_Button_Click");
            Result = WinForms.DialogResult.No;
            Close();
        }

        private void OnCopy(object sender, ExecutedRoutedEventArgs e)
        {
            Clipboard.Clear();
            Clipboard.SetText(MessageText.Text);
        }
    }
}
