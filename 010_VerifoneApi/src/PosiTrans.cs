/*
 * Maps one card payment onto the numbered user-field slots of TableDataWithKey. Each property
 * reads and writes a fixed slot from 0 to 16 through the helper matching its type, while IssuerID
 * lives only on the object. GetCardTypeString turns the issuer and card type codes into a display
 * label, and ToString joins the slot values with commas.
 */
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Service;
using Torlatec.DataModel;
using System;

namespace VerifoneApi
{
    public class PosiTrans:TableDataWithKey
    {   
        public override int UserDefinedId => 11587;       
        /// <summary>
        /// Each slot index must stay unique and paired with one typed helper. Giving two properties
        /// the same index would make them read and overwrite one stored value.
        /// </summary>
        public string PaymentTerm { get { return GetUserFieldString(0); } set { SetUserFieldString(0, value); } }
        public string MerchantSlip { get { return GetUserFieldString(1); } set { SetUserFieldString(1, value); } }
        public string CardholderSlip { get { return GetUserFieldString(2); } set { SetUserFieldString(2, value); } }
        public string CardType { get { return GetUserFieldString(3); } set { SetUserFieldString(3, value); } }
        public string CardholderHTML { get { return GetUserFieldString(4); } set { SetUserFieldString(4, value); } }
        public double Amount { get { return GetUserFieldDouble(5); } set { SetUserFieldDouble(5, value); } }
        public string TransactionType { get { return GetUserFieldString(6); } set { SetUserFieldString(6, value); } }
        public string PointTransReference { get { return GetUserFieldString(7); } set { SetUserFieldString(7, value); } }
        public bool Voided { get { return GetUserFieldBoolean(8); } set { SetUserFieldBoolean(8, value); } }
        public string Guid { get { return GetUserFieldString(9); } set { SetUserFieldString(9, value); } }
        public long BatchNo { get { return GetUserFieldInt64(10); } set { SetUserFieldInt64(10, value); } }
        public long TransactionNo { get { return GetUserFieldInt64(11); } set { SetUserFieldInt64(11, value); } }
        public string Authorization { get { return GetUserFieldString(12); } set { SetUserFieldString(12, value); } }
        public string CardIssuer { get { return GetUserFieldString(13); } set { SetUserFieldString(13, value); } }
        public bool Success { get { return GetUserFieldBoolean(14); } set { SetUserFieldBoolean(14, value); } }
        public DateTime DateTime { get { return GetUserFieldDateTime(15); } set { SetUserFieldDateTime(15, value); } }
        public string PointId { get { return GetUserFieldString(16); } set { SetUserFieldString(16, value); } }
       
        /// <summary>
        /// Held only on this object, not in a user-field slot, and left out of ToString.
        /// </summary>
        public String IssuerID { get; set; }
     
        /// <summary>
        /// IssuerID "21" takes precedence over CardType. Otherwise CardType "3" gives "Debetkort",
        /// and any other value, null included, gives "Kreditkort".
        /// </summary>
        public string GetCardTypeString()
        {
            if (IssuerID == "21") return "Aur";
            
            if (CardType == "3") return "Debetkort";
            return "Kreditkort";
        }
        /// <summary>
        /// Values are joined as they are, in slot order 0 to 16, with no quoting. IssuerID is not
        /// included.
        /// </summary>
        public override string ToString()
        {
            return $"{PaymentTerm},{MerchantSlip},{CardholderSlip},{CardType},{CardholderHTML},{Amount},{TransactionType}," +
                $"{PointTransReference},{Voided},{Guid},{BatchNo},{TransactionNo},{Authorization},{CardIssuer},{Success},{DateTime},{PointId}";            
        }
    }
}
