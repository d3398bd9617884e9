/*
 * Abstract base for a tax-free slip. It keeps upper and lower totals with their VAT amounts next
 * to the invoice and its lines, and it also hands the invoice and lines to InvoicePrinter.
 */
namespace PrinterApiLibary;

public abstract class TaxFreeSlipPrinter(
    double totalUpper,
    double vatUpper,
    double totalLower,
    double vatLower,
    Torlatec.ClientTools.DataModel.DebtorInvoiceClient invoice,
    System.Collections.Generic.IEnumerable<Torlatec.ClientTools.DataModel.DebtorInvoiceLines> lines)
    : InvoicePrinter(invoice, lines)
{
    protected readonly double _totalUpper = totalUpper;
    protected readonly double _vatUpper = vatUpper;
    protected readonly double _totalLower = totalLower;
    protected readonly double _vatLower = vatLower;
    protected readonly Torlatec.ClientTools.DataModel.DebtorInvoiceClient _invoice = invoice;
    protected readonly System.Collections.Generic.IEnumerable<Torlatec.ClientTools.DataModel.DebtorInvoiceLines> _lines = lines;
    
    /// <summary>
    /// Returns true without writing anything to a printer.
    /// </summary>
    public override bool Print()
    {
        return true;
    }
}
