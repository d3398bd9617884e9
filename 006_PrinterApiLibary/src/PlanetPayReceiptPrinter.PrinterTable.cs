/*
 * Prints PlanetPay receipts and a fixed bilingual terminal notice, and lays text out as
 * fixed-width table rows for receipt printers. PrinterColumn stores one column's cells, with the
 * header at index 0, and wraps and pads each cell to its width. PrinterTable owns the columns and
 * fits their widths within the line width. It asks each column for the wrapped pieces of a row and
 * stitches them side by side into full-width strings. AppendToPrinter then sends those rows to a
 * printer. Add every column before any line, so each column has an entry at every row index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Web;
using ESC_POS_USB_NET.Printer;
using Helpers;

namespace PrinterApiLibary;

internal partial class PlanetPayReceiptPrinter : DocumentPrinter
{
    private static Tuple<int, int> AmountLen => new(19, 35);

    /// <summary>
    /// Builds the receipt text from the organization info, locale, test flag, receipt data and the
    /// locale code below, sets it as header/footer on a printer for the named device, and prints it
    /// at once.
    /// </summary>
    public static void PrintTransactionReceipt(PlanetPayCom planetPayCom, PrinterInfo info, dynamic receiptInformation,
        bool test)
    {
        var printer = new Printer(info.PrinterName);
        // Joins the culture's country and language abbreviations with a hyphen into the locale
        // code handed to the receipt text builder.
        var sv = string.Concat(info.Locale.CurrentCulture.GetCountryAbbreviation(), "-",
            info.Locale.CurrentCulture.GetLanguageAbbreviation());
        printer.AddHeaderFooter(Create.GetTransactionTextPlanet(info.OrganizationInfo, planetPayCom, info.Locale, test,
            sv, receiptInformation), true);
        printer.Print();
    }

    public static void ReportHasCode52(PlanetPayCom planetPayCom, PrinterInfo info)
    {
        var text = $@"Vennligst KONTAKT TERMINALEIER umiddelbart
Ta ALDRI høyde for bare Visa/Mastercard show i terminalen.

Terminalen avviser alle Visa/Mastercard oppslag til terminalen er BRUKERINFO gjennomført /registrert.

Endre / legg til nye kontoer krever ikke oppslag på Visa/Mastercard og en fullstendig løsning kan da gis til våre kunder.

Dette er en fremmed operasjon som TYPE = 22 er forbudt. Terminal må ikke være koblet til PlanetPay inntil brukerinfo kontekst utveksling er vellykket komplett.


Please contact the terminal owner immediately.
Never take raise for just Visa/Mastercard show in the terminal.

The terminal rejects all Visa/Mastercard lookups to the terminal is user information completed/registered.

Changing/adding new accounts does not require lookup of Visa/Mastercard and a complete solution can then be given to our customers.

This is an alien operation like TYPE = 22 is prohibited. Terminal must not be connected to PlanetPay until user information context exchange is successful complete.";
        Printer printer = new(info.PrinterName);
        printer.Append("");
        printer.Lines(1);
        // The notice is split into chunks of at most 72 characters, and the cross image is printed
        // before each chunk.
        var splitText = text.Wrapping(72);
        foreach (var split in splitText)
        {
            printer.Append(PlanetPayMessages.ImageCheckCross);
            printer.Lines(1);
            printer.Append(split);
            printer.Lines(2);
        }
        // Feeds five blank lines after the last chunk, then cuts the paper fully and sends the
        // job.
        printer.Lines(5);
        printer.FullPaperCut();
        printer.Print();
    }

    public static void ReportLine(PlanetPayCom planetPayCom, PrinterInfo info)
    {
        Printer printer = new(info.PrinterName);
        printer.Print();
    }
}


public enum HorizontalAlignment { None, Left, Right }

public class PrinterColumn
{
    /// <summary>
    /// Index 0 always holds the header, and each AddLine call appends one cell, so row n of the
    /// table is lines[n].
    /// </summary>
    public readonly List<string> lines;
    public readonly char padding;
    public readonly char margin;
    public readonly string header;
    public int columnWidth;
    public readonly int counterSpacing;
    public int stringWidth;
    public readonly bool rightAdjust;
    public readonly bool bottomAdjust;
    private readonly bool _addSeparator;
    private readonly char _trailingPadding;

    public PrinterColumn(string header, int columnWidth, char margin = ' ', int counterSpacing = 0,
        int stringWidth = 0, bool rightAdjust = false, char padding = ' ', bool bottomAdjust = false,
        bool addSeparator = false, char trailingPadding = ' ')
    {
        lines = new List<string> { header };
        this.header = header;
        this.columnWidth = columnWidth;
        this.margin = margin;
        // A zero or too-large text width falls back to the column width minus the spacing:
        // columnWidth 10 with counterSpacing 3 gives stringWidth 7.
        if (stringWidth == 0 || stringWidth > columnWidth)
        {
            stringWidth = columnWidth - counterSpacing;
        }

        // Shrinks the spacing so text plus spacing fits the column: columnWidth 10, stringWidth 9,
        // counterSpacing 3 leaves counterSpacing 1.
        if (stringWidth + counterSpacing > columnWidth)
        {
            counterSpacing = columnWidth - stringWidth;
        }

        this.counterSpacing = counterSpacing;
        this.stringWidth = stringWidth;
        this.rightAdjust = rightAdjust;
        this.padding = padding;
        this.bottomAdjust = bottomAdjust;
        _addSeparator = addSeparator;
        _trailingPadding = trailingPadding;
    }

    /// <summary>padLeft is rightAdjust: the text is padded on the left.</summary>
    public PrinterColumn(string header, int columnWidth, char margin, bool padLeft)
        : this(header, columnWidth, margin, 0, 0, padLeft)
    {
    }

    /// <summary>Right alignment pads the text on the left, as padLeft does.</summary>
    public PrinterColumn(string header, int columnWidth, char margin, HorizontalAlignment alignment,
        int stringWidth = 0, bool padLeft = false)
        : this(header, columnWidth, margin, 0, stringWidth, padLeft || alignment == HorizontalAlignment.Right)
    {
    }

    /// <summary>
    /// Gives a run of spaces as wide as the column, used to fill rows where this column has fewer
    /// wrapped pieces than its neighbours.
    /// </summary>
    public string EmptyInnerLine()
    {
        var s = "";
        if (!rightAdjust)
        {
            return s
                .PadRight(stringWidth)
                .PadLeft(stringWidth + counterSpacing)
                .PadRight(columnWidth);
        }

        return s
            .PadLeft(stringWidth)
            .PadRight(stringWidth + counterSpacing)
            .PadLeft(columnWidth);
    }

    /// <summary>
    /// Row 0 is wrapped as the header, which changes which fill character the last piece gets.
    /// </summary>
    public List<string> PrintField(int line)
    {
        return WrapText(lines[line], line == 0);
    }

    public List<string> WrapText(string line, bool isHeader)
    {
        var newLines = new List<string>();
        // Line breaks are removed rather than turned into spaces, so the text on either side of a
        // break runs together before wrapping.
        var ns = line.Replace("\r\n", "\n").Replace("\n", "");
        while (ns.Length > 0)
        {
            // Cuts the next stringWidth characters and trims them, so leading and trailing spaces
            // of each piece are lost before padding.
            var s = ns[..Math.Min(stringWidth, ns.Length)].Trim();
            ns = ns[Math.Min(stringWidth, ns.Length)..];
            // All-blank pieces yield no output line, so a blank cell returns an empty list and
            // PrintLine fills it with blank lines.
            if (!string.IsNullOrWhiteSpace(s))
            {
                // Only the final piece of the cell can switch a fill character to
                // _trailingPadding, depending on isHeader.
                var endString = string.IsNullOrWhiteSpace(ns);

                string result;
                if (rightAdjust)
                {
                    result = s.PadLeft(stringWidth, !endString || !isHeader ? padding : _trailingPadding)
                        .PadRight(stringWidth + counterSpacing, margin)
                        .PadLeft(columnWidth, !endString || !isHeader ? margin : _trailingPadding);
                }
                else
                {
                    // Example with stringWidth 5, counterSpacing 1, columnWidth 8 and space fill:
                    // the piece "fg" becomes "fg   ", then " fg   ", then " fg     ".
                    result = s.PadRight(stringWidth, !endString || isHeader ? padding : _trailingPadding)
                        .PadLeft(stringWidth + counterSpacing, margin)
                        .PadRight(columnWidth, !endString || !isHeader ? margin : _trailingPadding);
                }

                newLines.Add(result);
            }
        }

        return newLines;
    }
}

/// <summary>
/// A column is cut off only by the line width, and all columns are joined with no separator between
/// them.
/// </summary>
public class PrinterTable
{
    private readonly int _lineWidth;
    private int lineCount;
    public readonly List<PrinterColumn> columns;

    public PrinterTable(int lineWidth = 64)
    {
        _lineWidth = lineWidth;
        columns = new List<PrinterColumn>();
    }

    public void AddColumn(PrinterColumn column, bool endLine = false)
    {
        if (endLine)
        {
            // An end-of-line column takes whatever width is left: lineWidth 64 after columns of 20
            // and 20 gives it 24, and its text width becomes 24 minus its spacing.
            column.columnWidth = _lineWidth - columns.Sum(o => o.columnWidth);
            column.stringWidth = column.columnWidth - column.counterSpacing;
        }

        // A column that would push the total past the line width is dropped without notice, so
        // later AddLine values shift to the columns that were kept.
        if (columns.Sum(o => o.columnWidth) + column.columnWidth > _lineWidth)
        {
            return;
        }

        columns.Add(column);
    }

    public void AddLine(params string[] strings)
    {
        for (var i = 0; i < columns.Count && i < strings.Length; i++)
        {
            // A null value becomes an empty cell, and values beyond the column count are ignored.
            columns[i].lines.Add(strings[i] ?? "");
            lineCount = Math.Max(lineCount, columns[i].lines.Count);
        }
    }

    /// <summary>
    /// Wraps this row in every column, takes the tallest result and gives each shorter column blank
    /// lines to match. Bottom-adjusted columns get the blanks on top, the rest below.
    /// </summary>
    public string PrintLine(int lineNumber)
    {
        var maxLength = 0;
        var columnFields = new Dictionary<PrinterColumn, List<string>>();
        foreach (var activeColumn in columns)
        {
            var printLines = activeColumn.PrintField(lineNumber);

            maxLength = Math.Max(printLines.Count, maxLength);
            columnFields[activeColumn] = printLines;
        }

        var linesData = new StringBuilder[maxLength];

        foreach (var keyValuePair in columnFields)
        {
            var column = keyValuePair.Key;
            var printLines = keyValuePair.Value;
            while (printLines.Count < maxLength)
            {
                if (column.bottomAdjust)
                {
                    printLines.Insert(0, column.EmptyInnerLine());
                }
                else
                {
                    printLines.Add(column.EmptyInnerLine());
                }
            }

            for (var i = 0; i < printLines.Count; i++)
            {
                linesData[i] ??= new StringBuilder();
                linesData[i].Append(printLines[i]);
            }
        }

        // Each physical line is padded to the line width and all are joined into one string. Two
        // physical lines at width 64 give 128 characters.
        return string.Join("", linesData.Select(o => o.ToString().PadRight(_lineWidth)));
    }

    public List<string> GetPrintLines()
    {
        var body = new List<string>();
        // lineCount counts the header, so GetPrintLines returns only the header row after a single
        // AddLine. With no AddLine at all, lineCount stays 0 and nothing is returned, not even the
        // header.
        for (var i = 0; i < lineCount; i++)
        {
            body.Add(PrintLine(i));
        }

        return body;
    }

    public void AppendToPrinter(Printer printer)
    {
        foreach (var line in GetPrintLines())
        {
            printer.Append(line);
        }
    }

    /// <summary>
    /// Same output as the Printer overload, sent through the IEscPosPrinter interface.
    /// </summary>
    public void AppendToPrinter(IEscPosPrinter printer)
    {
        foreach (var line in GetPrintLines())
        {
            printer.Append(line);
        }
    }
}
