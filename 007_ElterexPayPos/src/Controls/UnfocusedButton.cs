/*
 * A button that never draws focus cues and never shows as the form's default button, keeping a
 * one-pixel flat border instead.
 */
using System.Windows.Forms;

namespace Elterex.Pay.Pos.Controls
{
    public class UnfocusedButton : Button
    {
        protected override bool ShowFocusCues
        {
            get { return false; }
        }

        public override void NotifyDefault(bool value)
        {
            FlatAppearance.BorderSize = 1;
            base.NotifyDefault(false);
        }
    }
}
