/*
 * Builds ESC/POS byte sequences in memory and sends them to a network printer over TCP. The
 * formatting, text and image methods only append to one shared byte list, in call order. Nothing
 * is sent until PrintDocument, which connects on first use and writes the whole list. Images are
 * loaded with ImageSharp, scaled down to the maximum dot width, reduced to one bit per pixel and
 * appended after a header that gives their size. Dispose releases the stream and the client.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Processing;
using SixLabors.ImageSharp.PixelFormats;

namespace PrinterApiLibary
{
    public class TcpEscPosPrinter : IEscPosPrinter, IDisposable
    {
        private readonly string _host;
        private readonly int _port;
        private TcpClient? _client;
        private NetworkStream? _stream;
        private readonly List<byte> _buffer = new List<byte>();

        private readonly Encoding _encoding;
        /// <summary>
        /// Largest image width in dots; wider images are scaled down to it in PrintImage.
        /// </summary>
        private readonly int _maxWidth;

        /// <summary>
        /// Sets how many dashes Separator writes.
        /// </summary>
        public int CharsPerLine { get; set; }

        public TcpEscPosPrinter(string host = "127.0.0.1", int port = 9100, int maxWidth = 384, int charsPerLine = 42)
        {
            _host = host;
            _port = port;
            _maxWidth = maxWidth;
            CharsPerLine = charsPerLine;

            // Code page 1252 is not among .NET Core's built-in encodings, so this registration
            // lets GetEncoding(1252) succeed instead of throwing.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            _encoding = Encoding.GetEncoding(1252);
        }

        public void Connect()
        {
            // Opens the connection synchronously; an unreachable host throws here.
            _client = new TcpClient(_host, _port);
            _stream = _client.GetStream();
        }

        public void InitializePrint() => _buffer.AddRange(new byte[] { 27, 64 });

        public void Append(string text)
        {
            // Each call encodes the text as code page 1252 and always ends it with a line feed.
            _buffer.AddRange(Encoding.GetEncoding(1252).GetBytes(text));
			NewLine();
		}

        public void Append(byte[] data) => _buffer.AddRange(data);

        /// <summary>
        /// Byte 10 is a line feed.
        /// </summary>
        public void NewLine() => _buffer.Add(10);

        public void NewLines(int count)
        {
            for (int i = 0; i < count; i++) NewLine();
        }

        public void AlignLeft() => _buffer.AddRange(new byte[] { 27, 97, 0 });
        public void AlignCenter() => _buffer.AddRange(new byte[] { 27, 97, 1 });
        public void AlignRight() => _buffer.AddRange(new byte[] { 27, 97, 2 });

        public void BoldMode(bool on) => _buffer.AddRange(new byte[] { 27, 69, (byte)(on ? 1 : 0) });

        public void DoubleWidth2() => _buffer.AddRange(new byte[] { 29, 33, 16 });

        public void DoubleHeight() => _buffer.AddRange(new byte[] { 29, 33, 1 });

        public void NormalWidth() => _buffer.AddRange(new byte[] { 29, 33, 0 });

        public void CondensedMode(bool on) => _buffer.AddRange(new byte[] { 27, 33, (byte)(on ? 1 : 0) });

        /// <summary>
        /// Because this goes through Append(string), a line feed follows the dashes; with
        /// CharsPerLine 42 that is 42 dashes and then byte 10.
        /// </summary>
        public void Separator() => Append(new string('-', CharsPerLine));

        public void FullPaperCut() => _buffer.AddRange(new byte[] { 29, 86, 0 });
        public void PartialPaperCut() => _buffer.AddRange(new byte[] { 29, 86, 1 });

        public void PrintImageBase64(string base64Data)
        {
            string cleanBase64 = base64Data;
            // Drops everything up to the first comma, so a data URL such as
            // "data:image/png;base64,..." can be passed unchanged.
            if (cleanBase64.Contains(","))
                cleanBase64 = cleanBase64.Substring(cleanBase64.IndexOf(",") + 1);

            // Invalid base64 throws FormatException here, outside PrintImage's try, so the caller
            // sees it.
            byte[] imageBytes = Convert.FromBase64String(cleanBase64);
            PrintImage(imageBytes);
        }

        public void PrintImage(byte[] imageBytes)
        {
            try
            {
                using var image = Image.Load<Rgba32>(imageBytes);
                PrintImage(image);
            }
            catch (Exception ex)
            {
                // Load or conversion failures are swallowed: the message goes to the console and a
                // placeholder line is printed in place of the image.
                Console.WriteLine("Error: " + ex.Message);
                Append("[Image error]");
            }
        }

        public void PrintImage(Image<Rgba32> image)
        {
            if (image.Width > _maxWidth)
            {
                // Height uses the same ratio to keep the aspect: 768x1000 with a maximum of 384
                // gives 0.5 and 384x500. Mutate resizes the caller's image in place.
                float ratio = (float)_maxWidth / image.Width;
                int newHeight = (int)(image.Height * ratio);
                image.Mutate(x => x.Resize(_maxWidth, newHeight));
            }

            var raster = ConvertToRaster(image);

            // Bytes per row, rounded up: a 100-dot row needs 13 bytes, and its last four bits are
            // padding.
            int width = (image.Width + 7) / 8;
            int height = image.Height;

            _buffer.Add(0x1D);
            _buffer.Add(0x76);
            _buffer.Add(0x30);
            _buffer.Add(0x00);
            // Width in bytes and height in dots, each written low byte first, so each must stay
            // below 65536.
            _buffer.Add((byte)(width & 0xFF));
            _buffer.Add((byte)((width >> 8) & 0xFF));
            _buffer.Add((byte)(height & 0xFF));
            _buffer.Add((byte)((height >> 8) & 0xFF));

            _buffer.AddRange(raster);
        }

        private byte[] ConvertToRaster(Image<Rgba32> image)
        {
            // Uses the same rounded-up row width as the header, so the data holds width times
            // height bytes.
            int width = (image.Width + 7) / 8;
            byte[] data = new byte[width * image.Height];

            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    var pixel = image[x, y];
                    // Luma below 128 counts as dark, but only for pixels more than half opaque;
                    // transparent pixels leave their bit 0.
                    bool isDark = (0.299f * pixel.R + 0.587f * pixel.G + 0.114f * pixel.B) < 128 && pixel.A > 128;
                    if (isDark)
                    {
                        // The leftmost pixel takes the highest bit: x=10 falls in byte 1 of its
                        // row, bit 5.
                        int index = y * width + x / 8;
                        int bit = 7 - (x % 8);
                        data[index] |= (byte)(1 << bit);
                    }
                }
            }
            return data;
        }

        public void PrintDocument()
        {
            // Later calls reuse the stream opened here.
            if (_stream == null) Connect();

            // The buffer is not cleared after writing, so a second call resends the same bytes
            // unless Clear runs first.
            _stream.Write(_buffer.ToArray(), 0, _buffer.Count);
            _stream.Flush();
        }

        public void Clear() => _buffer.Clear();

        public byte[] GetBuffer() => _buffer.ToArray();

        public void Dispose()
        {
            _stream?.Dispose();
            _client?.Dispose();
        }
    }
}
