/*
 * Keeps only cached VAT type records whose sale/buy flag bit matches the kind given at
 * construction.
 */
using Torlatec.Common;

namespace Torlatec.DataModel
{
    #region Finance

    #region VAT

    public class VatTypeSQLCacheFilter : SQLCacheFilter
    {
        readonly GLVatSaleBuy VatType;
        public VatTypeSQLCacheFilter(SQLCache cache, GLVatSaleBuy VatType)
            : base(cache)
        {
            this.VatType = VatType;
        }
        public override bool IsValid(object rec)
        {
            // The cast throws InvalidCastException for any record that is not a GLVatType.
            return ((GLVatType)rec)._VatType == this.VatType;
        }
    }
    #endregion
    #endregion
}
