/*
 * Supplies localized display labels for fixed-asset fields: each static property asks
 * Localization.lookup for its key on every access, so the text follows whatever language the
 * lookup currently serves. Several properties use a key that differs from their own name, and one
 * label is assembled from two lookups.
 */
using Torlatec.Common;

namespace Torlatec.ClientTools.DataModel
{
    public class FamText
    {
        public static string Asset => Localization.lookup("Asset");
        public static string Category => Localization.lookup("Category");
        public static string Insurer => Localization.lookup("Insurer");
        public static string SoldTo => Localization.lookup("SoldTo");
        /// <summary>
        /// Uses the key MainAsset, not Parent; when keys change, the lookup strings must be kept in
        /// step with the resource text, not the property names.
        /// </summary>
        public static string Parent => Localization.lookup("MainAsset");
        public static string SerialNo => Localization.lookup("SerialNumber");
        public static string Manufacturer => Localization.lookup("Manufacturer");
        public static string Model => Localization.lookup("Model");
        public static string InsuranceNo => Localization.lookup("InsuranceNumber");
        public static string AssetLifeCycle => Localization.lookup("AssetLifeCycle");
        public static string DepreciationMethod => Localization.lookup("DepreciationMethod");
        public static string DepreciationRate => Localization.lookup("DepreciationRate");
        public static string InsuranceAmount => Localization.lookup("InsuranceAmount");
        public static string NonDepreciableAmount => Localization.lookup("NonDepreciableAmount");
        public static string ResidualValue => Localization.lookup("ScrapValue");
        public static string DecommissionCost => Localization.lookup("DecommissionCost");
        public static string PurchaseDate => Localization.lookup("PurchaseDate");
        /// <summary>
        /// CapitalizationDate maps to the StartDepreciation key, and ResidualValue above maps to
        /// ScrapValue.
        /// </summary>
        public static string CapitalizationDate => Localization.lookup("StartDepreciation");
        public static string DisposalDate => Localization.lookup("DisposalDate");
        /// <summary>
        /// The LastOBJ text is used as a format string with the Depreciation label as argument {0};
        /// if LastOBJ read "Last {0}", the result would be "Last Depreciation". A LastOBJ text
        /// without {0} comes back unchanged, while one naming {1} makes string.Format throw a
        /// FormatException.
        /// </summary>
        public static string LastDepreciation => string.Format(Localization.lookup("LastOBJ"), (Localization.lookup("Depreciation")));
        public static string CostValue => Localization.lookup("PurchaseAmount");
        public static string Depreciation => Localization.lookup("Depreciation");
        public static string ManualDepreciation => Localization.lookup("ManualDepreciation");
        /// <summary>
        /// Years reads the ServiceLife key, and CostValue below reads PurchaseAmount.
        /// </summary>
        public static string Years => Localization.lookup("ServiceLife");
        public static string AssetName => Localization.lookup("AssetName");
        public static string WriteUp => Localization.lookup("WriteUp");
        public static string WriteOff => Localization.lookup("WriteOff");
        public static string WriteDown => Localization.lookup("WriteDown");
        public static string Sale => Localization.lookup("Sale");
        public static string BookedValue => Localization.lookup("BookedValue");
        public static string DepreciationPeriod => Localization.lookup("DepreciationPeriod");
        public static string ReversedDepreciation => Localization.lookup("ReversedDepreciation");
        public static string ReversedAcquisition => Localization.lookup("ReversedAcquisition");
    }
}
