/*
 * A TextBox for touch screens. Lifting a touch focuses it, and each key press starts the Windows
 * on-screen keyboard executable with the runas verb, which requests elevation.
 */
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;

namespace Xpress.Util
{
    public class XPressTextBox : TextBox
    {
        public XPressTextBox()
        {
            // Despite the handler's name, it is attached to TouchUp, not to touch capture.
            TouchUp += TouchEnabledTextBox_GotTouchCapture;
        }

        private void TouchEnabledTextBox_GotTouchCapture(object sender, TouchEventArgs e)
        {
            Focus();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            var exe = @"c:\windows\system32\osk.exe";
            var process = new Process
            {
                StartInfo = {
                    FileName = exe,
                    UseShellExecute = true,
                    Verb = "runas"
                }
            };
            process.Start();

        }
    }
}
