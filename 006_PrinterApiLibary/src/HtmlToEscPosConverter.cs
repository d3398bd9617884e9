/*
 * Turns an HTML receipt into ESC/POS printer calls by walking the parsed DOM and mapping a small
 * set of tags and table-cell classes onto the injected printer. PrintHtmlReceipt parses the markup
 * and sets up the printer, then ProcessNode and ProcessElement recurse through each node. Tables,
 * images and center blocks produce output, while loose text outside them is skipped. Bold, double
 * size and center alignment are switched on around each piece of output and reset afterwards, so
 * later content returns to normal settings.
 */
using System.Collections.Generic;
using HtmlAgilityPack;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;

namespace PrinterApiLibary
{
    public class HtmlToEscPosConverter
    {
        private readonly IEscPosPrinter _printer;
        /// <summary>
        /// Characters per printed line, 42 unless given; PrintTwoColumn pads rows out to this
        /// width.
        /// </summary>
        private readonly int _lineWidth;

        public HtmlToEscPosConverter(IEscPosPrinter printer, int lineWidth = 42)
        {
            _printer = printer;
            _lineWidth = lineWidth;
        }

        /// <summary>
        /// Order matters: InitializePrint comes before any content, then the body (or the whole
        /// document when there is no body element) is walked, followed by three blank lines, a full
        /// cut and finally PrintDocument.
        /// </summary>
        public void PrintHtmlReceipt(string html)
        {
            var doc = new HtmlDocument();
            doc.LoadHtml(html);

            _printer.InitializePrint();
            var root = doc.DocumentNode.SelectSingleNode("//body") ?? doc.DocumentNode;
            ProcessNode(root);
            _printer.NewLines(3);
            _printer.FullPaperCut();
            _printer.PrintDocument();
        }

        private void ProcessNode(HtmlNode node)
        {
            foreach (var child in node.ChildNodes)
            {
                ProcessElement(child);
            }
        }

        /// <summary>
        /// Builds the two-byte ESC sequence that ProcessElement appends for each hr element; a new
        /// array is returned on every call.
        /// </summary>
        protected byte[] fullCut()
        {
            byte ESC = 0x1B;
            byte FullCut = 0x6D;
            List<byte> _out = new List<byte> { ESC, FullCut };
            return _out.ToArray();
        }


        private void ProcessElement(HtmlNode node)
        {
            // Names are lowercased so tags match regardless of case; HtmlAgilityPack names text
            // and comment nodes #text and #comment.
            switch (node.Name.ToLower())
            {
                case "hr":

                    _printer.Append(fullCut());
                    break;
                case "br":
                    _printer.NewLine();
                    break;
                case "img":
                    ProcessImage(node);
                    break;
                case "table":
                    ProcessTable(node);
                    break;
                case "center":
                    // Handle centered elements
                    var centerText = GetText(node);
                    if (!string.IsNullOrWhiteSpace(centerText))
                    {
                        _printer.AlignCenter();
                        _printer.Append(centerText);
                        _printer.AlignLeft();
                    }
                    break;
                case "div":
                case "span":
                case "body":
                case "#document":
                    ProcessNode(node);
                    break;
                case "style":
                // Loose text nodes are dropped, so text only reaches the printer through center
                // elements and table cells.
                case "#text":
                case "script":
                case "#comment":
                    // Ignore these nodes
                    break;
                // Unknown tags such as p or strong act as transparent containers whose children
                // are processed.
                default:
                    ProcessNode(node);
                    break;
            }
        }

        private void ProcessImage(HtmlNode img)
        {
            // Only data URIs with a base64 payload print; any other src, or a missing one,
            // produces no output.
            var src = img.GetAttributeValue("src", "");

            // Check for base64 encoded image
            var base64Match = Regex.Match(src, @"data:image/[^;]+;base64,(.+)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (base64Match.Success)
            {
                // Singleline lets the capture run across newlines, and stripping whitespace lets a
                // payload wrapped over several lines decode as one string.
                string base64 = Regex.Replace(base64Match.Groups[1].Value, @"\s", ""); // Remove whitespace

                _printer.AlignCenter();
                _printer.PrintImageBase64(base64);
                _printer.AlignLeft();
            }
        }

        /// <summary>
        /// Rows are found with a descendant search, so rows of nested tables print here too, each
        /// handled on its own.
        /// </summary>
        private void ProcessTable(HtmlNode table)
        {
            // Check if this is a subtitle table
            bool isSubtitle = table.GetAttributeValue("class", "").Contains("subtitle");

            // Process each row
            var rows = table.SelectNodes(".//tr") ?? Enumerable.Empty<HtmlNode>();
            foreach (var row in rows)
            {
                ProcessTableRow(row, table);
            }
        }

        private void ProcessTableRow(HtmlNode row, HtmlNode table)
        {
            // Only the first cell's class and colspan choose the layout, and classes match as
            // substrings, so leftNoWidth also counts as left.
            var cells = row.SelectNodes(".//td")?.ToList();
            if (cells == null || cells.Count == 0) return;

            string cellClass = cells[0].GetAttributeValue("class", "");
            string colspan = cells[0].GetAttributeValue("colspan", "");

            // Check for special formatting
            bool isLeftColumn = cellClass.Contains("left") || cellClass.Contains("amountLeft") ||
                               cellClass.Contains("emv_key") || cellClass.Contains("leftNoWidth") ||
                               cellClass.Contains("left_dcc");
            bool isCenter = cellClass.Contains("center") || cellClass.Contains("subtitle") ||
                           cellClass.Contains("nfi") || cellClass.Contains("dcc_disclaimer");
            bool isSubtitle = cellClass.Contains("subtitle");
            bool isNfi = cellClass.Contains("nfi");
            // A row spans only when its single cell has colspan exactly "2".
            bool isSpanning = colspan == "2" && cells.Count == 1;
            // Bold is detected by a literal <strong> in the row markup and is switched off at the
            // end whichever branch ran.
            bool isEmphasized = row.InnerHtml.Contains("<strong>");

            // Apply formatting
            if (isEmphasized)
            {
                _printer.BoldMode(true);
            }

            // The left-column test runs before the centered one, so a cell matching both prints as
            // two columns; a left class with fewer than two cells falls through to the other
            // branches.
            if (isLeftColumn && cells.Count >= 2)
            {
                // Two column layout
                string left = GetText(cells[0]);
                string right = GetText(cells[1]);

                // A row whose two cells are both empty prints nothing.
                if (!string.IsNullOrEmpty(left) || !string.IsNullOrEmpty(right))
                {
                    bool isEmvKey = cellClass.Contains("emv_key");
                    PrintTwoColumn(left, right, isEmvKey ? 0.3 : 0.5);
                }
            }
            else if (isCenter || isSpanning)
            {
                // Centered or spanning content
                string content = string.Join(" ", cells.Select(GetText).Where(t => !string.IsNullOrEmpty(t)));
                if (!string.IsNullOrEmpty(content))
                {
                    // Apply text size formatting
                    if (isNfi)
                    {
                        // When a class contains both nfi and subtitle, nfi wins and gives double
                        // width and height.
                        _printer.DoubleWidth2();
                        _printer.DoubleHeight();
                    }
                    else if (isSubtitle)
                    {
                        _printer.DoubleWidth2();
                    }

                    _printer.AlignCenter();
                    // Cell texts were joined with single spaces after dropping empty ones, so
                    // cells "Thank", "" and "you" print "Thank you".
                    _printer.Append(content);
                    _printer.AlignLeft();

                    // Reset text size
                    if (isNfi || isSubtitle)
                    {
                        _printer.NormalWidth();
                    }
                }
            }
            else
            {
                // Single column or multiple columns without special layout
                string content = string.Join(" ", cells.Select(GetText).Where(t => !string.IsNullOrEmpty(t)));
                if (!string.IsNullOrEmpty(content))
                {
                    _printer.Append(content);
                }
            }

            if (isEmphasized)
            {
                _printer.BoldMode(false);
            }
        }

        /// <summary>
        /// Puts the left text at the start and the right text at the end by filling the gap with
        /// spaces. With width 42, "Total" and "12.50" get 32 spaces for a 42-character line; if
        /// both texts together reach 42 or more, one space is kept and the line runs past the
        /// width.
        /// </summary>
        private void PrintTwoColumn(string left, string right, double leftRatio = 0.5)
        {
            int totalWidth = _lineWidth;
            int combinedLen = left.Length + right.Length;
            int spaces = totalWidth - combinedLen;
            if (spaces < 1) spaces = 1;

            string line = left + new string(' ', spaces) + right;
            _printer.Append(line);
        }

        /// <summary>
        /// Collapses each whitespace run to one space, decodes entities, then trims, so a
        /// newline-indented "Fee &amp;amp; tax" becomes "Fee &amp; tax".
        /// </summary>
        private string GetText(HtmlNode node) =>
            WebUtility.HtmlDecode(Regex.Replace(node.InnerText, @"\s+", " ")).Trim();
    }
}
