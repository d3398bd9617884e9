namespace PrinterApiLibary;

/// <summary>
/// The machine's default printer: the one the PRINTER environment variable names, as lp and lpr
/// take it where there is no Windows print spooler, else Windows' default printer.
/// </summary>
internal static class DefaultPrinter
{
    internal static string Name =>
        Environment.GetEnvironmentVariable("PRINTER") ?? new System.Drawing.Printing.PrinterSettings().PrinterName;
}
