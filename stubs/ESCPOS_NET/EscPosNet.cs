// Stands in for the ESCPOS_NET library: NetworkPrinter writes the bytes it is given to a raw TCP
// printer at host:port, and the EPSON emitter builds the ESC/POS commands 006 calls.
using System;
using System.Net.Sockets;
using System.Text;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.PixelFormats;

namespace ESCPOS_NET
{
    public class NetworkPrinterSettings
    {
        /// <summary>"host:port" of the printer.</summary>
        public string ConnectionString { get; set; }
        public string PrinterName { get; set; }
    }

    public abstract class BasePrinter : IDisposable
    {
        protected abstract NetworkStream Stream { get; }
        public void Write(params byte[][] arrays)
        {
            foreach (var bytes in arrays) Stream.Write(bytes);
        }
        public abstract void Dispose();
    }

    /// <summary>Connects on the first write and keeps the connection until disposed.</summary>
    public class NetworkPrinter : BasePrinter
    {
        private readonly NetworkPrinterSettings _settings;
        private TcpClient _client;

        public NetworkPrinter(NetworkPrinterSettings settings) => _settings = settings;

        protected override NetworkStream Stream
        {
            get
            {
                if (_client == null)
                {
                    string s = _settings.ConnectionString;
                    int colon = s.LastIndexOf(':');
                    _client = new TcpClient(s[..colon], int.Parse(s[(colon + 1)..]));
                }
                return _client.GetStream();
            }
        }

        public override void Dispose() => _client?.Dispose();
    }
}

namespace ESCPOS_NET.Emitters
{
    public class EPSON
    {
        public byte[] Initialize() => new byte[] { 27, 64 };
        public byte[] PrintLine(string line) => Encoding.Latin1.GetBytes((line ?? "") + "\n");
        public byte[] FeedLines(int lines) => new byte[] { 27, 100, (byte)lines };
        public byte[] FullCut() => new byte[] { 29, 86, 0 };
        public byte[] CenterAlign() => new byte[] { 27, 97, 1 };
        public byte[] LeftAlign() => new byte[] { 27, 97, 0 };

        /// <summary>Raster image (GS v 0) of the dark pixels; the image is printed at its own size.</summary>
        public byte[] PrintImage(byte[] image, bool isHiDPI, bool isLegacy = false, int maxWidth = -1, int color = 1)
        {
            using var img = Image.Load<Rgba32>(image);
            int w = (img.Width + 7) / 8, h = img.Height;
            var data = new byte[8 + w * h];
            new byte[] { 29, 118, 48, 0, (byte)w, (byte)(w >> 8), (byte)h, (byte)(h >> 8) }.CopyTo(data, 0);
            for (int y = 0; y < h; y++)
                for (int x = 0; x < img.Width; x++)
                {
                    var p = img[x, y];
                    if (p.A > 128 && p.R * 299 + p.G * 587 + p.B * 114 < 128000) data[8 + y * w + x / 8] |= (byte)(0x80 >> (x % 8));
                }
            return data;
        }
    }
}
