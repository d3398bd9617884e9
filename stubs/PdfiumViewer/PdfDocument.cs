// Stand-in for the PdfiumViewer library (not served; it renders through the native Pdfium).
// PdfDocument holds the PDF's bytes; its print document sends one page per page the PDF declares,
// each drawn blank, since no PDF renderer can be had here.
using System;
using System.Drawing.Printing;
using System.IO;
using System.Text.RegularExpressions;

namespace PdfiumViewer
{
    public enum PdfPrintMode { CutMargin, ShrinkToMargin }

    public class PdfPrintSettings
    {
        public PdfPrintSettings(PdfPrintMode mode) => Mode = mode;
        public PdfPrintMode Mode { get; }
    }

    public sealed class PdfDocument : IDisposable
    {
        private readonly byte[] _data;

        private PdfDocument(byte[] data) => _data = data;

        public static PdfDocument Load(Stream stream)
        {
            var copy = new MemoryStream();
            stream.CopyTo(copy);
            return new PdfDocument(copy.ToArray());
        }

        public int PageCount => Math.Max(1, Regex.Matches(System.Text.Encoding.Latin1.GetString(_data), @"/Type\s*/Page\b").Count);

        public PrintDocument CreatePrintDocument(PdfPrintSettings settings)
        {
            var document = new PrintDocument();
            var page = 0;
            document.BeginPrint += (_, _) => page = 0;
            document.PrintPage += (_, e) => e.HasMorePages = ++page < PageCount;
            return document;
        }

        public void Dispose() { }
    }
}
