/*
 * Defines a transaction type: a row number, a string key and an optional code, plus a default
 * account and offset account with their account types. It streams them in format 3. KeyStr exposes
 * the string key, and RowId exposes the row number, which also drives equality and hashing. On
 * load, a cached copy of the same row, if there is one, is passed to the string reads along with
 * their length limits.
 */
using Torlatec.Common;
using System;

namespace Torlatec.DataModel
{
    public class GLTransType : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId
    {
        public const int CLASSID = 7;
        int _CompanyId;
        Int16 _RowNo;

        /// <summary>
        /// RowId values must fit in Int16, because the setter narrows them.
        /// </summary>
        public int RowId { get { return _RowNo; } set { _RowNo = (Int16)value; } }
        public string KeyStr { get { return _TransType; } set { _TransType = value; } }
        public string KeyName { get { return _Code; } }
        public string PropertyOfKeyStr { get { return "TransType"; } }

        public string _TransType;
        public string _Code;

        public DateTime UpdatedAt { get; set; }

        // Cannot apply notes and docs since key-field is string
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }

        public GLJournalAccountType _AccountType;
        public GLJournalAccountType _OffsetAccountType;
        public string _Account;
        public string _OffsetAccount;

        public Type BaseEntityType()
        {
            return typeof(GLTransType);
        }
        public override bool Equals(Object obj)
        {
            GLTransType obj2 = obj as GLTransType;
            // Two unsaved rows (both with row number 0) compare by reference; otherwise the row
            // number alone decides.
            if (obj2 == null || (_RowNo == 0 && obj2._RowNo == 0))
                return (Object)this == (Object)obj2;
            return (_RowNo == obj2._RowNo);
        }
        public override int GetHashCode()
        {
            return _RowNo;
        }

        public int Version(int ClientAPIVersion) { return 3; }
        public int ClassId() { return CLASSID; }
        public void saveFields(Common.CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            w.write(_TransType);
            int presence = 0;
            if (_Code != null) presence += 1 << 0;
            // An account block is written when either the account or a nonzero account type is
            // set, so a type on its own still survives a round trip.
            if (_Account != null || (byte)_AccountType > 0) presence += 1 << 1;

            if (_OffsetAccount != null || (byte)_OffsetAccountType > 0) presence += 1 << 2;

            w.writeByte((byte)presence);
            if (((presence >> 0) & 1) != 0)
                w.write(_Code);
            if (((presence >> 1) & 1) != 0)
            {
                w.writeByte((byte)_AccountType);
                Streaming.writeString(_Account, w);
            }
            if (((presence >> 2) & 1) != 0)
            {
                w.writeByte((byte)_OffsetAccountType);
                Streaming.writeString(_OffsetAccount, w);
            }
        }
        public void loadFields(Common.CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 3)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;

            _RowNo = StreamingManager.readShortId(r);
            // The cache is looked up by company and row number; when it returns null, the object
            // itself supplies the existing values.
            GLTransType cached = (GLTransType)Company.GetRecordFromCache(_CompanyId, typeof(GLTransType), _RowNo) ?? this;
            _TransType = Streaming.readString(r, cached._TransType, 40);
            var presence = r.readByte();
            if ((presence & 1) != 0)
                _Code = Streaming.readString(r, cached._Code, 10);
            else
                _Code = null;
            // Fields without their bit are reset rather than left alone: the code and each account
            // become null and each type becomes Finans. Reloading into an object that already
            // holds data therefore drops its old values.
            if ((presence & 2) != 0)
            {
                _AccountType = (GLJournalAccountType)r.readByte();
                _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            }
            else
            {
                _AccountType = GLJournalAccountType.Finans; 
                _Account = null;
            }
            if ((presence & 4) != 0)
            {
                _OffsetAccountType = (GLJournalAccountType)r.readByte();
                _OffsetAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            }
            else
            {
                _OffsetAccountType = GLJournalAccountType.Finans; 
                _OffsetAccount = null;
            }
        }

        public GLTransType()
        {

        }
        public int CompanyId
        {
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = value;
            }
            get
            {
                return _CompanyId;
            }
        }
    }
}
