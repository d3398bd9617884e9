/*
 * Adapts the ESC_POS_USB_NET Printer class to IEscPosPrinter, so it can stand in for the TCP
 * printer. Nearly every method forwards directly to the wrapped Printer. Base64 images are decoded
 * into a System.Drawing Bitmap, reduced to pure black and white, and handed to the library's Image
 * method.
 */
using ESC_POS_USB_NET.Printer;
using ESC_POS_USB_NET.Enums;
using System.IO;
using System.Drawing;
using System.Text;
using System;
using System.Drawing.Imaging;

namespace PrinterApiLibary
{
    public class UsbEscPosPrinter : IEscPosPrinter
    {
        private readonly Printer _printer;

        /// <summary>
        /// Runs once before first use, so code-page encodings such as the default IBM437 can be
        /// resolved when Printer is constructed.
        /// </summary>
        static UsbEscPosPrinter()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        public UsbEscPosPrinter(Printer printer)
        {
            _printer = printer;
        }

        public UsbEscPosPrinter(string printerName, string encoding = "IBM437")
        {
            _printer = new Printer(printerName, encoding);
        }

        /// <summary>
        /// Gives callers direct access to the wrapped Printer.
        /// </summary>
        public Printer UnderlyingPrinter => _printer;

        public void Append(string text) => _printer.Append(text);
        public void Append(byte[] data) => _printer.Append(data);
        public void NewLine() => _printer.NewLine();
        public void NewLines(int count) => _printer.NewLines(count);

        public void AlignLeft() => _printer.AlignLeft();
        public void AlignCenter() => _printer.AlignCenter();
        public void AlignRight() => _printer.AlignRight();

        public void BoldMode(bool on) => _printer.BoldMode(on ? PrinterModeState.On : PrinterModeState.Off);
        public void CondensedMode(bool on) => _printer.CondensedMode(on ? PrinterModeState.On : PrinterModeState.Off);

        public void DoubleWidth2() => _printer.DoubleWidth2();
        /// <summary>
        /// Sends the raw bytes 29 33 1, the same bytes the TCP printer uses for double height.
        /// </summary>
        public void DoubleHeight() => _printer.Append(new byte[] { 29, 33, 1 });
        public void NormalWidth() => _printer.NormalWidth();

        public void Separator() => _printer.Separator('-');

        public void FullPaperCut() => _printer.FullPaperCut();
        public void PartialPaperCut() => _printer.PartialPaperCut();

        public void InitializePrint() => _printer.InitializePrint();
        public void PrintDocument() => _printer.PrintDocument();
        public void Clear() => _printer.Clear();

        public void PrintImageBase64(string base64Data)
        {
            string cleanBase64 = base64Data;
            // Strips a data URL prefix up to the first comma, as the TCP printer does.
            if (cleanBase64.Contains(","))
                cleanBase64 = cleanBase64.Substring(cleanBase64.IndexOf(",") + 1);

            byte[] imageBytes = Convert.FromBase64String(cleanBase64);
            using var ms = new MemoryStream(imageBytes);
            using var original = new Bitmap(ms);
            // These using declarations dispose the stream and both bitmaps when the method
            // returns, after Image has run.
            using var monochrome = ConvertToMonochrome(original);
            _printer.Image(monochrome);
        }
        
        private Bitmap ConvertToMonochrome(Bitmap source)
        {
            // Uses the same threshold as the TCP printer: luma below 128 with alpha above 128
            // becomes black, and everything else white. No resizing happens here, and each pixel
            // is read with GetPixel.
            var bitmap = new Bitmap(source.Width, source.Height, PixelFormat.Format24bppRgb);
            for (int y = 0; y < source.Height; y++)
            {
                for (int x = 0; x < source.Width; x++)
                {
                    Color pixel = source.GetPixel(x, y);
                    bool isDark = (0.299f * pixel.R + 0.587f * pixel.G + 0.114f * pixel.B) < 128 && pixel.A > 128;
                    bitmap.SetPixel(x, y, isDark ? Color.Black : Color.White);
                }
            }
            return bitmap;
        }
    }
}
