/*
 * Links a duty group to a debtor or creditor account as a child record, and _DCType says which
 * kind of account it is. SetMaster fills only the key that matches the master it is given, so
 * MasterIsSet is true only after both the group and the account have been set. Records are
 * streamed in format version 1 as the type byte, then the account, then the group. loadFields must
 * read them in that order, because the type byte decides which table the account key is resolved
 * against.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class InvDutyExempt : TorlatecChildEntity
    {
        public const int CLASSID = 242;
        int _CompanyId;

        public string _DutyGroup;

        public string _DCAccount;

        public byte _DCType;

        public bool MasterIsSet()
        {
            return (Streaming.HasValue(_DCAccount) && Streaming.HasValue(_DutyGroup));
        }

        public Type GetMaster()
        {
            return typeof(InvDutyGroup);
        }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is InvDutyGroup group)
                _DutyGroup = group._DutyGroup;
            else if (MasterEntity is DCAccount acc)
                _DCAccount = acc._Account;
        }

        public Type BaseEntityType()
        {
            return typeof(InvDutyExempt);
        }

        public override bool Equals(object obj)
        {
            var o2 = obj as InvDutyExempt;
            if (o2 != null)
            {
                // Keys are compared when o2 has an account or this record has a group, and then
                // both keys must match; otherwise the check falls back to reference equality.
                if ((Streaming.HasValue(o2._DCAccount) || Streaming.HasValue(this._DutyGroup)))
                    return this._DutyGroup == o2._DutyGroup && _DCAccount == o2._DCAccount;
            }
            return this == o2;
        }
        public override int GetHashCode()
        {
            return Util.GetHashCode(_DCAccount) * Util.GetHashCode(_DutyGroup);
        }

        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return CLASSID; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeByte(_DCType);
            w.write(_DCAccount);
            w.write(_DutyGroup);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _DCType = r.readByte();
            // A _DCType of 2 resolves the account key as a Creditor, and any other value resolves
            // it as a Debtor.
            _DCAccount = Streaming.ReadKeyStr(r, _DCType == 2 ? typeof(Creditor) : typeof(Debtor));
            _DutyGroup = Streaming.ReadKeyStr(r, typeof(InvDutyGroup));
        }
        #region fields

        public InvDutyExempt()
        {
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        #endregion

    }
}
