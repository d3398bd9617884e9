// Stands in for the Zen.Barcode library: Code 128 (with its check digit) drawn as a black-on-white
// image, the bars encoded by ZXing.Net.
using System.Drawing;
using ZXing;
using ZXing.OneD;

namespace Zen.Barcode
{
    public static class BarcodeDrawFactory
    {
        public static Code128BarcodeDraw Code128WithChecksum { get; } = new();
    }

    public class Code128BarcodeDraw
    {
        /// <summary>One pixel per module, maxBarHeight pixels high, with the quiet zones.</summary>
        public Image Draw(string text, int maxBarHeight)
        {
            var bars = new Code128Writer().encode(text, BarcodeFormat.CODE_128, 0, maxBarHeight);
            var image = new Bitmap(bars.Width, bars.Height);
            for (int x = 0; x < bars.Width; x++)
                for (int y = 0; y < bars.Height; y++)
                    image.SetPixel(x, y, bars[x, y] ? Color.Black : Color.White);
            return image;
        }
    }
}
