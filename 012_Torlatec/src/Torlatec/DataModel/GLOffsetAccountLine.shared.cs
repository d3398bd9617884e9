/*
 * A child line of an offset-account template. It holds amount, percentage, text, invoice, account,
 * VAT, five dimensions, a project block and currency. saveFields builds a bit mask from the fields
 * that hold values, writes the mask first and then writes only the flagged fields. loadFields
 * reads the mask and resets each absent field to its default, so a reused instance keeps nothing
 * from an earlier load. SetMaster takes owner, account or currency from the record it is attached
 * to. Version gates the project block (from 2) and the invoice (from 3).
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class GLOffsetAccountLine : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        int _CompanyId;
        protected internal int _RowId;
        internal Int16 _GLOffsetAccountId;
        public GLJournalAccountType _AccountType;
        public string _Text;
        public string _Invoice;
        public string _Account;
        public string _Vat;
        public string _Project;
        public string _PrCategory;
        public string _WorkSpace;
        public double _Amount;
        public double _Pct;
        public double _Qty;
        public Currencies _Currency;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;

        /// <summary>
        /// A line counts as filled when text or account is set, or when Streaming.HasValue holds
        /// for amount or percentage. VAT, dimensions, project and currency are not checked.
        /// </summary>
        public bool HasValues() { return _Text != null || _Account != null || Streaming.HasValue(_Amount) || Streaming.HasValue(_Pct); }
        public bool MasterIsSet() { return Streaming.HasValue(_GLOffsetAccountId); }
        public Type GetMaster() { return typeof(GLOffsetAccountTemplate); }
        /// <summary>
        /// Only the first matching master type is applied. A template sets the owner id and resets
        /// _RowId to 0. An account fills _Account and sets the type to Finans. A journal line,
        /// document or bank statement line sets only the currency. Any other master sets only the
        /// company id, and a null master changes nothing.
        /// </summary>
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            if (MasterEntity != null)
            {
                _CompanyId = MasterEntity.CompanyId;

                var glOffset = MasterEntity as GLOffsetAccountTemplate;
                if (glOffset != null)
                {
                    _GLOffsetAccountId = (Int16)glOffset.RowId;
                    _RowId = 0;
                    return;
                }

                var glAccount = MasterEntity as GLAccount;
                if (glAccount != null)
                {
                    _Account = glAccount._Account;
                    _AccountType = GLJournalAccountType.Finans;
                    return;
                }
                var postLine = MasterEntity as GLDailyJournalLine;
                if (postLine != null)
                {
                    _Currency = (Currencies)postLine._Currency;
                    return;
                }
                var doc = MasterEntity as Document;
                if (doc != null)
                {
                    _Currency = (Currencies)doc._Currency;
                    return;
                }
                var statementLine = MasterEntity as BankStatementLine;
                if (statementLine != null)
                {
                    _Currency = statementLine._Currency;
                    return;
                }
            }
        }
        public Type BaseEntityType()
        {
            return typeof(GLOffsetAccountLine);
        }

        /// <summary>
        /// When this line has a nonzero row id, two lines are equal if both row id and template id
        /// match. GetHashCode uses only _RowId, which is consistent because equal lines share it.
        /// </summary>
        public override bool Equals(Object obj)
        {
            GLOffsetAccountLine record = obj as GLOffsetAccountLine;
            if (record != null)
            {
                if ((RowId != 0 || this._RowId != 0))
                    return this._RowId == record._RowId && this._GLOffsetAccountId == record._GLOffsetAccountId;
            }
            return (object)this == (object)record;
        }
        public override int GetHashCode()
        {
            return _RowId;
        }

        /// <summary>
        /// API level below 89 gives version 1, 89–90 give 2, and 91 and up give 3. The version
        /// decides whether saveFields may flag the project block (from 2) and the invoice (from 3).
        /// </summary>
        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 89) return 1;
            if (ClientAPIVersion < 91) return 2;
            return 3;
        }
        public int ClassId()
        {
            return 164;
        }

        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion)
        {
            // Mask bits: 1 template id, 2 account, 4 amount, 8 text, 16 percentage, 32 VAT,
            // 256–4096 dimensions 1–5, 8192 project block, 16384 currency, 32768 invoice. For
            // example, a line with template id 3, an account and an amount of 250 gets 1 | 2 | 4 =
            // 7.
            int fieldSet = 0;
            if (_GLOffsetAccountId != 0)
                fieldSet |= 1;
            if (_Account != null)
                fieldSet |= 2;
            if (Streaming.GetValueOrDefault(_Amount) != 0d)
                fieldSet |= 4;
            if (_Text != null)
                fieldSet |= 8;
            if (Streaming.GetValueOrDefault(_Pct) != 0d)
                fieldSet |= 16;
            if (_Vat != null)
                fieldSet |= 32;
            if (_Dim1 != null)
                fieldSet |= 256;
            if (_Dim2 != null)
                fieldSet |= 512;
            if (_Dim3 != null)
                fieldSet |= 1024;
            if (_Dim4 != null)
                fieldSet |= 2048;
            if (_Dim5 != null)
                fieldSet |= 4096;
            if (_Project != null && SaveVersion >= 2)
                fieldSet |= 8192;
            if (_Invoice != null && SaveVersion >= 3)
                fieldSet |= 8192 * 4;
            // The currency bit does not depend on SaveVersion. Currencies.XXX is also the value
            // that loadFields restores when the bit is clear.
            if (_Currency != Currencies.XXX)
                fieldSet |= 8192 * 2;

            // The mask and _RowId are written in every case. After them, the field order differs
            // from the bit order and must match loadFields exactly: id, amount, percentage, text,
            // invoice, account, VAT, dimensions, project block, currency.
            w.writeNum(fieldSet);
            w.writeNum(_RowId);
            if ((fieldSet & 1) != 0)
                StreamingManager.writeShortId(_GLOffsetAccountId, w);
            if ((fieldSet & 4) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_Amount), w);
            if ((fieldSet & 16) != 0)
                Streaming.writeMoney(Streaming.GetValueOrDefault(_Pct), w);
            if ((fieldSet & 8) != 0)
                w.writeNotNullStr(_Text);
            if ((fieldSet & (8192 * 4)) != 0)
                w.writeNotNullStr(_Invoice);
            if ((fieldSet & 2) != 0)
            {
                // The account type byte travels only together with the account.
                w.write((byte)_AccountType);
                Streaming.writeString(_Account, w);
            }
            if ((fieldSet & 32) != 0)
                Streaming.writeString(_Vat, w);
            if ((fieldSet & 256) != 0)
                Streaming.writeString(_Dim1, w);
            if ((fieldSet & 512) != 0)
                Streaming.writeString(_Dim2, w);
            if ((fieldSet & 1024) != 0)
                Streaming.writeString(_Dim3, w);
            if ((fieldSet & 2048) != 0)
                Streaming.writeString(_Dim4, w);
            if ((fieldSet & 4096) != 0)
                Streaming.writeString(_Dim5, w);
            // Category, work space and quantity ride under the project's bit, and they are written
            // even when they are empty.
            if ((fieldSet & 8192) != 0)
            {
                w.writeNotNullStr(_Project);
                w.write(_PrCategory);
                w.write(_WorkSpace);
                Streaming.writeMoney(_Qty, w);
            }
            if ((fieldSet & (8192 * 2)) != 0)
                w.writeByte((byte)_Currency);
        }

        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 3) { VersionException.Exit(this, SavedWithVersion); }
            _CompanyId = r.CompanyId;
            int fieldSet = (int)r.readNum();
            _RowId = (int)r.readNum();
            // These three are reset up front because their reads below have no else branch.
            _GLOffsetAccountId = 0;
            _Amount = 0;
            _Pct = 0;

            if ((fieldSet & 1) != 0)
                _GLOffsetAccountId = StreamingManager.readShortId(r);
            if ((fieldSet & 4) != 0)
                _Amount = Streaming.readMoneyNull(r);
            if ((fieldSet & 16) != 0)
                _Pct = Streaming.readMoney16Null(r);
            if ((fieldSet & 8) != 0)
                _Text = Streaming.readStringClientOrg(r, _Text, 50);
            else
                _Text = null;
            if ((fieldSet & (8192 * 4)) != 0)
                _Invoice = Streaming.readStringClientOrg(r, _Invoice, 40);
            else
                _Invoice = null;

            if ((fieldSet & 2) != 0)
            {
                _AccountType = (GLJournalAccountType)r.readByte();
                _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            }
            else
            {
                // Without an account the type defaults to Finans, the same type SetMaster sets for
                // an account master.
                _AccountType = GLJournalAccountType.Finans;
                _Account = null;
            }

            if ((fieldSet & 32) != 0)
                _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            else
                _Vat = null;
            if ((fieldSet & 256) != 0)
                _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            else
                _Dim1 = null;
            if ((fieldSet & 512) != 0)
                _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            else
                _Dim2 = null;
            if ((fieldSet & 1024) != 0)
                _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            else
                _Dim3 = null;
            if ((fieldSet & 2048) != 0)
                _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            else
                _Dim4 = null;
            if ((fieldSet & 4096) != 0)
                _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            else
                _Dim5 = null;

            if ((fieldSet & 8192) != 0)
            {
                _Project = Streaming.ReadKeyStr(r, typeof(Project));
                _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
                _WorkSpace = Streaming.ReadKeyStr(r, typeof(PrWorkSpace));
                _Qty = Streaming.readMoney32Null(r);
            }
            else
            {
                _Project = null;
                _PrCategory = null;
                _WorkSpace = null;
                _Qty = 0d;
            }
            // The default Currencies.XXX is the same value that makes saveFields leave the
            // currency bit clear, so a save and load keeps the currency.
            if ((fieldSet & (8192 * 2)) != 0)
                _Currency = (Currencies)r.readByte();
            else
                _Currency = Currencies.XXX;
        }

        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        public int GLOffsetAccountId { get { return _GLOffsetAccountId; } }
    }
}
