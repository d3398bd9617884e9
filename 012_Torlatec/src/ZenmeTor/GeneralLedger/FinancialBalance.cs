using Torlatec.Common;
using Torlatec.ClientTools;
using Torlatec.DataModel;
using System;
using ZenmeTor.System;
using Torlatec.ClientTools.Util;

namespace ZenmeTor.GeneralLedger
{
    /// <summary>
    /// Summerized GL Transactions grouped by Account and calculated with VAT
    /// </summary>
    public class FinancialBalance : TorlatecStreamableEntity, IdKey, Torlatec.Common.IRowId
    {
        public int AccountRowId;
        public int VatRowId;
        public byte VatOperation;
        public int[] Dimensions;

        public int RowId { get { return AccountRowId; } }

        public long _Debit, _Credit, _AmountBase;

        public string _AccountNumber;
        public string _Name;
        public string KeyStr { get { return _AccountNumber; } set { } }
        public string KeyName { get { return _Name; } }
        public DateTime UpdatedAt { get { return DateTime.MinValue; } set { } }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get { return null; } set { } }
        public int CompanyId { get { return 0; } } 
        public string PropertyOfKeyStr { get { return null; } }

        /// <summary>
        /// Amounts are stored as whole hundredths, so a _Debit of 12550 reads as 125.5.
        /// </summary>
        public double Debit { get { return _Debit / 100d; } }
        public double Credit { get { return _Credit / 100d; } }
        public double AmountBase { get { return _AmountBase / 100d; } }
        /// <summary>
        /// A positive Amount means debit exceeds credit.
        /// </summary>
        public double Amount { get { return (_Debit - _Credit) / 100d; } } 

        /// <summary>
        /// (Public) Return the serialized version. The serialized version is always the current version. Older version are used when parsing old data(Deserialize).
        ///   1 = initial version
        ///   2 = added vat
        ///   3 = added text
        ///   4 = added Nillable
        /// </summary>
        /// <param name="ClientAPIVersion">The version used for communication with the client</param>
        /// <returns>The serialized version</returns>
        public int Version(int ClientAPIVersion) { return ClientAPIVersion < 81 ? (ClientAPIVersion < 70 ? (ClientAPIVersion < 12 ? 1 : 2) : 3) : 4; }
        public int ClassId() { return 124; }
        /// <summary>
        /// (Public) Serialize a header that says what version is being serialized and then serialize the fields.
        /// </summary>
        /// <param name="w">A destination stream</param>
        /// <param name="SaveVersion">The desired version</param>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
        }
        /// <summary>
        /// Only versions 3 and 4 can be read. The flags byte says which optional fields follow.
        /// </summary>
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 3 || SavedWithVersion > 4)
                VersionException.Exit(this, SavedWithVersion);

            var flags = r.readByte();
            AccountRowId = (int)r.readNum();
            // Flag 8: a VAT row follows, and a VAT operation is sent only when the VAT row is
            // non-zero.
            if ((flags & 8) != 0)
            {
                VatRowId = (int)r.readNum();
                if (VatRowId != 0)
                    VatOperation = r.readByte();
            }
            // Flags 1, 2 and 4 mark debit, credit and base amount. A missing flag leaves that
            // value at zero.
            if ((flags & 1) != 0)
                _Debit = r.readNum();
            if ((flags & 2) != 0)
                _Credit = r.readNum();
            if ((flags & 4) != 0)
                _AmountBase = r.readNum();
            // Flag 16: the account number and name are sent. When the account is in the company
            // cache, the cached values are used and the sent strings are skipped.
            if ((flags & 16) != 0)
            {
                var GL = Company.Get(r.CompanyId)?.GetCache(typeof(GLAccount))?.Get(AccountRowId);
                if (GL != null)
                {
                    _AccountNumber = GL.KeyStr;
                    _Name = GL.KeyName;
                    r.SkipString();  // skip NativeAccount
                    r.SkipString();  // skip _AccountType
                }
                else
                {
                    _AccountNumber = r.readString();
                    _Name = r.readString();
                }
            }
            else if (r.clientParm != null)
            {
                // With no flag 16, the number and name are copied from the previous record in the
                // same stream.
                var prv = r.clientParm as FinancialBalance;
                _AccountNumber = prv._AccountNumber;
                _Name = prv._Name;
            }
            // This record becomes the reference that the next record copies from.
            r.clientParm = this;
            if ((flags & 32) != 0)
            {
                // Room is made for five dimensions, so a count above 5 would overrun the array.
                Dimensions = new Int32[5];
                var cnt = r.readByte();
                for (var i = 0; i < cnt; i++)
                    Dimensions[i] = StreamingManager.readShortId(r);
            }
        }
    }
}
