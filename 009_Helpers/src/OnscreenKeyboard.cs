/*
 * Shows an on-screen keyboard, trying the touch keyboard (TabTip) first and falling back to
 * osk.exe. ShowReliable makes sure a TabTip process is running, asks it to toggle through the
 * ITipInvocation COM interface, then polls for the TabTip main window. If that window does not
 * appear within the timeout, osk.exe is launched instead. Failures at each step are swallowed so
 * the next step still runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Helpers
{
    public static partial class OnScreenKeyboard
    {
        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// Returns true when the TabTip window was found or osk.exe started without an exception.
        /// It does not check that the osk window actually appeared.
        /// </summary>
        public static async Task<bool> ShowReliable()
        {
            EnsureTabTipStarted();
            TryToggleTabTip();

            if (await WaitForTabTipAsync(1200))
                return true;

            return LaunchOsk();
        }

        private static void EnsureTabTipStarted()
        {
            // If any TabTip process already exists, nothing is started.
            if (Process.GetProcessesByName("TabTip").Any())
                return;

            // Picks the first candidate path that exists on disk. If none exists, TabTip is simply
            // not started.
            var tabTipPath =
                new[]
                {
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles),
                                 @"microsoft shared\ink\TabTip.exe"),
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFilesX86),
                                 @"microsoft shared\ink\TabTip.exe"),
                    @"C:\Program Files\Common Files\microsoft shared\ink\TabTip.exe",
                    @"C:\Program Files (x86)\Common Files\microsoft shared\ink\TabTip.exe"
                }.FirstOrDefault(File.Exists);

            if (tabTipPath != null)
            {
                try
                {
                    Process.Start(new ProcessStartInfo(tabTipPath) { UseShellExecute = true });
                }
                catch { }
            }
        }

        private static void TryToggleTabTip()
        {
            try
            {
                // If creation, the cast or Toggle throws, the catch skips ReleaseComObject and the
                // caller goes on to polling.
                var tip = new UIHostNoLaunch();
                ((ITipInvocation)tip).Toggle(GetDesktopWindow());
                Marshal.ReleaseComObject(tip);
            }
            catch { }
        }

        private static async Task<bool> WaitForTabTipAsync(int timeoutMs = 1200)
        {
            // Checks happen before each delay, so with the default 1200 ms the window is looked
            // for at 0, 40, … 1160 ms, which is 30 checks.
            const int step = 40;
            int waited = 0;

            while (waited < timeoutMs)
            {
                if (FindWindow("IPTip_Main_Window", null) != IntPtr.Zero)
                    return true;

                await Task.Delay(step);
                waited += step;
            }
            return false;
        }

        private static bool LaunchOsk()
        {
            try
            {
                var windows = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
                var sys32 = Path.Combine(windows, "System32");
                var sysnative = Path.Combine(windows, "Sysnative");

                var oskPath = Path.Combine(sys32, "osk.exe");
                // A 32-bit process on 64-bit Windows is redirected away from the real System32, so
                // Sysnative is tried there.
                if (!File.Exists(oskPath) && Environment.Is64BitOperatingSystem && !Environment.Is64BitProcess)
                    oskPath = Path.Combine(sysnative, "osk.exe");
                // As a last resort, the bare name is left for the shell to resolve.
                if (!File.Exists(oskPath))
                    oskPath = "osk.exe";

                Process.Start(new ProcessStartInfo(oskPath) { UseShellExecute = true });
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// COM interface used by TryToggleTabTip. Toggle receives the desktop window handle.
        /// </summary>
        [ComImport]
        [Guid("37c994e7-432b-4834-a2f7-dce1f13b834b")]
        [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface ITipInvocation
        {
            void Toggle(IntPtr hwnd);
        }
    }
}
