/*
 * Runs as the WiX bootstrapper application. Run loads BootstrapperApplicationData.xml from beside
 * this assembly, creates the Model, checks the bundle's startup conditions and writes a header to
 * an MSI log in the temp folder. It then closes running instances, shows the Frame on its detect
 * page and blocks in a WPF dispatcher loop. Current, Model and Frame are shared with the pages,
 * which reach the engine and model through App.Current, so they are valid only while Run executes.
 * Message helpers route dialogs through the Frame when it exists, and any exception in Run is
 * shown to the user and becomes the engine's exit code.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Xml;
using FineReader.Setup.UI.Utility;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

[assembly: BootstrapperApplication(typeof(FineReader.Setup.UI.App))]

namespace FineReader.Setup.UI
{
	/// <summary>
	/// The assembly attribute above registers this as the class the WiX engine creates and calls
	/// Run on.
	/// </summary>
	public class App : BootstrapperApplication
	{
		/// <summary>
		/// Set at the start of Run and cleared at its end, so pages that read it outside Run get
		/// null.
		/// </summary>
		internal static App Current { get; private set; }

		internal BootstrapperApplicationData BootstrapperApplicationData { get; private set; }

		internal Model Model { get; private set; }

		internal Frame Frame { get; private set; }

		public App()
		{
		}

		protected override void Run()
		{
			App.Current = this;
			try
			{
				this.Log(LogLevel.Verbose, "App is ready.");

				var document = new XmlDocument();
				// The same XmlDocument is passed on to ValidateStartupConditions, so the file is
				// read only once.
				this.BootstrapperApplicationData = LoadBootstrapperApplicationData(document);
				this.Model = new Model();
				// Throws on the first failed condition, which skips process closing and the frame
				// and lands in the catch below.
				this.ValidateStartupConditions(document);
				// Must follow Model creation, because the log header includes the model's install
				// action.
				this.initTorlatixMsiLogAsUnicode();
				// The argument is true when the UI is not in full mode. If the processes cannot be
				// closed, no frame is shown and the engine quits with -1.
				bool processesClosed = ProcessManager.CloseAllOurProcesses(!this.Model.IsFullUIMode);
				if (processesClosed)
				{
					CreateFrame();
				    // Blocks this thread until the dispatcher loop is shut down elsewhere; only
				    // then does Run go on to quit the engine.
				    RunMessageLoop();
				}
				else
				{
				    this.Log(LogLevel.Verbose, "STOP. Cannot close aplication(s)");
				}

                // The exit code is -1 if processes could not be closed or the model recorded
                // errors, otherwise 0; a run with closed processes and no errors returns 0.
                this.Engine.Quit(!processesClosed || this.Model.HasErrors ? -1 : 0);
			}
			catch (Exception exception)
			{
				this.Log(LogLevel.Error, string.Format("App failed: {0}", exception));
				// Frame is still null if the failure happened before CreateFrame; ShowMessage then
				// shows an unowned box.
				this.ShowMessage(exception.Message, null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
				// The exception's HResult becomes the engine exit code instead of -1.
				this.Engine.Quit(exception.HResult);
			}
			// Reached on both paths, after Quit, so pages no longer reach this instance.
			App.Current = null;
		}

		private BootstrapperApplicationData LoadBootstrapperApplicationData(XmlDocument document)
		{
			// The file is looked up beside the running assembly, not in the current directory.
			var path = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "BootstrapperApplicationData.xml");
			document.Load(path);
			this.Log(LogLevel.Verbose, "BootstrapperApplicationData is loaded from " + path + ".");
			return new BootstrapperApplicationData(document);
		}

		private void ValidateStartupConditions(XmlDocument document)
		{
			// local-name() matches WixBalCondition elements at any depth, whatever their
			// namespace.
			XmlNodeList nodes = document.SelectNodes("//*[local-name()='WixBalCondition']");
			if (nodes == null)
			{
				return;	// nowhere to grab a condition
			}
			for (int i = 0; i < nodes.Count; i++)
			{
				string conditionString = nodes[i].Attributes?["Condition"].Value;
				string message = nodes[i].Attributes?["Message"].Value;
				// Known message ids are replaced by localized resource text; any other Message
				// value is shown as written.
				if (message == "IDF_MTLC_WinNTIsNotSupported")
				{
					message = Resource.IDF_MTLC_WinNTIsNotSupported;
				}
				else if (message == "IDF_MTLC_NotValidBinaryOS")
				{
					var cmd = new CommandLine();
					// The command-line switch DebugSkipOSBitnessCheck drops this check before its
					// condition is evaluated.
					if (cmd.ExtractBoolValue("DebugSkipOSBitnessCheck", false))
					{
						continue;
					}
					message = Resource.IDF_MTLC_NotValidBinaryOS;
				}

				if (conditionString != null)
				{
					// A false result from the engine stops setup with this node's message.
					bool conditionRes = this.Engine.EvaluateCondition(conditionString);
					this.Log(LogLevel.Verbose, string.Format("Condition: {0} is evaluated to {1}", conditionString, conditionRes));
					if (!conditionRes)
					{
                        // The catch in Run shows the message.
						throw new Exception(message);
					}
				}
			}
		}

		private void CreateFrame()
		{
			this.Frame = new Frame();
			// The frame starts on the detect page in every display mode.
			this.Frame.SwitchPage(typeof(DetectPage));
			// In silent mode, Show then Hide makes WPF create the native window and load its page
			// while leaving nothing on screen.
			if (this.Model.IsSilentMode)
			{
				this.Frame.WindowState = WindowState.Minimized;
				this.Frame.Show();
				this.Frame.Hide();
			}
			else
			{
				this.Frame.Show();
			}
			this.Log(LogLevel.Verbose, string.Format("Frame is ready. Display = {0}.", this.Command.Display));
		}

		private void RunMessageLoop()
		{
			this.Log(LogLevel.Verbose, "Message loop is started.");
			// Dispatcher.Run pumps messages for this thread's dispatcher until it is shut down, so
			// the Frame must have been created on this same thread.
			Dispatcher.Run();
			this.Log(LogLevel.Verbose, "Message loop is finished.");
		}

		public System.Windows.Forms.DialogResult ShowMessage(string message, string caption = null, System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon icon = System.Windows.Forms.MessageBoxIcon.Information)
		{
			// A null or empty caption falls back to the installer title.
			if (string.IsNullOrEmpty(caption))
			{
				caption = Resource.Common_Installer_Title;
			}
			if (this.Frame == null)
			{
				// Without a frame the box is shown directly on the calling thread.
				return System.Windows.Forms.MessageBox.Show(message, caption, buttons, icon);
			}
			System.Windows.Forms.DialogResult result = System.Windows.Forms.DialogResult.None;
		    
            // Invoke is synchronous, so result is assigned before the return below, and the box
            // runs on the frame's thread.
            this.Frame.Dispatcher.Invoke(
                () =>
				{
					// NativeWindow wraps the WPF window's handle so the WinForms MessageBox can
					// take it as owner; ReleaseHandle detaches the wrapper without destroying the
					// window.
					var owner = new NativeWindow();
					owner.AssignHandle(new System.Windows.Interop.WindowInteropHelper(this.Frame).Handle);
					result = System.Windows.Forms.MessageBox.Show(owner, message, caption, buttons, icon);
					owner.ReleaseHandle();
				});
			return result;
		}

		internal bool ShowCancelDialog()
		{
			// Modal over the frame; the method returns true only when Result is Yes, and any other
			// Result counts as No.
			var userMessage = new UserMessagePage(Resource.Common_CancelConfirm_Description)
			{
				Buttons = System.Windows.Forms.MessageBoxButtons.YesNo,
				Owner = this.Frame
			};
            userMessage.ShowDialog();
            return userMessage.Result == System.Windows.Forms.DialogResult.Yes;
		}

		internal void ShowUserMessage(string message, string caption = null, bool isError = false)
		{
		    // Blocks until the user dismisses the OK-only dialog; a null caption is passed to the
		    // page as is.
		    var userMessage = new UserMessagePage(message)
			{
				Caption = caption,
				Buttons = System.Windows.Forms.MessageBoxButtons.OK,
				Owner = this.Frame
			};
			userMessage.ShowDialog();
		}

        /// <summary>
        /// Maps the model's launch action to the name written in the log header; values outside
        /// these cases give ERROR.
        /// </summary>
        private string getActionString()
        {
            switch (this.Model.InstallAction)
            {
                case LaunchAction.Unknown:
                    return "Unknown";
                case LaunchAction.Help:
                    return "Help";
                case LaunchAction.Layout:
                    return "Layout";
                case LaunchAction.Uninstall:
                    return "Uninstall";
                case LaunchAction.Cache:
                    return "Cache";
                case LaunchAction.Install:
                    return "Install";
                case LaunchAction.Modify:
                    return "Modify";
                case LaunchAction.Repair:
                    return "Repair";
                case LaunchAction.UpdateReplace:
                    return "UpdateReplace";
                case LaunchAction.UpdateReplaceEmbedded:
                    return "UpdateReplaceEmbedded";
                default:
                    return "ERROR";
            }
        }

        private void initTorlatixMsiLogAsUnicode()
        {
            // FileMode.Create truncates any previous log, so each run starts a fresh file written
            // as UTF-16 through UnicodeEncoding.
            using (var sw = new StreamWriter(new FileStream(Path.GetTempPath() + "TorlatixMsiLog.txt", FileMode.Create, FileAccess.Write), new UnicodeEncoding()))
            {
                sw.Write("\uFEFF=================================================\n");
                sw.Write("\uFEFF  INSTALL  Action: " + this.getActionString() + "\n");
                sw.Write("\uFEFF=================================================\n");
                sw.Close();
            }
        }

        internal bool OpenFile(string fileName)
        {
            bool result = false;
            try
            {
                // UseShellExecute lets the shell pick the handler, so documents and URLs open in
                // their associated program.
                Process.Start(new ProcessStartInfo { FileName = fileName, UseShellExecute = true });
                result = true;
            }
            catch (Exception exception)
            {
                // Failures are shown to the user instead of thrown, and the method returns false.
                this.ShowUserMessage(exception.Message + ": " + fileName);
            }
            return result;
        }
    }
}
