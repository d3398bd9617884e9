/*
 * Records one change to a field of a debtor or creditor account: the old and new value, who made
 * it, who approved it and when. Rows are streamed in sequence, each one compared against the
 * previous row. saveFields and loadFields both keep the last row in clientParm. Any of account,
 * user, approver, field and flags that matches that row is left out of the stream, and on load it
 * is copied from the row before. Saving and loading must therefore handle rows in the same order.
 * Subclasses supply __DCType, which picks the key type used when the account is read.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public abstract class DCAccountFieldLog : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        private int _CompanyId;
        public int _Uid;
        public int _ApprovedUid;
        public byte _LogType;
        public DateTime _Time;
        /// <summary>
        /// Bit 0 holds the e-invoice update marker; the byte as a whole is compared and streamed as
        /// one field.
        /// </summary>
        private byte _Flags;
        public string _UserName, _UserNameApproved, _OldValue, _NewValue, _Account, _Field;

        public int CompanyId { get { return _CompanyId; } set { _CompanyId = value; } }

        /// <summary>
        /// The master counts as set once an account key is present.
        /// </summary>
        public bool MasterIsSet() { return Streaming.HasValue(_Account); }
        /// <summary>
        /// Any master supplies the company id, but only a DCAccount master also supplies the
        /// account key.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var dc = MasterEntity as DCAccount;
            if (dc != null)
                _Account = dc._Account;
        }

        /// <summary>
        /// The setter clears bit 0 and then ORs in the new value, so the other bits of _Flags are
        /// kept.
        /// </summary>
        public bool _IsEinvoiceUpdate { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }

        /// <summary>
        /// When the other log has a time, log type, time and account decide equality; otherwise,
        /// including for a non-log argument, only the same instance is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var rec = obj as DCAccountFieldLog;
            if ((rec != null) && (rec._Time != DateTime.MinValue))
                return (this._LogType == rec._LogType) && (this._Time == rec._Time) && (this._Account == rec._Account);
            return (object)this == (object)rec;
        }
        public override int GetHashCode()
        {
            // The +1 keeps a log type of 0 from zeroing the whole product.
            return ((_LogType + 1) * Util.GetHashCode(_Time) * Util.GetHashCode(_Account));
        }
        virtual public byte __DCType() { return (byte)DCOrDebtorOrCreditor.None; }

        public Type BaseEntityType() { return typeof(DCAccountFieldLog); }
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 459; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // c is the row written just before on this writer; clientParm is set to this at once,
            // so the next row compares against this one.
            DCAccountFieldLog c = w.clientParm as DCAccountFieldLog;
            w.clientParm = this;
            int SaveMask;
            if (c != null)
            {
                // Bits 1 to 5 mark fields that differ from the previous row; log type, time, old
                // and new values are written for every row.
                SaveMask = 0;
                if (_Account != c._Account)
                    SaveMask |= 1 << 1;
                if (_Uid != c._Uid)
                    SaveMask |= 1 << 2;
                if (_ApprovedUid != c._ApprovedUid)
                    SaveMask |= 1 << 3;
                if (_Field != c._Field)
                    SaveMask |= 1 << 4;
                if (_Flags != c._Flags)
                    SaveMask |= 1 << 5;
            }
            else
                SaveMask = 0xFF & ~(1 << 0 | 1 << 6 | 1 << 7);
            // With no previous row the mask is 0x3E (0xFF without bits 0, 6 and 7), so bits 1 to 5
            // are set and every optional field is written.
            w.write((byte)SaveMask);
            w.write(_LogType);
            StreamingManager.writeSmallDateTime(_Time, w);
            w.write(_OldValue);
            w.write(_NewValue);
            if ((SaveMask & (1 << 1)) != 0)
                w.write(_Account);
            if ((SaveMask & (1 << 2)) != 0)
            {
                w.writeNum(_Uid);
                w.write(_UserName);
            }
            if ((SaveMask & (1 << 3)) != 0)
            {
                w.writeNum(Streaming.GetValueOrDefault(_ApprovedUid));
                w.write(_UserNameApproved);
            }
            if ((SaveMask & (1 << 4)) != 0)
                w.write(_Field);
            if ((SaveMask & (1 << 5)) != 0)
                w.write(_Flags);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only the version 1 layout is understood; any other version goes to
            // VersionException.Exit.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            // CL must be the row loaded just before whenever a mask bit is clear; the first row's
            // mask has bits 1 to 5 set, so CL is not used for it.
            DCAccountFieldLog CL = r.clientParm as DCAccountFieldLog;
            r.clientParm = this;
            int Mask = r.readByte();
            _LogType = r.readByte();
            _Time = StreamingManager.readSmallDateTime(r);
            _OldValue = r.readString();
            _NewValue = r.readString();
            // Creditor subclasses read the account as a Creditor key; every other type code reads
            // it as a Debtor key.
            var dctype = __DCType();
            if ((Mask & 1 << 1) != 0)
                _Account = Streaming.ReadKeyStr(r, dctype == (int)DCOrDebtorOrCreditor.Creditor ? typeof(Creditor) : typeof(Debtor));
            else
                _Account = CL._Account;
            if ((Mask & 1 << 2) != 0)
            {
                _Uid = (int)r.readNum();
                var name = r.readString();
                // A null name is set only when the uid is 0; with a nonzero uid and a null name,
                // _UserName keeps whatever it held.
                if (name != null)
                    _UserName = name;
                else if (_Uid == 0)
                    _UserName = null;
            }
            else
            {
                _Uid = CL._Uid;
                _UserName = CL._UserName;
            }
            if ((Mask & 1 << 3) != 0)
            {
                _ApprovedUid = (int)r.readNum();
                var name = r.readString();
                if (name != null)
                    _UserNameApproved = name;
                else if (_ApprovedUid == 0)
                    _UserNameApproved = null;
            }
            else
            {
                _ApprovedUid = CL._ApprovedUid;
                _UserNameApproved = CL._UserNameApproved;
            }
            if ((Mask & 1 << 4) != 0)
                _Field = r.readString();
            else
                _Field = CL._Field;
            if ((Mask & 1 << 5) != 0)
                _Flags = r.readByte();
            else
                _Flags = CL._Flags;
        }
        /// <summary>
        /// Replaces the whole flag byte, including the e-invoice bit.
        /// </summary>
        public void SetFlags(byte _Flags) { this._Flags = _Flags; }
    }
}
