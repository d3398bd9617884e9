/*
 * Sends receipts to a network ESC/POS printer through ESCPOS_NET. Each print method first writes
 * Initialize, then its content, then three feed lines and a full cut, and it sends every command
 * as soon as it is built. The EPSON emitter only builds byte commands. The NetworkPrinter owned by
 * this class transmits them and is released in Dispose. Signature images are decoded from base64,
 * shrunk to the receipt width with ImageSharp and re-encoded as PNG before printing.
 */
using ESCPOS_NET;
using ESCPOS_NET.Emitters;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;
using System;
using System.IO;
using System.Linq;

namespace PrinterApiLibary
{
    public class VerifoneReceiptPrinter : IDisposable
    {
        private readonly BasePrinter _printer;
        private readonly EPSON _emitter;
        private bool _disposed;
        private readonly int _receiptWidthPixels;

        /// <summary>
        /// Host and port are joined as "host:port". receiptWidthPixels, 384 by default, caps the
        /// signature image width.
        /// </summary>
        public VerifoneReceiptPrinter(string host, int port, int receiptWidthPixels = 384)
        {
            _printer = new NetworkPrinter(new NetworkPrinterSettings()
            {
                ConnectionString = host + ":" + port,
                PrinterName = "EscPosEmulator"
            });
            _emitter = new EPSON();
            _receiptWidthPixels = receiptWidthPixels;
        }

        public void PrintReceipt(string text)
        {
            _printer.Write(_emitter.Initialize());

            // Splitting on '\n' and then trimming '\r' handles both LF and CRLF text; a trailing
            // newline yields one extra empty printed line.
            foreach (var line in text.Split('\n'))
            {
                _printer.Write(_emitter.PrintLine(line.TrimEnd('\r')));
            }

            _printer.Write(_emitter.FeedLines(3));
            _printer.Write(_emitter.FullCut());
        }

        public void PrintImageReceipt(byte[] pngBytes)
        {
            _printer.Write(_emitter.Initialize());
            _printer.Write(_emitter.CenterAlign());
            _printer.Write(_emitter.PrintImage(pngBytes, true, false, -1, 1));
            _printer.Write(_emitter.FeedLines(3));
            _printer.Write(_emitter.FullCut());
        }

        public void PrintReceiptWithSignature(string receiptText, string signatureBase64)
        {
            _printer.Write(_emitter.Initialize());

            foreach (var line in receiptText.Split('\n'))
            {
                _printer.Write(_emitter.PrintLine(line.TrimEnd('\r')));
            }

            if (!string.IsNullOrEmpty(signatureBase64))
            {
                try
                {
                    string base64String = signatureBase64;
                    // Drops a data-URI prefix such as "data:image/png;base64," by keeping only the
                    // text after the first comma.
                    if (base64String.Contains(","))
                    {
                        base64String = base64String.Substring(base64String.IndexOf(",") + 1);
                    }

                    byte[] imageBytes = Convert.FromBase64String(base64String);
                    using (var image = Image.Load<SixLabors.ImageSharp.PixelFormats.Rgba32>(imageBytes))
                    {
                        if (image.Width > _receiptWidthPixels)
                        {
                            // Only wider images are shrunk, and the aspect ratio is kept: 768x200
                            // at width 384 gives scale 0.5 and height 100.
                            float scale = (float)_receiptWidthPixels / image.Width;
                            int newHeight = (int)(image.Height * scale);
                            image.Mutate(x => x.Resize(_receiptWidthPixels, newHeight));
                        }

                        using (var ms = new MemoryStream())
                        {
                            image.SaveAsPng(ms);

                            _printer.Write(_emitter.CenterAlign());
                            _printer.Write(_emitter.PrintLine("Signature:"));
                            _printer.Write(_emitter.PrintImage(ms.ToArray(), true, false, -1, 1));
                            _printer.Write(_emitter.LeftAlign());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A bad base64 string or image is printed as an error line instead of being
                    // thrown, so the receipt is still fed and cut.
                    _printer.Write(_emitter.PrintLine("[Signature error: " + ex.Message + "]"));
                }
            }

            _printer.Write(_emitter.FeedLines(3));
            _printer.Write(_emitter.FullCut());
        }

        public void Dispose()
        {
            // The _disposed flag makes repeated Dispose calls no-ops.
            if (!_disposed)
            {
                _printer?.Dispose();
                _disposed = true;
            }
        }
    }
}
