using System.Drawing;
using System.Windows.Forms;

namespace Elterex.Pay.Pos.Helpers
{
    internal static partial class PrimitiveTypesHelpers
    {
        /// <summary>
        /// Height of the text wrapped at the given width.
        /// </summary>
        public static int GetHeight(string text, Font font, int width)
        {
            return TextRenderer.MeasureText(text, font, new Size(width, 0), TextFormatFlags.WordBreak).Height;
        }
    }
}
