/*
 * A cost entry keyed by its code and identified internally by a short row number. It holds a name,
 * an account, an amount, a currency and two flag bits. saveFields and loadFields stream the same
 * fields in the same order. The amount, currency and flags are present only from format version 2.
 */
#pragma warning disable CS1591
using System;
using System.Collections.Generic;
using Torlatec.Common;
using ZenmeTor.System;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    public class CreditorOrderCost : TorlatecBaseEntity
    {
        public int _CompanyId;
        /// <summary>
        /// The row number is stored as a short. RowId widens it on read and truncates it on write,
        /// so 70000 is stored as 4464.
        /// </summary>
        private short _RowNo;
        public string _Code;
        public string _Name;
        public string _Account;
        public double _Amount;
        private byte _Flags;

        public Currencies _Currency;

        public int RowId
        {
            get { return _RowNo; }
            set { _RowNo =(short) value; }
        }

        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }

        public string KeyStr { get { return _Code; } set { _Code = value;  } }
        public String KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Code"; } }
        public DateTime UpdatedAt { get; set; }
        public bool HasNotes { get { return false; } set {  } }
        public bool HasDocs { get { return false; } set {  } }
        public object Attachment { get; set; }
        public Type BaseEntityType()
        {
            return typeof(CreditorOrderCost);
        }

        /// <summary>
        /// Equal by row number when either side has a nonzero one; otherwise only the same instance
        /// is equal. The hash is the row number too.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CreditorOrderCost e)
            {
                if (e._RowNo != 0 || this._RowNo != 0)
                    return this._RowNo == e._RowNo;
            }
            return this == obj;
        }
        public override int GetHashCode()
        {
            return _RowNo;
        }
        /// <summary>
        /// API levels 77 and above get format 2 with the amount, currency and flags; older clients
        /// get format 1 without them.
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion >= 77)
                return 2;
            return 1;
        }
        public int ClassId() { return CLASSID; }
        public const int CLASSID = 196;

        /// <summary>
        /// Bit 1 of _Flags; _PostOnCreditor below uses bit 2, and both setters keep the other bits.
        /// </summary>
        public bool _IsPct { 
            get { return (Streaming.GetValueOrDefault(_Flags) & 1) != 0; }
            set {  _Flags = (byte)((Streaming.GetValueOrDefault(_Flags) & ~1) | (value ? 1 : 0));  }
        }

        public bool _PostOnCreditor
        {
            get { return (Streaming.GetValueOrDefault(_Flags) & 2) != 0; }
            set { _Flags = (byte)((Streaming.GetValueOrDefault(_Flags) & ~2) | (value ? 2 : 0)); }
        }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeShortId(_RowNo, w);
            Streaming.writeString(_Code, w);
            Streaming.writeString(_Name, w);
            Streaming.writeString(_Account, w);
            if (SaveVersion >= 2)
            {
                Streaming.writeMoney(_Amount, w);
                w.write((byte)_Currency);
                w.write(_Flags);
            }
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Formats above 2 are rejected. A format 1 stream leaves the amount, currency and
            // flags as they were.
            if (SavedWithVersion > 2) VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowNo = StreamingManager.readShortId(r);
            // A cached record with the same row number supplies the default values for the string
            // reads; this object does so when nothing is cached. The account is read as a
            // GLAccount key.
            var def = (CreditorOrderCost)Company.GetRecordFromCache(_CompanyId, typeof(CreditorOrderCost), _RowNo) ?? this;
            _Code = Streaming.readString(r, def._Code, 20);
            _Name = Streaming.readString(r, def._Name, 50);
            _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            if (SavedWithVersion >= 2)
            {
                _Amount = Streaming.readMoney(r);
                _Currency = (Currencies)r.readByte();
                _Flags = r.readByte();
            }
        }
    }
}
