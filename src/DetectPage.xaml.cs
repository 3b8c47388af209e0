/*
 * Drives the detection step of the setup UI. Once the page is loaded, it subscribes to the
 * bootstrapper application's detect events and asks the engine to detect. Each event handler then
 * forwards the event data to the shared Model and writes a progress line into StatusTextBlock.
 * Status updates go through Dispatcher.Invoke, so the handlers can run on a thread other than the
 * page's own. While the FineReader package is being detected, the products installed under two
 * upgrade codes are compared with the bundle's own product code to flag an unsupported version.
 * When detection completes, the page leaves through Model.PageExit with Next; Cancel leaves with
 * Cancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using FineReader.Setup.UI.Utility;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace FineReader.Setup.UI
{
    /// <summary> Interaction logic for DetectPage.xaml </summary>
    public partial class DetectPage : IPage
    {
        /// <summary>
        /// App, Engine and Model read App.Current on every access, so the page holds no reference
        /// of its own to them.
        /// </summary>
        private App App => App.Current;
        private Engine Engine => App.Engine;
        private Model Model => App.Model;

        public DetectPage()
        {
            // Subscribing to Loaded defers the detect subscriptions and the Engine.Detect call
            // until the page is in the visual tree.
            Loaded += DetectPage_Loaded;
            Unloaded += (sender, e) =>
            {
                this.Log(LogLevel.Verbose, "Unloaded");
            };
            InitializeComponent();
        }

        #region Events Handler

        /// <summary>
        /// Every detect handler is wrapped with FuncWrap.WixHandlerWrap before it is attached to
        /// App's events, and only then does detection start.
        /// </summary>
        private void DetectPage_Loaded(object sender, RoutedEventArgs e)
        {
            this.Log(LogLevel.Verbose, "DetectPage_LoadedLoaded");

            // Attach to Detect events
            App.DetectBegin += FuncWrap.WixHandlerWrap<DetectBeginEventArgs>(App_DetectBegin);
            App.DetectPackageBegin += FuncWrap.WixHandlerWrap<DetectPackageBeginEventArgs>(App_DetectPackageBegin);
            App.DetectMsiFeature += FuncWrap.WixHandlerWrap<DetectMsiFeatureEventArgs>(App_DetectMsiFeature);
            App.DetectPackageComplete += FuncWrap.WixHandlerWrap<DetectPackageCompleteEventArgs>(App_DetectPackageComplete);
            App.DetectComplete += FuncWrap.WixHandlerWrap<DetectCompleteEventArgs>(App_DetectComplete);
            App.DetectUpdateBegin += FuncWrap.WixHandlerWrap<DetectUpdateBeginEventArgs>(App_DetectUpdateBegin);
            App.DetectUpdate += FuncWrap.WixHandlerWrap<DetectUpdateEventArgs>(App_DetectUpdate);
            App.DetectUpdateComplete += FuncWrap.WixHandlerWrap<DetectUpdateCompleteEventArgs>(App_DetectUpdateComplete);
            App.DetectRelatedBundle += FuncWrap.WixHandlerWrap<DetectRelatedBundleEventArgs>(App_DetectRelatedBundle);
            App.DetectRelatedMsiPackage += FuncWrap.WixHandlerWrap<DetectRelatedMsiPackageEventArgs>(App_DetectRelatedMsiPackage);

            // Detect is called only after all handlers are attached; calling it earlier could let
            // events such as DetectBegin fire with no subscriber and be lost.
            Engine.Detect();
        }

        private void App_DetectBegin(object sender, DetectBeginEventArgs e)
        {
            this.LogHandler("App_DetectBegin", $"Installed = {e.Installed}");
            Model.OnDetectBegin(e);
            // Dispatcher.Invoke runs the delegate synchronously on the page's dispatcher thread,
            // which owns StatusTextBlock. Every handler below follows this pattern and replaces
            // the text rather than appending to it.
            Dispatcher.Invoke(new Action(() =>
            {
                StatusTextBlock.Text = Resource.Detect_Begin + "\r\n";
            }));
        }

        /// <summary>
        /// Looks up the product code installed for upgradeCode and compares the two characters
        /// starting at index 7 with the same slice of currentProductCode. It returns true and sets
        /// Model.IsUnsupportedVersionInstalled only when a product is found and the slices differ;
        /// a null or empty lookup result returns false. Example: for "{12345678-...}", Substring(7,
        /// 2) gives "78", so an installed "{12345699-...}" (slice "99") would be flagged.
        /// </summary>
        private bool detectAnotherVersion(string upgradeCode, string currentProductCode)
        {
            this.Log(LogLevel.Verbose, $"detectAnotherVersion upgradeCode: {upgradeCode}");
            string productCode = Product.GetProductCodeByUpgradeCode(Model, upgradeCode);
            if (!String.IsNullOrEmpty(productCode))
            {
                this.Log(LogLevel.Verbose, $"detectAnotherVersion productCode: {productCode}");

                // Both codes must be at least nine characters long. A shorter string makes
                // Substring throw ArgumentOutOfRangeException, and a null currentProductCode
                // throws NullReferenceException.
                string codeYear = productCode.Substring(7, 2);
                string currentCodeYear = currentProductCode.Substring(7, 2);
                if ( codeYear != currentCodeYear)
                {
                    this.Log(LogLevel.Verbose, $"detectAnotherVersion IsUnsupportedVersionInstalled");
                    Model.IsUnsupportedVersionInstalled = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Passes the package id to the model. For the package with id FineReader, it also runs the
        /// unsupported-version check unless an earlier event has already set the flag.
        /// </summary>
        private void App_DetectPackageBegin(object sender, DetectPackageBeginEventArgs e)
        {
            this.LogHandler("App_DetectPackageBegin", e.PackageId??"");
            Model.OnDetectPackageBegin(e.PackageId);

            // Unsupported version detection
            if (!Model.IsUnsupportedVersionInstalled && e.PackageId.Equals("FineReader")) 
            {
                string currentProductCode = App.BootstrapperApplicationData.GetPackageProductCode(e.PackageId);
                this.Log(LogLevel.Verbose, $"App_DetectPackageBegin currentProductCode: {currentProductCode}");

                // The second upgrade code is checked only when the first one found no differing
                // product, so at most one lookup sets the flag.
                if (!detectAnotherVersion("{F1600000-0000-0001-9999-074957833700}", currentProductCode))
                {
                    detectAnotherVersion("{F1600000-0000-0003-9999-074957833700}", currentProductCode);
                }
            }

            Dispatcher.Invoke(new Action(() =>
            {
                // The format string receives the package's display name from the bootstrapper
                // data, not the raw package id.
                StatusTextBlock.Text = String.Format(Resource.Detect_Package_Begin, App.BootstrapperApplicationData.GetPackageDisplayName(e.PackageId)) + "\r\n";
            }));
        }

        /// <summary>
        /// Records the detected state of each MSI feature in the model, keyed by package and
        /// feature id, then shows the feature id and its state.
        /// </summary>
        private void App_DetectMsiFeature(object sender, DetectMsiFeatureEventArgs e)
        {
            this.LogHandler("App_DetectMsiFeature", $"{e.PackageId};{e.FeatureId}={e.State}");
            Model.OnDetectFeature(e.PackageId, e.FeatureId, e.State);
            Dispatcher.Invoke(new Action(() =>
            {
                StatusTextBlock.Text = String.Format(Resource.Detect_Package_Feature, e.FeatureId, e.State) + "\r\n";
            }));
        }

        private void App_DetectPackageComplete(object sender, DetectPackageCompleteEventArgs e)
        {
            this.LogHandler("App_DetectPackageComplete", $"{e.PackageId}={e.State}");
            Model.OnDetectPackageComplete(e.PackageId, e.State);
            Dispatcher.Invoke(new Action(() =>
            {
                StatusTextBlock.Text = String.Format(Resource.Detect_Package_Complete, e.State) + "\r\n";
            }));
        }

        /// <summary>
        /// The three update handlers only log and show status; none of them touches the model.
        /// </summary>
        private void App_DetectUpdateBegin(object sender, DetectUpdateBeginEventArgs e)
        {
            this.LogHandler("App_DetectUpdateBegin", e.UpdateLocation??"");
            Dispatcher.Invoke(new Action(() =>
            {
                StatusTextBlock.Text = Resource.Detect_Update + "\r\n";
            }));
        }

        private void App_DetectUpdate(object sender, DetectUpdateEventArgs e)
        {
            this.LogHandler("App_DetectUpdate", $"{e.Version}");
            Dispatcher.Invoke(new Action(() =>
            {
                StatusTextBlock.Text = String.Format(Resource.Detect_Version, e.Version) + "\r\n";
            }));
        }

        private void App_DetectUpdateComplete(object sender, DetectUpdateCompleteEventArgs e)
        {
            this.LogHandler("App_DetectUpdateComplete", e.UpdateLocation??"");
            Dispatcher.Invoke(new Action(() =>
            {
                // UpdateLocation is null-coalesced for the log line above but passed unchanged to
                // String.Format, which renders a null argument as an empty string.
                StatusTextBlock.Text = String.Format(Resource.Detect_Location, e.UpdateLocation)  + "\r\n";
            }));
        }

        /// <summary>
        /// Hands the whole event args to Model.OnDetectRelatedBundle; the status line shows the
        /// bundle's product code and operation.
        /// </summary>
        private void App_DetectRelatedBundle(object sender, DetectRelatedBundleEventArgs e)
        {
            this.LogHandler("App_DetectRelatedBundle", $"version:{e.Version}, operation:{e.Operation}");
            Model.OnDetectRelatedBundle(e);
            Dispatcher.Invoke(new Action(() =>
            {
                StatusTextBlock.Text = String.Format(Resource.Detect_Related_Bundle, e.ProductCode, e.Operation) + "\r\n";
            }));
        }

        private void App_DetectRelatedMsiPackage(object sender, DetectRelatedMsiPackageEventArgs e)
        {
            this.LogHandler("App_DetectRelatedMsiPackage", $"package: {e.PackageId}, version: {e.Version}, operation: {e.Operation}");
            // Unlike the other handlers, this one writes the status line before the model is told
            // about the related MSI package.
            Dispatcher.Invoke(new Action(() =>
            {
                StatusTextBlock.Text = String.Format(Resource.Detect_Related_Package, e.PackageId, e.Operation) + "\r\n";
            }));
            Model.OnDetectRelatedMsiPackage(e);
        }

        /// <summary>
        /// OnDetectComplete runs first, so HasErrors, ErrorMessage and InstallAction are read only
        /// after the model has processed the end of detection.
        /// </summary>
        private void App_DetectComplete(object sender, DetectCompleteEventArgs e)
        {
            this.LogHandler("App_DetectComplete", $"{e.Status}");
            Model.OnDetectComplete();

            // Errors
            if (Model.HasErrors)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    StatusTextBlock.Text = Model.ErrorMessage + "\r\n";
                }));
            }

            Dispatcher.Invoke(new Action(() =>
            {
                StatusTextBlock.Text = string.Format(Resource.Detect_Complete, Model.InstallAction) + "\r\n";
            }));
            // Because Invoke is synchronous, PageExit runs only after both UI updates have
            // returned. The page exits with Next whether or not errors were found.
            Model.PageExit(this, UiStateProcessor.PageExit.Next);
        }
        #endregion Events Handler

        #region Events Handler

        /// <summary>
        /// Cancel during detection only signals the model; this handler does not stop the running
        /// detect.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            Model.PageExit(this, UiStateProcessor.PageExit.Cancel);
        }
        #endregion Events Handler

        #region IPage interface member
        /// <summary>
        /// Nothing is validated on this page; the method exists to satisfy IPage.
        /// </summary>
        public void ValidateModel()
        {
        }
        #endregion IPage interface member
    }
}
