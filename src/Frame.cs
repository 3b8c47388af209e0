/*
 * Hosts the setup pages as the window's Content. SwitchPage swaps in a new page instance by type,
 * or closes the window when given a null type. ReloadCurrentPage rebuilds the current page.
 * Closing is vetoed whenever the model reports that the frame cannot close. Both page methods
 * marshal through Dispatcher.Invoke, so they can be called from other threads.
 */
using System;
using System.Windows;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary> Interaction logic for Frame.xaml </summary>
    public partial class Frame
    {
        // Bootstrapper application for this application.
        private App App => App.Current;
        private Model Model => App.Model;

        public Frame()
        {
            Loaded += Frame_Loaded;
            Closed += Frame_Closed;
            Closing += Frame_Closing;
            Unloaded += (sender, e) =>
            {
                this.Log(LogLevel.Verbose, "Unloaded");
            };
            InitializeComponent();
        }

        private void Frame_Loaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "Loaded");
            Title = App.BootstrapperApplicationData.GetBundleDisplayName();
        }

        /// <summary>
        /// Closing the window shuts the dispatcher down, which ends this thread's message loop.
        /// </summary>
        private void Frame_Closed(object sender, EventArgs e)
        {
            this.Log(LogLevel.Verbose, $"Closed.");

            // Shut down the dispatcher.
            Dispatcher.InvokeShutdown();
        }

        private void Frame_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.Log(LogLevel.Verbose, $"Cancel Closing.");
            if (!Model.CanCloseFrame())
            {
                e.Cancel = true;
                return;
            }
        }

        public void SwitchPage(Type newPage)
        {
            if (newPage == null)
            {
                Dispatcher.Invoke(new Action(Close));
                return;
            }
            Dispatcher.Invoke(new Action(() =>
            {
                // A page of the same type as the current one is kept, so its constructor and
                // Loaded do not run again; use ReloadCurrentPage to get a fresh instance.
                if (Content == null || Content.GetType() != newPage)
                {
                    Content = Activator.CreateInstance(newPage);
                }
            }));
        }

        public void ReloadCurrentPage()
        {
            Dispatcher.Invoke(new Action(() =>
            {
                if (Content != null)
                {
                    // A new instance of the same type runs the page's constructor and Loaded
                    // again, so the page rereads the model.
                    Content = Activator.CreateInstance(Content.GetType());
                }
            }));
        }
    }
}
