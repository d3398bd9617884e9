using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using System;

namespace ZenmeTor.GeneralLedger
{
    /// <summary>
    /// Input fields for the Bank Import Transaction Analysis
    /// </summary>
    public class BankImportFields : TorlatecStreamableEntity
    {
        public string Text;                     /// Text of the transaction
        public string FIKCode;                  /// Payment code
        public string Settlements;              /// Settlement code

        public string IBAN;                     /// International bank account number 
        public string Note;                     /// Text in the payment
        public string Info;
                                                
        public string RefInPayment;             /// CreditorRef in Payment file
        public string BBAN;                     /// Bank account number
        public string PaymentId;                /// PaymentId in file
        public string PaymentMethod;            /// Payment method
        public string PhysVoucher;              /// Text in link to physical document
        public int Voucher;                     /// Voucher Number
        public int DocumentRef;                 /// Document ref
        public int OrderNumber;                 /// Order Number
        public long RefId;
        public string Invoice;                  /// Reference to the source document

        public Currencies Currency;             /// Currency of the amount
        public long Fee;                        /// Fee to the bank used when matching

        public Guid? UniqueTransId;

        int _CompanyId;

        public string Account;                  /// Account number
        public string OffsetAccount;            /// Offset account
        public string DebtorAccount;            /// Debtor account
        public DateTime Date;                   /// Date
        public double Amount;                   /// Amount in company's default currency
        public double FIKCodeAmount;            /// Amount written as FIK-Code file
        public int CompanyId { get { return _CompanyId; } }
        public double AmountCur;                /// Amount in the selected currency
        /// <summary>
        /// (Public) Return the serialized version. The serialized version is always the current version. Older version are used when parsing old data(Deserialize).
        ///   1 = initial version
        ///   2 = Added IBAN field
        ///   3 = Added Note field
        ///   4 = Added Invoice field
        ///   5 = Added Info, AmountCur and Currency fields
        ///   6 = Added PhysVoucher
        ///   7 = Added OrderNumber
        /// </summary>
        /// <param name="ClientAPIVersion">The version used for communication with the client</param>
        /// <returns>The serialized version</returns>
        public int Version(int ClientAPIVersion)
        {
            // Maps the client API version to the record version. For example, 84 gives 4, 86 gives
            // 5, and 94 or above gives 7.
            return ClientAPIVersion < 94 ? (ClientAPIVersion < 87 ? (ClientAPIVersion < 85 ? (ClientAPIVersion < 84 ? (ClientAPIVersion < 70 ? (ClientAPIVersion < 67 ? 1 : 2) : 3) : 4) : 5) : 6) : 7;
        }
        public int ClassId() { return 1124; }
        /// <summary>
        /// (Public) Serialize a header that says what version is being serialized and then serialize the fields.
        /// </summary>
        /// <param name="w">A destination stream</param>
        /// <param name="SaveVersion">The desired version</param>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The field order has to match loadFields exactly for every version.
            w.writeNum(Voucher);
            w.writeNum(DocumentRef);
            // Before version 4 the invoice was numeric, so only its digits are sent.
            if (SaveVersion >= 4)
                w.write(Invoice);
            else 
                w.writeNum(NumberConvert.GetOnlyNumbers(Invoice));
            Streaming.writeString(Text, w);
            Streaming.writeString(FIKCode, w);
            Streaming.writeString(Settlements, w);
            if (SaveVersion >= 2)
                Streaming.writeString(IBAN, w);
            if (SaveVersion >= 3)
                Streaming.writeString(Note, w);
            // Info, AmountCur and Currency were added together in version 5 and must stay in this
            // order.
            if (SaveVersion >= 5)
            {
                Streaming.writeString(Info, w);
                Streaming.writeMoney(AmountCur, w);
                w.write((byte)Currency);
            }
            if (SaveVersion >= 6)
                w.write(PhysVoucher);
            if (SaveVersion >= 7)
                w.writeNum(OrderNumber);

            // The amounts, date and accounts always come last, whatever the version.
            Streaming.writeMoney(Amount, w);
            Streaming.writeMoney(FIKCodeAmount, w);
            Streaming.writeSmallDate(Date, w);
            Streaming.writeString(Account, w);
            Streaming.writeString(OffsetAccount, w);
            Streaming.writeString(DebtorAccount, w);
        }
        /// <summary>
        /// Reads the layout written by saveFields for the version stored with the data. Fields
        /// added after that version keep their defaults.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 1 || SavedWithVersion > 7)
                VersionException.Exit(this, SavedWithVersion);

            Voucher = (int)r.readNum();
            DocumentRef = (int)r.readNum();
            // From version 4 the invoice is read as text limited to 20 characters. Older data
            // holds a number, which is turned back into text.
            if (SavedWithVersion >= 4)
                Invoice = r.readString(20);
            else 
                Invoice = NumberConvert.ToStringNull(r.readNum());
            Text = r.readString();
            FIKCode = r.readString();
            Settlements = r.readString();
            if (SavedWithVersion >= 2)
                IBAN = r.readString();
            if (SavedWithVersion >= 3)
                Note = r.readString();
            if (SavedWithVersion >= 5)
            {
                Info = r.readString();
                AmountCur = Streaming.readMoney(r);
                Currency = (Currencies)r.readByte();
            }
            if (SavedWithVersion >= 6)
                PhysVoucher = r.readString();
            if (SavedWithVersion >= 7)
                OrderNumber = (int)r.readNum();

            Amount = Streaming.readMoney(r);
            FIKCodeAmount = Streaming.readMoney(r);
            Date = Streaming.readSmallDate(r);
            // The company id is taken from the reader, because the account keys below are resolved
            // within that company.
            _CompanyId = r.CompanyId;
            Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            OffsetAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            DebtorAccount = Streaming.ReadKeyStr(r, typeof(Debtor));
        }
    }
}
