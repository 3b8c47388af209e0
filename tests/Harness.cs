/*
 * Builds a working App and Model for tests without a running Burn engine. It points the app config
 * at the shipped BootstrapperCore.config and creates the App through its factory with a fake
 * BurnEngine. It then fills the App's private Current, BootstrapperApplicationData and Model
 * members by reflection. The assembly attribute turns off parallel tests because the tests share
 * static state: App.Current, Harness.Engine, environment variables and the resource culture.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FineReader.Setup.UI.Tests
{
    /// <summary>
    /// Does what Burn and the first lines of App.Run do: creates the BA through its factory and
    /// shipped config, then sets App.Current, the bundle data and a new Model.
    /// </summary>
    static class Harness
    {
        /// <summary>
        /// Covers both the instance and the static private members that are set by reflection
        /// below.
        /// </summary>
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static Harness()
        {
            // The config path is relative to the test output folder, four levels up to the
            // repository root. It is set in the static constructor so it is in place before the
            // factory first reads configuration.
            AppContext.SetData("APP_CONFIG_FILE", Path.GetFullPath(Path.Combine(AppContext.BaseDirectory, "../../../../src/BootstrapperCore.config")));
        }

        internal static BurnEngine Engine { get; private set; }

        internal static App Create(string commandLine = "", LaunchAction action = LaunchAction.Install, Display display = Display.None)
        {
            // Command is a value type, so reflection must write into a boxed copy. Calling
            // SetValue on a plain local would only change a temporary box and leave the local
            // untouched.
            object command = new Command();
            typeof(Command).GetField("action", Private).SetValue(command, action);
            typeof(Command).GetField("display", Private).SetValue(command, display);
            typeof(Command).GetField("wzCommandLine", Private).SetValue(command, commandLine);
            var unboxed = (Command)command;

            // A new fake engine on every call keeps each test's recorded variables and messages
            // separate.
            Engine = new BurnEngine();
            return (App)new BootstrapperApplicationFactory().Create(Engine, ref unboxed);
        }

        internal static Model Start(string commandLine = "", LaunchAction action = LaunchAction.Install, Display display = Display.None)
        {
            App app = Create(commandLine, action, display);
            // Current is static, so null is passed as the target.
            typeof(App).GetProperty("Current", Private).SetValue(null, app);

            typeof(App).GetProperty("BootstrapperApplicationData", Private).SetValue(app, LoadBundleData());

            // The Model is created last, after Current and the bundle data are set, in the same
            // order as App.Run.
            var model = new Model();
            typeof(App).GetProperty("Model", Private).SetValue(app, model);
            return model;
        }

        /// <summary>
        /// The bundle data of tests/BootstrapperApplicationData.xml, as App.Run loads it.
        /// </summary>
        internal static BootstrapperApplicationData LoadBundleData()
        {
            var document = new XmlDocument();
            document.Load(Path.Combine(AppContext.BaseDirectory, "BootstrapperApplicationData.xml"));
            return new BootstrapperApplicationData(document);
        }
    }
}
