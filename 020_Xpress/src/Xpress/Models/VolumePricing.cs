using System.Collections.Generic;
using Torlatec.DataModel;

namespace Xpress.Models
{
    /// <summary>
    /// A volume discount rule from the user table VolumePricing. The items it covers and their
    /// prices (items, prods) are worked out on the till when the rules are loaded.
    /// </summary>
    public class VolumePricing : NamedUserTable
    {
        public bool xActive => GetUserFieldBoolean("xActive");
        public string xRuleType => GetUserFieldString("xRuleType");
        public string xProducts => GetUserFieldString("xProducts");
        public string xProductGroup => GetUserFieldString("xProductGroup");
        public string xDiscountType => GetUserFieldString("xDiscountType");
        public double xDiscountAmount => GetUserFieldDouble("xDiscountAmount");
        public double xDiscountPercentage => GetUserFieldDouble("xDiscountPercentage");
        public double xVolumeMin => GetUserFieldDouble("xVolumeMin");
        public double xVolumeMax => GetUserFieldDouble("xVolumeMax");

        public string[] items;
        public List<invItemVolumePrices> prods;
    }

    /// <summary>An item's normal price and its price under a volume rule.</summary>
    public class invItemVolumePrices
    {
        public string item;
        public double originalPrice;
        public double discPrice;
    }
}
