// Stands in for the ESC_POS_USB_NET library: the members 006 and 020 call build the ESC/POS bytes
// in a buffer, and PrintDocument hands the job to the printer. A Windows queue can't be had here,
// so every printer name maps to one sink: the environment variable ESC_POS_PRINTER gives
// "host:port" (a raw TCP printer, such as stubs/ReceiptPrinter) or a file path the job is appended
// to; unset, it is 127.0.0.1:9100.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Text;
using ESC_POS_USB_NET.Enums;

namespace ESC_POS_USB_NET.Enums
{
    public enum PrinterModeState { On, Off }
}

namespace ESC_POS_USB_NET.Printer
{
    public class Printer
    {
        private readonly List<byte> _buffer = new();
        private readonly Encoding _encoding;

        /// <summary>Characters on a line of the receipt roll in the normal font.</summary>
        private const int Columns = 48;

        public Printer(string printerName, string codepage = "IBM437")
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            _encoding = Encoding.GetEncoding(codepage);
        }

        public void Append(string value) { Append(_encoding.GetBytes(value ?? "")); NewLine(); }
        public void Append(byte[] value) => _buffer.AddRange(value);
        public void NewLine() => _buffer.Add(10);
        public void NewLines(int lines) { for (int i = 0; i < lines; i++) NewLine(); }
        public void Lines(int lines) => NewLines(lines);
        public void Separator(char c = '-') => Append(new string(c, Columns));

        public void InitializePrint() => Append(new byte[] { 27, 64 });
        public void AlignLeft() => Append(new byte[] { 27, 97, 0 });
        public void AlignCenter() => Append(new byte[] { 27, 97, 1 });
        public void AlignRight() => Append(new byte[] { 27, 97, 2 });
        public void BoldMode(PrinterModeState state) => Append(new byte[] { 27, 69, On(state) });
        public void CondensedMode(PrinterModeState state) => Append(new byte[] { 27, 33, On(state) });
        public void ExpandedMode(PrinterModeState state) => Append(new byte[] { 29, 33, (byte)(On(state) * 16) });
        public void DoubleWidth2() => Append(new byte[] { 29, 33, 16 });
        public void NormalWidth() => Append(new byte[] { 29, 33, 0 });
        public void FullPaperCut() => Append(new byte[] { 29, 86, 0 });
        public void PartialPaperCut() => Append(new byte[] { 29, 86, 1 });
        private static byte On(PrinterModeState state) => (byte)(state == PrinterModeState.On ? 1 : 0);

        /// <summary>Raster image (GS v 0): a pixel is printed where it is dark.</summary>
        public void Image(Bitmap image)
        {
            int w = (image.Width + 7) / 8, h = image.Height;
            Append(new byte[] { 29, 118, 48, 0, (byte)w, (byte)(w >> 8), (byte)h, (byte)(h >> 8) });
            var data = new byte[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < image.Width; x++)
                    if (image.GetPixel(x, y).GetBrightness() < 0.5f) data[y * w + x / 8] |= (byte)(0x80 >> (x % 8));
            Append(data);
        }

        /// <summary>Hands the buffer to the printer, as one job; the buffer stays until Clear.</summary>
        public void PrintDocument()
        {
            string target = Environment.GetEnvironmentVariable("ESC_POS_PRINTER") ?? "127.0.0.1:9100";
            int colon = target.LastIndexOf(':');
            if (colon > 0 && int.TryParse(target[(colon + 1)..], out int port))
            {
                using var client = new TcpClient(target[..colon], port);
                client.GetStream().Write(_buffer.ToArray());
            }
            else
            {
                using var file = new FileStream(target, FileMode.Append);
                file.Write(_buffer.ToArray());
            }
        }

        /// <summary>A receipt of its own: the text between a reset and, with cut, a cut.</summary>
        public void AddHeaderFooter(string text, bool cut)
        {
            InitializePrint();
            Append(text);
            if (cut) { NewLines(3); FullPaperCut(); }
        }

        public void Print() => PrintDocument();
        public void Clear() => _buffer.Clear();
    }
}
