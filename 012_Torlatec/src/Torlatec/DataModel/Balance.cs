/*
 * Stores a balance report layout and its columns, packing most options into bit fields. Balance
 * holds the report-wide settings: a short of flags, a 64-bit value of widths and print settings,
 * the account range, the front-page texts, and the BalanceColumn list it streams inline. Each
 * BalanceColumn carries a period, a calculation method, format flags, an optional other company
 * and up to five dimension filter lists. Both classes pick a stream version from the client API
 * level, and their save and load methods branch on that version in matching order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torlatec.Common;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.DataModel
{
    public class Balance : TorlatecBaseEntity
    {
        public const int CLASSID = 85;
        int _CompanyId;
        int _RowId;
        public string _Name;
        public int _Columns;
        /// <summary>
        /// Bits 0-4 mark dimensions 1-5 as used. The rest are: 5 skip sum accounts, 6 landscape, 7
        /// skip zero accounts, 8 external, 9 only sum accounts, 10-11 show type, 12 front page off,
        /// 13 sort extern, 14 show zero.
        /// </summary>
        short _Flags;
        public string _FromAccount, _ToAccount, _Template, _FrontPage, _FrontPage2, _ReportFrontPage;
        /// <summary>
        /// Packed layout: byte 0 is the account width, byte 1 the name width, byte 2 the dimension
        /// width, byte 3 the amount width and byte 4 the line space. Bit 40 includes the dimension
        /// name, bits 41-47 hold the left margin and byte 6 the font size.
        /// </summary>
        long _ColumnSize;
        public object FrontPageData;
        public List<BalanceColumn> ColumnList;

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
        }
        public bool GetDimUsed(int DimX)
        {
            // DimX counts from 1, so DimX 3 tests bit 2 (mask 4). A DimX of 0 or below reports
            // false, and the setter ignores it.
            if (DimX > 0)
                return (_Flags & (1 << (DimX - 1))) != 0;
            return false;
        }
        public void SetDimUsed(int DimX, bool value)
        {
            if (DimX > 0)
            {
                var addVal = (1 << (DimX - 1));
                _Flags = (short)((_Flags & ~addVal) | (value ? addVal : 0));
            }
        }
        public bool _SkipSumAccounts
        {
            get { return (_Flags & (1 << 5)) != 0; }
            set { _Flags = (short)((_Flags & ~(1 << 5)) | (value ? (1 << 5) : 0)); }
        }
        public bool _Landscape
        {
            get { return (_Flags & (1 << 6)) != 0; }
            set { _Flags = (short)(_Flags & ~(1 << 6) | (value ? (1 << 6) : 0)); }
        }
        public bool _Skip0Accounts
        {
            get { return (_Flags & (1 << 7)) != 0; }
            set { _Flags = (short)(_Flags & ~(1 << 7) | (value ? (1 << 7) : 0)); }
        }
        public bool _UseExternal
        {
            get { return (_Flags & (1 << 8)) != 0; }
            set { _Flags = (short)(_Flags & ~(1 << 8) | (value ? (1 << 8) : 0)); }
        }
        public bool _OnlySumAccounts
        {
            get { return (_Flags & (1 << 9)) != 0; }
            set { _Flags = (short)(_Flags & ~(1 << 9) | (value ? (1 << 9) : 0)); }
        }
        public int _ShowType
        {
            get { return ((_Flags >> 10) & 3); }
            // Two bits hold values 0-3. Higher bits of the value are dropped, so 5 is stored as 1.
            set { _Flags = (short)((_Flags & ~(3 << 10)) | ((value & 3) << 10)); }
        }
        public bool _PrintFrontPage
        {
            // Inverted bit: a cleared bit 12 means the front page is printed, so a record with no
            // flags set prints it.
            get { return (_Flags & (1 << 12)) == 0; }
            set { _Flags = (short)((_Flags & ~(1 << 12)) | (value ? 0 : (1 << 12))); }
        }
        public bool _SortExtern
        {
            get { return (_Flags & (1 << 13)) != 0; }
            set { _Flags = (short)(_Flags & ~(1 << 13) | (value ? (1 << 13) : 0)); }
        }
        public bool _ShowZero
        {
            get { return (_Flags & (1 << 14)) != 0; }
            set { _Flags = (short)(_Flags & ~(1 << 14) | (value ? (1 << 14) : 0)); }
        }

        public Type BaseEntityType()
        {
            return typeof(Balance);
        }
        public override bool Equals(object obj)
        {
            var other = obj as Balance;
            if (other != null)
            {
                // Equality by RowId applies once either side has a row id. Two records without one
                // are equal only if they are the same object.
                if (other._RowId != 0 || _RowId != 0)
                    return (_RowId == other._RowId);
            }
            return this == (object)other;
        }
        public override int GetHashCode()
        {
            return RowId;
        }

        public int Version(int ClientAPIVersion)
        {
            // Levels below 68 give 4, 68-72 give 5, 73-89 give 6, and 90 and up give 7.
            if (ClientAPIVersion < 90)
            {
                if (ClientAPIVersion < 73)
                {
                    if (ClientAPIVersion < 68)
                        return 4;
                    return 5;
                }
                return 6;
            }
            return 7;
        }
        public int ClassId()
        {
            return CLASSID;
        }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.write(_Name);
            w.writeByte((byte)_Columns);
            // Before version 5 only the low byte of _Flags is written, so the options in bits 8-14
            // are not stored for such clients.
            if (SaveVersion >= 5)
                w.writeNum(_Flags);
            else
                w.writeByte((byte)_Flags);
            w.writeNum(Streaming.GetValueOrDefault(_ColumnSize));
            w.write(_FromAccount);
            w.write(_ToAccount);
            // Columns are written inline between the account range and the template; loadFields
            // reads them back at the same point.
            w.ToStream(ColumnList, false);
            w.write(_Template);
            w.write(_FrontPage);
            // Version 6 added _ReportFrontPage and version 7 added _FrontPage2 after it.
            // loadFields reads them under the same thresholds.
            if (SaveVersion >= 7)
            {
                w.write(_ReportFrontPage);
                w.write(_FrontPage2);
            }
            else if (SaveVersion >= 6)
                w.write(_ReportFrontPage);
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Versions 4 through 7 are accepted.
            if (SavedWithVersion < 4 || SavedWithVersion > 7)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _Name = Streaming.readStringClientOrg(r, _Name, 50);
            _Columns = r.readByte();
            if (SavedWithVersion >= 5)
                _Flags = (short)r.readNum();
            else
                _Flags = r.readByte();
            _ColumnSize = Streaming.readNum64Null(r);
            _FromAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _ToAccount = Streaming.ReadKeyStr(r, typeof(GLAccount));
            { // column generation
                // Column numbers are reassigned from stream position, starting at 1, so after
                // loading each column's _ColumnNo matches its place in ColumnList.
                var orgArr = r.ToArray(typeof(BalanceColumn));
                int boundLimit = orgArr.Length;
                for (int i = 0; i < boundLimit; i++)
                    ((BalanceColumn)orgArr[i])._ColumnNo = i + 1;
                ColumnList = new List<BalanceColumn>((BalanceColumn[])orgArr);
            }
            _Template = Streaming.readStringClientOrg(r, _Template, 40);
            _FrontPage = Streaming.readStringClientOrg(r, _FrontPage, 4000);
            if (SavedWithVersion >= 6)
            {
                _ReportFrontPage = Streaming.readStringClientOrg(r, _ReportFrontPage, 40);
                if (SavedWithVersion >= 7)
                    _FrontPage2 = Streaming.readStringClientOrg(r, _FrontPage2, 4000);
            }
        }
        [DontTransfer]
        public int CompanyId
        {
            get { return _CompanyId; }
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
        public int RowId
        {
            get { return _RowId; }
            set { _RowId = value; }
        }
        public string Name { get { return _Name; } }
        public byte ColumnSizeAccount
        {
            get { return (byte)_ColumnSize; }
            // Each setter clears its own byte and ORs in the new value, leaving the other packed
            // settings intact. For example, ColumnSizeName 20 stores 20 << 8 = 5120 in bits 8-15.
            set { _ColumnSize = (long)((_ColumnSize & ~0xFFL) | value); }
        }
        public byte ColumnSizeName
        {
            get { return (byte)(_ColumnSize >> 8); }
            set { _ColumnSize = (long)((_ColumnSize & ~(0xFFL << 8)) | ((long)value << 8)); }
        }
        public byte ColumnSizeDim
        {
            get { return (byte)(_ColumnSize >> 16); }
            set { _ColumnSize = (long)((_ColumnSize & ~(0xFFL << 16)) | ((long)value << 16)); }
        }
        public byte ColumnSizeAmount
        {
            get { return (byte)(_ColumnSize >> 24); }
            set { _ColumnSize = (long)((_ColumnSize & ~(0xFFL << 24)) | ((long)value << 24)); }
        }
        public byte LineSpace
        {
            get { return (byte)(_ColumnSize >> 32); }
            set { _ColumnSize = (long)((_ColumnSize & ~(0xFFL << 32)) | ((long)value << 32)); }
        }
        public byte LeftMargin
        {
            // Only 7 bits are used, because bit 40 holds _InclDimName. A value of 200 is stored as
            // 200 & 0x7F = 72.
            get { return (byte)((_ColumnSize >> 41) & 0x7F); }
            set { _ColumnSize = (long)((_ColumnSize & ~(0x7FL << 41)) | (((long)value & 0x7F) << 41)); }
        }
        public bool _InclDimName
        {
            get { return (_ColumnSize & (1L << 40)) != 0; }
            set { _ColumnSize = (_ColumnSize & ~(1L << 40)) | ((value) ? (1L << 40) : 0); }
        }
        public byte FontSize
        {
            get { return (byte)((_ColumnSize >> 48)); }
            set { _ColumnSize = (long)((_ColumnSize & ~(0xFFL << 48)) | ((long)value << 48)); }
        }
    }

    /// <summary>
    /// One column of a balance report, owned by the Balance whose row id is in _BalanceRowId and
    /// numbered within it by _ColumnNo.
    /// </summary>
    public class BalanceColumn : TorlatecChildEntity
    {
        public int _ForCompanyId;
        int _CompanyId;
        public int _BalanceRowId;
        public int _ColumnNo;
        /// <summary>
        /// Bits 0-1 hold the column format. The rest are: 2 show debit/credit, 3 invert sign, 4
        /// hide, and 5 an inverted include-primo bit.
        /// </summary>
        byte _Flags;
        public byte _Method, _ColA, _ColB;
        public string _Name;
        public string _InclJournal, _BudgetId, _Account100;
        public DateTime _FromDate, _ToDate;
        public List<int> Dims1, Dims2, Dims3, Dims4, Dims5;

        public bool HasValues()
        {
            return true;
        }
        public Type GetMaster() { return typeof(Balance); }
        public bool MasterIsSet()
        {
            return _BalanceRowId != 0;
        }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            var From = MasterEntity as Balance;
            if (From != null)
                _BalanceRowId = From.RowId;
        }
        public BalanceColumnMethod ColumnMethodEnum
        {
            get { return (BalanceColumnMethod)_Method; }
            set { _Method = (byte)value; }
        }
        public BalanceColumnFormat ColumnFormatEnum
        {
            get { return (BalanceColumnFormat)(_Flags & 3); }
            set { _Flags = (byte)((_Flags & ~3) | ((int)value & 3)); }
        }
        public bool _ShowDebitCredit
        {
            get { return (_Flags & (1 << 2)) != 0; }
            set { _Flags = (byte)((_Flags & ~(1 << 2)) | (value ? (1 << 2) : 0)); }
        }
        public bool _InvertSign
        {
            get { return (_Flags & (1 << 3)) != 0; }
            set { _Flags = (byte)((_Flags & ~(1 << 3)) | (value ? (1 << 3) : 0)); }
        }
        public bool _Hide
        {
            get { return (_Flags & (1 << 4)) != 0; }
            set { _Flags = (byte)(_Flags & ~(1 << 4) | (value ? (1 << 4) : 0)); }
        }
        public bool _InclPrimo
        {
            // Inverted: a cleared bit 5 means primo is included, which is the state of a column
            // with no flags set.
            get { return (_Flags & (1 << 5)) == 0; }
            set { _Flags = (byte)((_Flags & ~(1 << 5)) | (value ? 0 : (1 << 5))); }
        }

        public override bool Equals(object obj)
        {
            var other = obj as BalanceColumn;
            if (other != null)
            {
                // Identity by report and column number applies when the other column has a report
                // id and this one has a column number; otherwise only the same object is equal.
                if (other._BalanceRowId != 0 && _ColumnNo != 0)
                    return _BalanceRowId == other._BalanceRowId && this._ColumnNo == other._ColumnNo;
            }
            return this == (object)other;
        }
        public override int GetHashCode()
        {
            return (_ColumnNo + 1) * _BalanceRowId;
        }
        public Type BaseEntityType()
        {
            return typeof(BalanceColumn);
        }

        public int Version(int ClientAPIVersion)
        {
            if (ClientAPIVersion < 70)
                return 4;
            return 5;
        }
        public int ClassId()
        {
            // The column's class id follows the report's: 85 + 1 = 86.
            return Balance.CLASSID + 1;
        }

        static void WriteDim(short dim, CustomWriter w)
        {
            StreamingManager.writeNum(dim, w);
        }
        static short ReadDim(CustomReader r)
        {
            return (short)r.readNum();
        }
        /// <summary>
        /// A null list is written as a single zero byte. Otherwise the count is written, followed
        /// by each id, both as shorts, so counts and ids must fit in a short.
        /// </summary>
        static void streamInDimension(CustomWriter w, List<int> inValue)
        {
            if (inValue == null)
            {
                w.writeByte0();
                return;
            }
            var count = inValue.Count;

            StreamingManager.writeShortId((short)count, w);

            for (var x = 0; x < count; x++)
                StreamingManager.writeShortId((short)inValue[x], w);
        }
        static List<int> unstreamInDimension(CustomReader r)
        {
            var count = StreamingManager.readShortId(r);
            // A zero count yields null, so an empty list comes back as null after loading.
            if (count == 0)
                return null;

            var allDims = new List<int>(count);
            for (var x = 0; x < count; x++)
                allDims.Add(StreamingManager.readShortId(r));

            return allDims;
        }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_BalanceRowId);
            w.writeByte((byte)_ColumnNo);
            w.write(_Name);
            Streaming.writeSmallDate(_FromDate, w);
            Streaming.writeSmallDate(_ToDate, w);
            w.writeByte(_Flags);
            w.writeByte(_Method);
            w.writeByte(_ColA);
            w.writeByte(_ColB);
            if (SaveVersion >= 5)
            {
                // An other-company value equal to the writer's company is written as zero.
                // loadFields resets a value equal to the reader's company to 0, so 0 always stands
                // for the owning company.
                if (w.CompanyId != _ForCompanyId)
                    w.writeNum(_ForCompanyId);
                else
                    w.writeByte0();
            }
            w.write(_InclJournal);
            w.write(_BudgetId);
            w.write(_Account100);
            // The five dimension lists go into a separate byte block that begins with its own
            // format byte, 1. When all five are null, only a zero byte is written.
            if (Dims1 != null || Dims2 != null || Dims3 != null || Dims4 != null || Dims5 != null)
            {
                var s = StreamingManagerReuse.Create();
                s.writeByte(1); // version
                streamInDimension(s, Dims1);
                streamInDimension(s, Dims2);
                streamInDimension(s, Dims3);
                streamInDimension(s, Dims4);
                streamInDimension(s, Dims5);
                w.writeBytes(s);
                s.Release();
            }
            else
                w.writeByte0();
        }
        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion < 4 || SavedWithVersion > 5)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _BalanceRowId = (int)r.readNum();
            _ColumnNo = r.readByte();
            _Name = r.readString();
            _FromDate = Streaming.readSmallDate(r);
            _ToDate = Streaming.readSmallDate(r);
            _Flags = r.readByte();
            _Method = r.readByte();
            _ColA = r.readByte();
            _ColB = r.readByte();
            if (SavedWithVersion >= 5)
            {
                _ForCompanyId = (int)r.readNum();
                if (_ForCompanyId == _CompanyId)
                    _ForCompanyId = 0;
            }
            _InclJournal = r.readString();
            _BudgetId = Streaming.ReadKeyStr(r, typeof(GLBudget));
            _Account100 = Streaming.ReadKeyStr(r, typeof(GLAccount));
            // The dimension lists are replaced only when a block is present and its format byte is
            // 1; otherwise they keep their current values.
            var bytes = Streaming.readBytes(r);
            if (bytes != null)
            {
                var s = StreamingManagerReuse.Create(bytes, r.CompanyId);
                var version = s.readByte();
                if (version == 1)
                {
                    Dims1 = unstreamInDimension(s);
                    Dims2 = unstreamInDimension(s);
                    Dims3 = unstreamInDimension(s);
                    Dims4 = unstreamInDimension(s);
                    Dims5 = unstreamInDimension(s);
                }
                // The reused stream is released whether or not its format byte was recognized.
                s.Release();
            }
        }
        [DontTransfer]
        public int CompanyId
        {
            get { return _CompanyId; }
            // The company can be set only once: assignments are ignored while _CompanyId is
            // nonzero.
            set { if (_CompanyId == 0) _CompanyId = value; }
        }
    }
}
