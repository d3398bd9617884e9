/*
 * Describes a split rule attached to a general ledger account: how an amount or a percentage is
 * spread over allocation and offset accounts and dimensions across periods, with two flag bits for
 * accrual and first day in month. SetMaster takes the account and company from a GLAccount master
 * and clears the row id. saveFields and loadFields stream under version 1 in one fixed order: row
 * id, flags, period settings, amount, percentage, account keys, transaction type, then two groups
 * of five dimension keys. Equality and hashing follow the row id.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.Common.User;

namespace Torlatec.DataModel
{
    public class GLSplitAccount : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        #region Properties
        int _RowId;
        int _CompanyId;
        /// <summary>
        /// The master counts as set once an account key is present.
        /// </summary>
        public bool MasterIsSet() { return _Account != null; }
        public Type GetMaster() { return typeof(GLAccount); }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var mainAccount = MasterEntity as GLAccount;
            // When the master is not a GLAccount, only the company id is copied, and the account
            // and row id stay as they were.
            if (mainAccount != null)
            {
                _Account = mainAccount._Account;
                // With the row id cleared, the record counts as unsaved, so Equals falls back to
                // instance identity.
                _RowId = 0;
            }
        }
        public byte _Periods;
        public byte _EneryNthMonth;
        public byte _Flags;
        public string _TransType;
        public string _Account;
        public string _AllocAccount;
        public string _OffsetAccount;
        public double _Amount;
        public double _Pct;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        public string _AllocDim1;
        public string _AllocDim2;
        public string _AllocDim3;
        public string _AllocDim4;
        public string _AllocDim5;
        /// <summary>
        /// Bit 0 (value 1) of _Flags. The setter clears that bit and then sets it from the value,
        /// leaving the other bits alone; for example, _Flags 2 set to true gives 3.
        /// </summary>
        public bool _Accrual
        {
            get { return (_Flags & 1) != 0; }
            set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); }
        }
        /// <summary>
        /// Bit 1 (value 2) of _Flags, masked the same way; for example, _Flags 3 set to false gives
        /// 1.
        /// </summary>
        public bool _FirstDayInMonth
        {
            get { return (_Flags & 2) != 0; }
            set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); }
        }
        #endregion

        #region Object overrides
        public Type BaseEntityType() { return typeof(GLSplitAccount); }
        public override bool Equals(Object obj)
        {
            var e = obj as GLSplitAccount;
            if (e != null)
            {
                if (e._RowId != 0 || _RowId != 0)
                    return (_RowId == e._RowId);
                else
                    return (object)this == (object)e;
            }
            else
                return false;
        }
        public override int GetHashCode() { return (int)_RowId; } 
        #endregion

        #region Properties used for streaming functions and update info into card
        public int Version(int ClientAPIVersion)
        {
            return 1;
        }

        /// <summary>
        /// The class id 11 is written here as a literal rather than through a CLASSID constant.
        /// </summary>
        public int ClassId() { return 11; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.writeByte(_Flags);
            w.writeByte(_Periods);
            w.writeByte(_EneryNthMonth);
            // Amount and percentage both go through writeMoney, but the reader takes the amount
            // with readMoneyNull and the percentage with readMoney32Null, so the two sides must
            // stay in step when either changes.
            Streaming.writeMoney(_Amount, w);
            Streaming.writeMoney(_Pct, w);
            Streaming.writeString(_Account, w);
            Streaming.writeString(_AllocAccount, w);
            Streaming.writeString(_OffsetAccount, w);
            Streaming.writeString(_TransType, w);
            Streaming.writeString(_Dim1, w);
            Streaming.writeString(_Dim2, w);
            Streaming.writeString(_Dim3, w);
            Streaming.writeString(_Dim4, w);
            Streaming.writeString(_Dim5, w);
            Streaming.writeString(_AllocDim1, w);
            Streaming.writeString(_AllocDim2, w);
            Streaming.writeString(_AllocDim3, w);
            Streaming.writeString(_AllocDim4, w);
            Streaming.writeString(_AllocDim5, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only version 1 is accepted; any other version goes to VersionException.Exit.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _Flags = r.readByte();
            _Periods = r.readByteNull();
            _EneryNthMonth = r.readByteNull();
            _Amount = r.readMoneyNull();
            _Pct = r.readMoney32Null();
            // Each key is read with the entity type it refers to: three GLAccount keys, one
            // GLTransType key, then dimension types 1 to 5 twice, first for the source dimensions
            // and then for the allocation dimensions. This matches the write order.
            _Account = r.ReadKeyStr(typeof(GLAccount));
            _AllocAccount = r.ReadKeyStr(typeof(GLAccount));
            _OffsetAccount = r.ReadKeyStr(typeof(GLAccount));
            _TransType = r.ReadKeyStr(typeof(GLTransType));
            _Dim1 = r.ReadKeyStr(typeof(GLDimType1));
            _Dim2 = r.ReadKeyStr(typeof(GLDimType2));
            _Dim3 = r.ReadKeyStr(typeof(GLDimType3));
            _Dim4 = r.ReadKeyStr(typeof(GLDimType4));
            _Dim5 = r.ReadKeyStr(typeof(GLDimType5));
            _AllocDim1 = r.ReadKeyStr(typeof(GLDimType1));
            _AllocDim2 = r.ReadKeyStr(typeof(GLDimType2));
            _AllocDim3 = r.ReadKeyStr(typeof(GLDimType3));
            _AllocDim4 = r.ReadKeyStr(typeof(GLDimType4));
            _AllocDim5 = r.ReadKeyStr(typeof(GLDimType5));
        }

        #endregion

        #region Get/Set
        
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        /// <summary>
        /// The company id keeps its first nonzero value, and later assignments are ignored.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        #endregion
    }
}
