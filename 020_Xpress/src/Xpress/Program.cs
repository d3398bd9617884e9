/*
 * Entry point that runs Velopack's startup hooks, then checks for updates synchronously before any
 * UI appears. If an update is found it is downloaded and applied with a restart. Update errors are
 * swallowed so the installed version still starts. CurrentVersion is set only for installed builds
 * and stays null otherwise.
 */
using System;
using NuGet.Versioning;
using Velopack;

namespace Xpress
{
    public class Program
    {
        public static NuGet.Versioning.SemanticVersion CurrentVersion;

        [STAThread]
        public static void Main(string[] args)
        {
            // Velopack's startup handling must run first, before any other app code.
            VelopackApp.Build().Run();

            // AllowVersionDowngrade lets the channel roll the install back to a lower version.
            var mgr = new Xpress472.XpressUpdateManager(new UpdateOptions { ExplicitChannel = null, AllowVersionDowngrade = true });
            if (mgr.IsInstalled)
            {
                CurrentVersion = NuGet.Versioning.SemanticVersion.Parse(Velopack.Locators.VelopackLocator.Current.CurrentlyInstalledVersion.ToString());
                try
                {
                    var newVersion = mgr.CheckForUpdatesAsync().GetAwaiter().GetResult();
                    if (newVersion != null)
                    {
                        // blocking
                        mgr.DownloadUpdatesAsync(newVersion).GetAwaiter().GetResult();
                        // Applies the downloaded update and restarts, so StartApp is not reached
                        // when this succeeds.
                        mgr.ApplyUpdatesAndRestart(newVersion);
                    }
                }
                catch (Exception)
                {
                    // Start the app with the installed version when no update can be fetched.
                }

                // start auto update every 30 seconds
                mgr.StartAutoUpdate(TimeSpan.FromSeconds(30));
            }

            StartApp();
        }

        [STAThread]
        public static void StartApp()
        {
            // The WPF application is created and run by hand here, so Main controls the order of
            // updating and starting the UI.
            var application = new Xpress472.App();
            application.InitializeComponent();
            application.Run();
        }
    }
}
