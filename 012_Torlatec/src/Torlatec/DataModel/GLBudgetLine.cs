/*
 * Holds one amount line of a budget and streams runs of lines as differences from the line before.
 * A line carries an account, dimensions, period, amount, regulation, quantity and a flag byte. The
 * writer and the reader each keep the last line they handled in clientParm. saveFields sets a bit
 * only for fields that differ from that previous line, and loadFields copies each unsent field
 * from its own previous line, so lines must be read in the order they were written. With no
 * previous line, saveFields sends every field, except the quantity when it is zero.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;
namespace Torlatec.DataModel
{
    public class GLBudgetLine : TorlatecChildEntity
    {
        #region Private fields
        private int _CompanyId;
        #endregion

        #region Standard properties
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        #endregion

        #region Class properties
        protected internal int _RowId;
        public Byte _Flags;
        public string _Comment;
        public string _BudgetId;
        public string _Account;
        /// <summary>
        /// The recurring method is the part of _Flags under the Methods mask, read and written as
        /// the enum value itself.
        /// </summary>
        public RecurringMethod _Recurring { get { return (RecurringMethod)(_Flags & (Byte)GLBudgetFlags.Methods); } set { _Flags = IntValue.ChangeValueBits(_Flags, (Byte)GLBudgetFlags.Methods, (Byte)value); } }
        public bool _Disable { get { return (_Flags & (Byte)GLBudgetFlags.Disable) != 0; } set { _Flags = IntValue.ChangeValueBits(_Flags, (Byte)GLBudgetFlags.Disable, value); } }
        public double _Amount;
        public double _Regulate;
        public double _Qty;
        public DateTime _Date;
        public DateTime _ToDate;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
        #endregion

        #region method implementation
        public bool HasValues() { return _Comment != null || _Amount.HasValue(); }
        public bool MasterIsSet() { return _BudgetId.HasValue();}
        public Type GetMaster() { return typeof(GLBudget); }
        /// <summary>
        /// A null master is ignored. A GLBudget master gives the budget name and resets RowId to
        /// zero; a GLAccount master gives only the account.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            if (MasterEntity == null)
                return;
            _CompanyId = MasterEntity.CompanyId;

            var master = MasterEntity as GLBudget;
            if (master != null)
            {
                _BudgetId = master._Name;
                // With RowId at zero, Equals falls back to reference equality unless the other
                // line has a row id.
                _RowId = 0;
            }
            else
            {
                var m = MasterEntity as Torlatec.DataModel.GLAccount;
                if (m != null)
                    _Account = m._Account;
            }
        }
        #endregion

        #region serialize support
        public Type BaseEntityType() { return typeof(GLBudgetLine); }

        public override bool Equals(object obj)
        {
            var ob = obj as GLBudgetLine;
            // Once either side has a row id, equality needs the same row id and the same budget
            // name.
            if (ob != null && (ob._RowId != 0 || _RowId != 0))
                return _RowId == ob._RowId && _BudgetId == ob._BudgetId;
            return object.ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return _RowId;
        }

        public int Version(int ClientAPIVersion)
        {
            // Clients below API version 82 get version 1, which has no quantity.
            return ClientAPIVersion < 82 ? 1 : 2;
        }
        public int ClassId() { return 124; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The previous line written on this writer; it is null for the first line of a run.
            var parmF = w.clientParm as GLBudgetLine;
            int bits;
            if (parmF != null)
            {
                bits = 0;
                // Bit values: 1 budget, 2 account, 4 amount, 8 regulation, 16 date, 32 to-date,
                // 256 to 4096 dimensions 1 to 5, 8192 quantity. For example, a line that differs
                // from the one before only in amount and date gets 4 + 16 = 20.
                if (_BudgetId != parmF._BudgetId) bits |= 1;
                if (_Account != parmF._Account) bits |= 2;
                if (_Amount != parmF._Amount) bits |= 4;
                if (_Regulate != parmF._Regulate) bits |= 8;
                if (_Date != parmF._Date) bits |= 16;
                if (_ToDate != parmF._ToDate) bits |= 32;
                if (_Dim1 != parmF._Dim1) bits |= 256;
                if (_Dim2 != parmF._Dim2) bits |= 512;
                if (_Dim3 != parmF._Dim3) bits |= 1024;
                if (_Dim4 != parmF._Dim4) bits |= 2048;
                if (_Dim5 != parmF._Dim5) bits |= 4096;
                // The quantity bit is set only when the version allows it.
                if (_Qty != parmF._Qty && SaveVersion >= 2) bits |= 8192;
            }
            else
            {
                // Without a previous line, every field bit except quantity is set, which is 8063.
                // Quantity is added only when it is nonzero and the version is 2 or later.
                bits = 1+2+4+8+16+32+256+512+1024+2048+4096;     // all
                if (_Qty != 0 && SaveVersion >= 2)
                    bits |= 8192;
            }
            w.writeNum(bits);
            // The row id is always sent, whatever the bits say.
            w.writeNum(_RowId);
            if ((bits & 1) != 0) Streaming.writeString(_BudgetId, w);
            if ((bits & 2) != 0) Streaming.writeString(_Account, w);
            // Dimensions are written between account and amount, out of bit order. loadFields
            // reads them in this same order.
            if ((bits & 256) != 0) Streaming.writeString(_Dim1, w);
            if ((bits & 512) != 0) Streaming.writeString(_Dim2, w);
            if ((bits & 1024) != 0) Streaming.writeString(_Dim3, w);
            if ((bits & 2048) != 0) Streaming.writeString(_Dim4, w);
            if ((bits & 4096) != 0) Streaming.writeString(_Dim5, w);
            if ((bits & 4) != 0) Streaming.writeMoney(_Amount, w);
            if ((bits & 8) != 0) Streaming.writeMoney(_Regulate, w);
            if ((bits & 16) != 0) Streaming.writeSmallDate(_Date, w);
            if ((bits & 32) != 0) Streaming.writeSmallDate(_ToDate, w);
            if ((bits & 8192) != 0) Streaming.writeMoney(_Qty, w);

            // The comment and the flag byte are always sent in full, not as differences.
            Streaming.writeString(_Comment, w);
            w.writeByte(_Flags);
            // This line becomes the previous line for the next line written on this writer.
            w.clientParm = this;
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2) VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            // The previous line read on this reader; unsent fields are copied from it.
            var parmF = r.clientParm as GLBudgetLine;
            var bits = (int)r.readNum();
            _RowId = (int)r.readNum();
            if ((bits & 1) != 0) _BudgetId = Streaming.ReadKeyStr(r, typeof(GLBudget));
            else _BudgetId = parmF._BudgetId;
            if ((bits & 2) != 0) _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            else _Account = parmF._Account;
            if ((bits & 256) != 0) _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else _Dim1 = parmF._Dim1;
            if ((bits & 512) != 0) _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else _Dim2 = parmF._Dim2;
            if ((bits & 1024) != 0) _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else _Dim3 = parmF._Dim3;
            if ((bits & 2048) != 0) _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else _Dim4 = parmF._Dim4;
            if ((bits & 4096) != 0) _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else _Dim5 = parmF._Dim5;
            if ((bits & 4) != 0) _Amount = Streaming.readMoney(r);
            else _Amount = parmF._Amount;
            if ((bits & 8) != 0) _Regulate = Streaming.readMoney16Null(r);
            else _Regulate = parmF._Regulate;
            if ((bits & 16) != 0) _Date = Streaming.readSmallDate(r);
            else _Date = parmF._Date;
            if ((bits & 32) != 0) _ToDate = Streaming.readSmallDateNull(r);
            else _ToDate = parmF._ToDate;
            // An unsent quantity comes from the previous line when there is one, and is zero
            // otherwise.
            if ((bits & 8192) != 0) _Qty = Streaming.readMoney32Null(r);
            else if (parmF != null)
                _Qty = parmF._Qty;
            else
                _Qty = 0;

            _Comment = Streaming.readStringClientOrg(r, _Comment, 40);

            _Flags = r.readByte();
            // This line becomes the previous line for the next line read, mirroring saveFields.
            r.clientParm = this;
        }
        #endregion
    }
}
