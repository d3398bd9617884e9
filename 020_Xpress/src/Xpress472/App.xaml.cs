/*
 * Starts the POS as a single instance and keeps it updated and running. The constructor starts a
 * background update check every 60 seconds. At startup a named mutex lets only the first process
 * open the main window, and later processes shut down at once. Unhandled UI-thread exceptions are
 * shown in an error dialog, logged and marked handled, and on exit the line display and mutex are
 * released.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using NuGet.Versioning;
using Helpers;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using Velopack;
using Velopack.Locators;
using Velopack.Sources;

namespace Xpress472
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private Mutex _mutex;
        private XpressUpdateManager _updateManager;
        private const string AppName = "XpressPOS";

        public App()
        {
            // Downgrades are allowed here, though the update loop itself acts only on releases
            // newer than the running one.
            _updateManager = new XpressUpdateManager(new UpdateOptions { AllowVersionDowngrade = true, ExplicitChannel = null });
            _updateManager.StartAutoUpdate(TimeSpan.FromSeconds(60));
        }

        private void XPressPOS_Startup(object sender, StartupEventArgs e)
        {
            // The first process owns the mutex named by AppName. isNewInstance is false when
            // another process already holds it, and that second process disposes its handle and
            // exits before any window is created.
            _mutex = new Mutex(true, AppName, out var isNewInstance);
            if (!isNewInstance)
            {
                _mutex.Dispose();
                _mutex = null;
                Current.Shutdown();
                return;
            }

            var is64BitOs = Environment.Is64BitProcess;
            // StartupUri is set here, after the instance check, so a second instance never opens
            // MainWindow.
            StartupUri = new Uri("MainWindow.xaml", UriKind.Relative);
            Current.Dispatcher.UnhandledException += OnDispatcherUnhandledException;
            LineDisplay.GetDisplay("LineDisplay");
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            var xpressDialog = new DialogPrompt(string.Format("{0}", e.Exception.Message), MessageType.Error, MessageButtons.Ok);
            xpressDialog.ShowDialog();

            // if the log4j isn't null, log it
            if (Globals.log4j != null)
            {
                var row = "";
                var filename = "";
                try
                {
                    // The top frame's file and line come from debug symbols. Without them
                    // GetFileName returns null and the ToString call throws; the catch swallows it
                    // and only the message is logged.
                    filename = new System.Diagnostics.StackTrace(e.Exception, true).GetFrame(0).GetFileName().ToString();
                    row = new System.Diagnostics.StackTrace(e.Exception, true).GetFrame(0).GetFileLineNumber().ToString();
                }
                catch { }

                Globals.log4j.Log(e.Exception.Message);

                if (row != "" && filename != "")
                {
                    Globals.log4j.Log($"{filename}" + "; line " + $"{row}");
                }
            }

            // Marking the exception handled keeps the application running after the dialog.
            e.Handled = true;
        }

        private void App_OnExit(object sender, ExitEventArgs e)
        {
            LineDisplay.GetDisplay("LineDisplay")?.Dispose();

            // _mutex is null in a process that lost the instance check, so the null-conditional
            // calls skip it there.
            _mutex?.ReleaseMutex();
            _mutex?.Dispose();
        }

        public static void LoadAllReferencedAssemblies()
        {
        }
    }
}
