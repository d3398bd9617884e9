using System.Collections.Generic;
using Torlatec.ClientTools.DataModel;
using Torlatec.DataModel;

namespace Xpress.Models
{
    /// <summary>
    /// A sale line on the till: an order line that also carries the variant lists its dropdowns
    /// offer and the standard variant they were built from.
    /// </summary>
    public class XpressOrderLine : DebtorOrderLineClient
    {
        public string standardVariant;
        public IEnumerable<InvVariant1> variant1Source;
        public IEnumerable<InvVariant2> variant2Source;
        /// <summary>Set when part of the line has been paid; removing such a sale needs authorization.</summary>
        public bool partiallyPaid;

        public IEnumerable<InvVariant1> Variant1Source { get => variant1Source; set { variant1Source = value; NotifyPropertyChanged(nameof(Variant1Source)); } }
        public IEnumerable<InvVariant2> Variant2Source { get => variant2Source; set { variant2Source = value; NotifyPropertyChanged(nameof(Variant2Source)); } }
    }
}
