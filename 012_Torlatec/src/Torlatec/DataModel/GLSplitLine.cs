/*
 * Holds one line of a split template: an offset or allocation account, an amount or percentage,
 * period settings and allocation dimensions, linked to its GLSplitTemplate by the template's row
 * id. SetMaster copies the company and the template row id and clears the line's own row id.
 * Streaming uses version 1 with one special case: for an accrual line, a percentage of exactly 100
 * is written as a single zero byte and read back as 100, so the write and read sides rely on each
 * other. HasValues reports whether the line carries any allocation data.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.Common.User;

namespace Torlatec.DataModel
{
    public class GLSplitLine : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        #region Properties
        int _SplitRowId;
        int _RowId;
        int _CompanyId;
        public bool HasValues()
        {
            // A line counts as filled when either account is set, or when Streaming.HasValue finds
            // a value in the amount or the percentage. Period, type and dimension fields alone do
            // not count.
            return _OffsetAccount != null || _AllocAccount != null || Streaming.HasValue(_Amount) || Streaming.HasValue(_Pct);
        }
        /// <summary>
        /// The link to the template is the stored template row id, so a template that has no row id
        /// yet leaves the line unlinked.
        /// </summary>
        public bool MasterIsSet() { return _SplitRowId != 0; }
        public Type GetMaster() { return typeof(GLSplitTemplate); }
        public void SetMaster(TorlatecBaseEntity MasterEntity) 
        { 
            _CompanyId = MasterEntity.CompanyId;
            var template = MasterEntity as GLSplitTemplate;
            if (template != null)
            {
                _SplitRowId = template.RowId;
                // Clearing the row id marks the line as new under its template.
                _RowId = 0;
            }
        }
        public byte _Periods;
        public byte _EneryNthMonth;
        public byte _Flags;
        public string _TransType;
        public string _AllocAccount;
        public string _OffsetAccount;
        public double _Amount;
        public double _Pct;
        public string _AllocDim1;
        public string _AllocDim2;
        public string _AllocDim3;
        public string _AllocDim4;
        public string _AllocDim5;

        public bool _Accrual
        {
            get { return (_Flags & 1) != 0; }
            set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); }
        }
        public bool _FirstDayInMonth
        {
            get { return (_Flags & 2) != 0; }
            set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); }
        }
        #endregion

        #region Object overrides
        public Type BaseEntityType() { return typeof(GLSplitLine); }
        public override bool Equals(Object obj)
        {
            var e = obj as GLSplitLine;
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

        public int ClassId() { return 84; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.writeNum(_SplitRowId);
            w.write(_Flags);
            w.writeByte(_Periods);
            w.writeByte(_EneryNthMonth);
            Streaming.writeMoney(_Amount, w);
            // For an accrual line at 100%, a zero byte is stored instead of a money value.
            // Example: _Pct 100 with _Flags 1 writes 0; on load _Pct reads 0, _Accrual is true, so
            // _Pct becomes 100 again. A non-accrual line at 100 is written as a normal money
            // value.
            if (_Pct == 100d && _Accrual)
                w.writeByte0();
            else
                Streaming.writeMoney(_Pct, w);
            Streaming.writeString(_AllocAccount, w);
            Streaming.writeString(_OffsetAccount, w);
            Streaming.writeString(_TransType, w);
            Streaming.writeString(_AllocDim1, w);
            Streaming.writeString(_AllocDim2, w);
            Streaming.writeString(_AllocDim3, w);
            Streaming.writeString(_AllocDim4, w);
            Streaming.writeString(_AllocDim5, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // This class throws VersionException directly for any version other than 1, unlike the
            // Exit call used in the other classes here.
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _SplitRowId = (int)r.readNum();
            // Flags must be read before the percentage, because the rule below that turns 0 into
            // 100 tests _Accrual.
            _Flags = r.readByte();
            _Periods = r.readByteNull();
            _EneryNthMonth = r.readByteNull();
            _Amount = r.readMoneyNull();
            _Pct = StreamingManager.readMoney(r);
            // On an accrual line, a percentage that reads as 0 becomes 100 no matter how it was
            // written.
            if (_Pct == 0d && _Accrual)
                _Pct = 100d;
            _AllocAccount = r.ReadKeyStr(typeof(GLAccount));
            _OffsetAccount = r.ReadKeyStr(typeof(GLAccount));
            _TransType = r.ReadKeyStr(typeof(GLTransType));
            _AllocDim1 = r.ReadKeyStr(typeof(GLDimType1));
            _AllocDim2 = r.ReadKeyStr(typeof(GLDimType2));
            _AllocDim3 = r.ReadKeyStr(typeof(GLDimType3));
            _AllocDim4 = r.ReadKeyStr(typeof(GLDimType4));
            _AllocDim5 = r.ReadKeyStr(typeof(GLDimType5));
        }

        #endregion

        #region Get/Set
        
        /// <summary>
        /// Row id of the owning split template; MasterIsSet reports true when this is nonzero.
        /// </summary>
        public int SplitRowId { get { return _SplitRowId; } set { _SplitRowId = value; } }
        
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        #endregion
    }
}
