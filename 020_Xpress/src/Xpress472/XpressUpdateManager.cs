/*
 * Checks a fixed release source for application updates in a background loop, downloads newer
 * releases and asks the user on the UI thread whether to restart into them. Checks return null
 * when the app is not an installed copy, so the loop does nothing there.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Velopack;
using PosExecutable.Controls.Base;
using Velopack.Locators;
using Velopack.Sources;

namespace Xpress472;

public class XpressUpdateManager : UpdateManager
{
    public string CurrentChannel => Channel;

    public XpressUpdateManager(UpdateOptions options = null, IVelopackLocator locator = null)
        : base("https://updates.example/releases", options, locator)
    {
    }

    public XpressUpdateManager(IUpdateSource source, UpdateOptions options = null, IVelopackLocator locator = null)
        : base(source, options, locator)
    {
    }

    public override Task<UpdateInfo> CheckForUpdatesAsync()
    {
        // Outside an installed copy no check is made, and null means no update.
        if (!IsInstalled)
        {
            return Task.FromResult<UpdateInfo>(null);
        }

        return base.CheckForUpdatesAsync();
    }

    public void StartAutoUpdate(TimeSpan? interval = null)
    {
        // Fire-and-forget: the loop runs on a thread-pool thread for the life of the process, and
        // the interval defaults to ten minutes.
        _ = Task.Run(() => Loop(interval ?? TimeSpan.FromMinutes(10)));
    }

    private async Task Loop(TimeSpan interval)
    {
        var currentVersion = CurrentVersion;

        while (true)
        {
            try
            {
                if (IsInstalled)
                {
                    var info = await CheckForUpdatesAsync();

                    // New update found and not yet downloaded - download in background
                    if (info != null && info.TargetFullRelease.Version > currentVersion)
                    {
                        await DownloadUpdatesAsync(info);

                        // currentVersion moves to the downloaded release, so each release is
                        // downloaded and offered only once: running 1.2.0 with 1.3.0 available
                        // downloads it and sets currentVersion to 1.3.0, and the next check finds
                        // nothing newer.
                        currentVersion = info.TargetFullRelease.Version;

                        // The prompt is a WPF window, so it is shown through the UI dispatcher;
                        // choosing Yes applies the update and restarts.
                        await Application.Current.Dispatcher.InvokeAsync(() =>
                        {
                            var result = new DialogPrompt("Uppfærsla er tilbúin.\r\nEndurræsa strax?", MessageType.Info, MessageButtons.YesNo, false).ShowDialog();

                            if (result == true)
                            {
                                ApplyUpdatesAndRestart(info);
                            }
                        });
                    }
                }
            }
            catch { }

            // Any failure in the check, download or prompt is swallowed, and the loop waits one
            // interval and tries again.
            await Task.Delay(interval);
        }
    }
}
