/*
 * Pairs a debtor invoice with its DebtorInvoiceLines so both travel together as one value.
 */
using System.Collections.Generic;
using Torlatec.ClientTools.DataModel;

namespace PosExecutable.Models
{
    public class SaleWithLines
    {
        public DebtorInvoiceClient Invoice { get; set; }
        public IEnumerable<DebtorInvoiceLines> Lines { get; set; }
    }
}
