using System;
using Torlatec.Common;
using Torlatec.DataModel;

namespace ZenmeTor.Inventory
{
    /// <summary>
    /// Read-only statistics row. Nothing is written back when saving.
    /// </summary>
    public class Statistick : TorlatecStreamableEntity
    {
        public int _CompanyId;

        /// <summary>
        /// PostingDate of InvTrans
        /// </summary>
        public DateTime _Date;
        /// <summary>
        /// ItemId of InvTrans
        /// </summary>
        public string _Item;
        /// <summary>
        /// AccountId of InvTrans
        /// </summary>
        public string _Account;
        /// <summary>
        /// InvTrans Qty. * -1
        /// </summary>
        public double _Qty;
        /// <summary>
        /// InvTrans Cost.
        /// </summary>
        public double _Cost;
        /// <summary>
        /// InvTrans Amount. * -1
        /// </summary>
        public double _Sales;
        /// <summary>
        /// Debtor / Creditor type, 1 for debtor and 2 for creditor
        /// </summary>
        public int DCType;

        /// <summary>
        /// Clients with API version below 94 get version 1 of this layout. All others get version
        /// 2.
        /// </summary>
        public int Version(int ClientAPIVersion) => ClientAPIVersion < 94 ? 1 : 2;
        public int ClassId() => 131;

        public void saveFields(CustomWriter w, int SaveVersion)
        {
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Data saved with a version newer than 2 is refused, not partly read.
            if (SavedWithVersion > 2)
                throw new VersionException(this, SavedWithVersion);

            // The company is taken from the reader, not from the stream.
            _CompanyId = r.CompanyId;
            _Qty = r.readDouble();
            _Cost = r.readMoney();
            _Sales = r.readMoney();
            // Bit 1 marks a date row, and then no item or account is read. Otherwise bit 2 adds an
            // item and bit 4 adds an account.
            var flags = r.readByte();
            if ((flags & 1) != 0)
                _Date = r.readSmallDate();
            else
            {
                if ((flags & 2) != 0)
                    _Item = r.ReadKeyStr(typeof(InvItem));
                if ((flags & 4) != 0)
                {
                    // The bits above the low four hold the account type minus one. Flags 0x04
                    // gives 1, a debtor. Flags 0x14 gives 2, a creditor.
                    DCType = (flags >> 4) + 1;
                    _Account = r.ReadKeyStr(DCType == 1 ? typeof(Debtor) : typeof(Creditor));
                }
            }
        }
    }
}
