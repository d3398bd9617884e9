/*
 * Shows HoverImage as the button's background while the mouse is over it and puts the earlier
 * image back on leave. The constructor wires both handlers, which share _backgroundImage.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System;

namespace Elterex.Pay.Pos.Controls
{
    public class ImageButton : Button
    {
        /// <summary>
        /// These attributes list the property in the designer's property grid under Appearance.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Always)]
        [Browsable(true)]
        [Category("Appearance")]
        [Description("Background image displayed when the button is in hover state.")]
        public Image HoverImage { get; set; }

        private Image _backgroundImage;

        public ImageButton()
        {
            MouseEnter += ImageButton_MouseEnter;
            MouseLeave += ImageButton_MouseLeave;
        }

        private void ImageButton_MouseEnter(object sender, EventArgs e)
        {
            if (HoverImage != null)
            {
                // Saved for MouseLeave; if HoverImage becomes null while hovering, leave skips the
                // restore and the hover image stays.
                _backgroundImage = BackgroundImage;
                BackgroundImage = HoverImage;
            }
        }

        private void ImageButton_MouseLeave(object sender, EventArgs e)
        {
            if (HoverImage != null)
            {
                BackgroundImage = _backgroundImage;
            }
        }
    }
}
