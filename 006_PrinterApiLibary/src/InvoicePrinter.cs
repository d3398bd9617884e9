/*
 * Abstract base that keeps one debtor invoice and its lines for subclasses to print, storing both
 * references as given.
 */
using System.Collections.Generic;
using Helpers;
using Torlatec.ClientTools.DataModel;

namespace PrinterApiLibary
{
    public abstract class InvoicePrinter : DocumentPrinter
    {
        protected readonly DebtorInvoiceClient invoice;
        protected readonly IEnumerable<DebtorInvoiceLines> lines;

        public InvoicePrinter(DebtorInvoiceClient invoice,
            IEnumerable<DebtorInvoiceLines> lines)
        {
            this.invoice = invoice;
            this.lines = lines;
        }
    }
}
