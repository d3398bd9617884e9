/*
 * Bank and payment details for one account, keyed and compared by _Account, with a single approval
 * bit in _Flags. SetMaster copies the account key, row id and country from the owning account.
 * saveFields and loadFields stream every field in one fixed order at format version 1.
 */
#pragma warning disable CS1591
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Holds bank information for creditors
    /// </summary>
    public class CreditorPaymentAccount : TorlatecChildEntity
    {
        private byte _Flags;

        /// <summary>
        /// The master counts as set once an account key is present.
        /// </summary>
        public bool MasterIsSet() { return Util.HasValue(_Account); }
        public Type GetMaster() { return typeof(Creditor); }

        /// <summary>
        /// Any DCAccount master supplies the row id, account key and country; for any other master
        /// type only the company is set.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is DCAccount dc)
            {
                _RowId = dc.RowId;
                _Account = dc._Account;
                _Country = dc._Country;
            }
        }

        public Type BaseEntityType()
        {
            return typeof(CreditorPaymentAccount);
        }
        /// <summary>
        /// Equality and hashing both use only the account key, so two records for the same account
        /// are equal whatever their bank details.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CreditorPaymentAccount e)
                return this._Account == e._Account;
            return this == obj;
        }
        public override int GetHashCode()
        {
            return Util.GetHashCode(_Account);
        }
        public bool _Approved { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        /// <summary>
        /// Only format 1 exists, whatever the client API level.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }
        public int ClassId() { return 451; }

        private int _CompanyId;
        private int _RowId;

        public string _Account;

        public string _BankName;
        public string _Address1;
        public string _Address2;
        public string _City;
        public string _ZipCode;
        public string _BankAccount;
        public string _SWIFT;
        public string _IBAN;
        public string _FIK;
        public string _FIKMask;
        public CountryCode _Country;


        #region NET Attached properties

        /// <summary>
        /// The write order must mirror loadFields field for field, ending with the account and the
        /// row id.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(_IBAN);
            w.write(_SWIFT);
            w.write(_BankAccount);
            w.write(_FIK);
            w.write(_FIKMask);
            w.write(_BankName);
            w.write(_Address1);
            w.write(_Address2);
            w.write(_City);
            w.write(_ZipCode);
            w.write(_Flags);
            w.write((byte)_Country);
            w.write(_Account);
            w.writeNum(_RowId);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Formats above 1 are rejected. Each string read receives its own numeric limit, such
            // as 40 for the IBAN and 11 for SWIFT.
            if (SavedWithVersion > 1) VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _IBAN = Streaming.readString(r, 40);
            _SWIFT = Streaming.readString(r, 11);
            _BankAccount = Streaming.readString(r, 30);
            _FIK = Streaming.readString(r, 8);
            _FIKMask = Streaming.readString(r, 20);
            _BankName = Streaming.readString(r, 100);
            _Address1 = Streaming.readString(r, 100);
            _Address2 = Streaming.readString(r, 100);
            _City = Streaming.readString(r, 60);
            _ZipCode = Streaming.readString(r, 12);
            _Flags = r.readByte();
            _Country = (CountryCode)r.readByte();
            // The account is read as a Creditor key.
            _Account = Streaming.ReadKeyStr(r, typeof(Creditor));
            _RowId = (int)r.readNum();
        }


        public string KeyStr { get { return _Account; } set { _Account = value; } }
        public String KeyName { get { return _Account; } }
        public string PropertyOfKeyStr { get { return "Account"; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set {  } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        public int RowId { get { return _RowId; } set { _RowId = value; } }

        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        public void SetFlags(byte Flags) { _Flags = Flags; }

        #endregion
    }
}
