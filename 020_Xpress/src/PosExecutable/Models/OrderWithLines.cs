/*
 * Pairs a debtor order with its XpressOrderLine rows so both travel together as one value.
 */
using System.Collections.Generic;
using Torlatec.ClientTools.DataModel;
using Xpress.Models;

namespace PosExecutable.Models
{
    public class OrderWithLines
    {
        public DebtorOrderClient Order { get; set; }
        public IEnumerable<XpressOrderLine> Lines { get; set; }
    }
}
