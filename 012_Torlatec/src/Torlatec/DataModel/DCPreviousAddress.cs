/*
 * Holds a snapshot of a debtor or creditor account's name and address as of a change date, keyed
 * by account code and that date. SetMaster copies the company and account key from the owning
 * record. The versioned save writes the date, type and key, then the address strings. Loading
 * reads them back in the same order, fetches the current account from the company cache, and
 * passes each matching account field into the string reads.
 */
using Torlatec.Common;
using Torlatec.Common.Utility;
using System;

namespace Torlatec.DataModel
{
    public class DCPreviousAddress : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public const int CLASSID = 255;

        public string _Name;
        public string _Address1;
        public string _Address2;
        public string _Address3;
        public string _City;
        public string _ZipCode;
        public string _GLN;
        private int _CompanyId;
        public string _DCAccount;
        public byte _DCType;
        public DateTime _DateChange;

        public bool MasterIsSet() { return true; }

        public Type GetMaster() { return typeof(Company); }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // A null master leaves every field unchanged.
            if (MasterEntity == null)
                return;
            _CompanyId = MasterEntity.CompanyId;
            // Only DCAccount masters supply the account key and type; any other master sets only
            // the company.
            var account = MasterEntity as DCAccount;
            if (account != null)
            {
                _DCAccount = account._Account;
                _DCType = account.__DCType();
            }
        }

        public Type BaseEntityType() { return typeof(DCPreviousAddress); }

        public override bool Equals(object obj)
        {
            var other = obj as DCPreviousAddress;
            if (other != null)
            {
                // If either side has an account key, entries match on key and change date; entries
                // without keys are equal only when they are the same reference.
                if (Streaming.HasValue(other._DCAccount) || Streaming.HasValue(_DCAccount))
                    return _DCAccount == other._DCAccount && _DateChange == other._DateChange;
            }
            return (object)this == (object)other;
        }

        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares.
            return Util.GetHashCode(_DCAccount) * Util.GetHashCode(_DateChange);
        }

        public int ClassId() { return CLASSID; }

        public int Version(int ClientAPIVersion) { return 1; }

        /// <summary>
        /// Writes the seven address strings in the order loadFields(DCAccount, Unistream) reads
        /// them back.
        /// </summary>
        private void saveFields(CustomWriter w)
        {
            w.write(_Name);
            w.write(_Address1);
            w.write(_Address2);
            w.write(_Address3);
            w.write(_City);
            w.write(_ZipCode);
            w.write(_GLN);
        }

        public void loadFields(DCAccount Acc, Unistream r)
        {
            _Name = r.readString(Acc != null ? Acc._Name : null);
            _Address1 = r.readString(Acc != null ? Acc._Address1 : null);
            _Address2 = r.readString(Acc != null ? Acc._Address2 : null);
            _Address3 = r.readString(Acc != null ? Acc._Address3 : null);
            _City = r.readString(Acc != null ? Acc._City : null);
            _ZipCode = r.readString(Acc != null ? Acc._ZipCode : null);
            // GLN also falls back to the account's _EAN when the read yields null; with no
            // account, that fallback is null.
            _GLN = r.readString(Acc != null ? Acc._EAN : null) ?? Acc?._EAN;
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // This order (date, type, key, address strings) must match loadFields(CustomReader,
            // int).
            Streaming.writeSmallDate(_DateChange, w);
            w.write(_DCType);
            w.write(_DCAccount);
            saveFields(w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only version 1 is accepted.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _DateChange = Streaming.readSmallDate(r);
            byte dcType = r.readByte();
            // A stored type of 0 is treated as 1, so 0 and 1 read a Debtor key and 2 reads a
            // Creditor key.
            if (dcType == 0)
                dcType = 1;
            _DCAccount = Streaming.ReadKeyStr(r, dcType == 2 ? typeof(Creditor) : typeof(Debtor));
            var account = (DCAccount)Company.GetRecordFromCache(_CompanyId, dcType == 2 ? typeof(Creditor) : typeof(Debtor), _DCAccount);
            _DCType = dcType;
            // Requires the reader to actually be a Unistream, or the cast throws.
            loadFields(account, (Unistream)r);
        }

        public int CompanyId
        {
            get { return _CompanyId; }
            set
            {
                // The company id can be set only while it is still 0: setting 5 and then 7 leaves
                // it at 5.
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
        }
    }
}
