/*
 * Defines two invoice-line records that hang under a project, each able to attach itself to a
 * project, compare itself with other lines and write or read its fields in a compact binary
 * stream. `SetMaster` copies the company and project number from the parent. `saveFields` and
 * `loadFields` must walk the fields in the same order, because the stream carries no field names.
 * The first record writes a presence bitmask ahead of its optional fields. The second writes every
 * field every time. Amounts derived from price, quantity, discount or completion percentage are
 * computed on read and never stored.
 */
using TorlatecChildEntity = Torlatec.Common.TorlatecChildEntity;
using TorlatecBaseEntity = Torlatec.Common.TorlatecBaseEntity;
using TorlatecStreamableEntity = Torlatec.Common.TorlatecStreamableEntity;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Invoice line of a project, identified in the stream by CLASSID and keyed to its project
    /// through `_Project`.
    /// </summary>
    public class ProjectInvoiceLineCat : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
#region Variable declaration
        public const int CLASSID = 154;
        /// <summary>
        /// Set by `SetMaster` and `loadFields`; otherwise the `CompanyId` setter only accepts a
        /// value while this is still zero.
        /// </summary>
        private int _CompanyId;
        private int _InvoiceRowId;
        public System.DateTime _Date;
        public short _LineNumber;
        public byte _Flags;
        public byte _Unit;
        public byte _Origin;
        public double _Qty;
        public double _Duty;
        public double _CostPrice;
        public double _Amount;
        public double _Price;
        public double _DiscountPct;
        public int _Voucher;
        public int _JournalPostedId;
        public string _Text;
        public string _TransType;
        public int _DocumentRef;
        public string _Project;
        public string _Item;
        public string _Category;
        public string _InvoiceCategory;
        public string _Employee;
        public string _Dim1;
        public string _Dim2;
        public string _Dim3;
        public string _Dim4;
        public string _Dim5;
#endregion

#region Implementations for TorlatecChildEntity
        /// <summary>
        /// A line counts as attached once its project number has a value.
        /// </summary>
        public bool MasterIsSet() { return Streaming.HasValue(this._Project); }
        public System.Type GetMaster() { return typeof(Project);}
        /// <summary>
        /// The company is copied from any master entity, but the project number is only taken when
        /// the master really is a `Project`. Attaching also resets the line number to 0.
        /// </summary>
        public void SetMaster(Torlatec.Common.TorlatecBaseEntity MasterEntity) {
            _CompanyId = MasterEntity.CompanyId;
            var _ref = MasterEntity as Project;
            if (_ref != null) {
                this._Project = _ref._Number; this._LineNumber = 0; }
        }
        public System.Type BaseEntityType() { return typeof(ProjectInvoiceLineCat); }

        /// <summary>
        /// Two lines are equal when line number, invoice row, project, employee, category and item
        /// all match; amounts, dates and dimensions are ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            var instance = obj as ProjectInvoiceLineCat;
            return (instance != null &&
                 _LineNumber == instance._LineNumber &&
                 _InvoiceRowId == instance._InvoiceRowId &&
                 _Project == instance._Project &&
                 _Employee == instance._Employee &&
                 _Category == instance._Category &&
                 _Item == instance._Item
                );
        }

        public override int GetHashCode()
        { return (1 + _LineNumber) * Torlatec.Common.Utility.Util.GetHashCode(_Category) * Torlatec.Common.Utility.Util.GetHashCode(_Item); }


        /// <summary>
        /// Only format 1 exists, and `loadFields` rejects any other saved version.
        /// </summary>
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return CLASSID; }
        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion) {
            // Each optional field adds its bit only when it holds a value, so empty fields cost
            // nothing in the stream. A line with only an item and a quantity gives 0x1 + 0x400 =
            // 0x401. `_Text` is tested against null instead, so an empty text is still written.
            int __mask = 0; if (Streaming.HasValue(this._Item)) __mask += 1; if (Streaming.HasValue(this._Date)) __mask += 0x4; if (Streaming.HasValue(this._Category)) __mask += 0x20; if (Streaming.HasValue(this._Employee)) __mask += 0x40; if (null != this._Text) __mask += 0x80; if (Streaming.HasValue(this._InvoiceCategory)) __mask += 0x100; if (Streaming.HasValue(this._DiscountPct)) __mask += 0x200; if (Streaming.HasValue(this._Qty)) __mask += 0x400; if (Streaming.HasValue(this._Unit)) __mask += 0x1000; if (Streaming.HasValue(this._Dim1)) __mask += 0x1000000; if (Streaming.HasValue(this._Dim2)) __mask += 0x2000000; if (Streaming.HasValue(this._Dim3)) __mask += 0x4000000; if (Streaming.HasValue(this._Dim4)) __mask += 0x8000000; if (Streaming.HasValue(this._Dim5)) __mask += 0x10000000; if (Streaming.HasValue(this._Duty)) __mask += 0x20000; if (Streaming.HasValue(this._Price)) __mask += 0x40000; if (Streaming.HasValue(this._Amount)) __mask += 0x80000; Torlatec.Common.StreamingManager.writeNum(__mask, w);
            // Invoice row, line number and flags carry no bit and are always written straight
            // after the mask.
            Torlatec.Common.StreamingManager.writeNum(_InvoiceRowId, w);
            Torlatec.Common.StreamingManager.writeNum(_LineNumber, w);
            w.write(_Flags);
            // The optional fields follow in this fixed order, which does not follow bit order;
            // `loadFields` checks the same bits in the same sequence, and reordering either side
            // misreads every later field.
            if ((__mask & 0x4) != 0) { Streaming.writeSmallDate(Streaming.GetValueOrDefault(this._Date), w); }
            if ((__mask & 0x40000) != 0) { Streaming.writeMoney(Streaming.GetValueOrDefault(_Price), w); }
            if ((__mask & 0x80000) != 0) { Streaming.writeMoney(Streaming.GetValueOrDefault(_Amount), w); }
            if ((__mask & 0x80) != 0) { Streaming.writeString(_Text, w); }
            if ((__mask & 0x400) != 0) { Streaming.writeMoney(Streaming.GetValueOrDefault(_Qty), w); }
            if ((__mask & 0x1000) != 0) { w.writeByte(Streaming.GetValueOrDefault(_Unit)); }
            if ((__mask & 0x20000) != 0) { Streaming.writeMoney(Streaming.GetValueOrDefault(_Duty), w); }
            if ((__mask & 0x200) != 0) { Streaming.writeMoney(Streaming.GetValueOrDefault(_DiscountPct), w); }
            if ((__mask & 0x1) != 0) { Streaming.writeString(_Item, w); }
            // The project number has no bit and is always written, since it links the line to its
            // master.
            Streaming.writeString(_Project, w);
            if ((__mask & 0x20) != 0) { Streaming.writeString(_Category, w); }
            if ((__mask & 0x40) != 0) { Streaming.writeString(_Employee, w); }
            if ((__mask & 0x100) != 0) { Streaming.writeString(_InvoiceCategory, w); }
            if ((__mask & 0x1000000) != 0) { Streaming.writeString(_Dim1, w); }
            if ((__mask & 0x2000000) != 0) { Streaming.writeString(_Dim2, w); }
            if ((__mask & 0x4000000) != 0) { Streaming.writeString(_Dim3, w); }
            if ((__mask & 0x8000000) != 0) { Streaming.writeString(_Dim4, w); }
            if ((__mask & 0x10000000) != 0) { Streaming.writeString(_Dim5, w); }
        }
        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion) {
            // Anything not saved in format 1 is handed to `VersionException.Exit` before reading
            // starts.
            if (SavedWithVersion != 1) Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            // The mask is read first and decides which of the following fields are present; absent
            // fields keep their current values.
            int __mask = (int)r.readNum();
            _InvoiceRowId = (int)r.readNum();
            _LineNumber = (short)r.readNum();
            _Flags = r.readByte();
            if ((__mask & 0x4) != 0) { this._Date = Streaming.readSmallDate(r); }
            if ((__mask & 0x40000) != 0) { _Price = Streaming.readMoney(r); }
            if ((__mask & 0x80000) != 0) { _Amount = Streaming.readMoney(r); }
            // Text is read with a length limit of 1000.
            if ((__mask & 0x80) != 0) { _Text = r.readString(1000); }
            if ((__mask & 0x400) != 0) { _Qty = Streaming.readMoney(r); }
            if ((__mask & 0x1000) != 0) { _Unit = Streaming.readByte(r); }
            // The company is not part of the stream; it comes from the reader's context.
            _CompanyId = r.CompanyId;
            if ((__mask & 0x20000) != 0) { _Duty = Streaming.readMoney(r); }
            if ((__mask & 0x200) != 0) { _DiscountPct = Streaming.readMoney(r); }
            // Key fields are read through `ReadKeyStr` together with the entity type they refer
            // to.
            if ((__mask & 0x1) != 0) { _Item = Streaming.ReadKeyStr(r, typeof(InvItem)); }
            _Project = Streaming.ReadKeyStr(r, typeof(Project));
            // Category is read as a plain string, unlike the other reference fields.
            if ((__mask & 0x20) != 0) { _Category = r.readString(); }
            if ((__mask & 0x40) != 0) { _Employee = Streaming.ReadKeyStr(r, typeof(Employee)); }
            if ((__mask & 0x100) != 0) { _InvoiceCategory = Streaming.ReadKeyStr(r, typeof(PrCategory)); }
            if ((__mask & 0x1000000) != 0) { _Dim1 = Streaming.ReadKeyStr(r, typeof(GLDimType1)); }
            if ((__mask & 0x2000000) != 0) { _Dim2 = Streaming.ReadKeyStr(r, typeof(GLDimType2)); }
            if ((__mask & 0x4000000) != 0) { _Dim3 = Streaming.ReadKeyStr(r, typeof(GLDimType3)); }
            if ((__mask & 0x8000000) != 0) { _Dim4 = Streaming.ReadKeyStr(r, typeof(GLDimType4)); }
            if ((__mask & 0x10000000) != 0) { _Dim5 = Streaming.ReadKeyStr(r, typeof(GLDimType5)); }
        }
#endregion

#region Computed fields, not stored in database
        /// <summary>
        /// Price times quantity, reduced by the discount percentage and rounded by `GLVat.Round`.
        /// Price 50, quantity 3 and discount 10 give 150 × 90 / 100 = 135.
        /// </summary>
        public double _SalesAmount { get { return GLVat.Round(this._Price * this._Qty * (100d - this._DiscountPct) / 100d); } }
#endregion
        public ProjectInvoiceLineCat() {
        }
        /// <summary>
        /// Write-once: a nonzero company id cannot be replaced through this setter.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
    }
    /// <summary>
    /// On-account invoice line of a project, where a percentage completed turns a total amount into
    /// the amount to invoice.
    /// </summary>
    public class ProjectOnAccountInvoiceLine : TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity
    {
#region Variable declaration
        private int _CompanyId;
        private int _RowId;
        public string _Project;
        public string _Item;
        public string _Employee;
        public string _Account;
        public double _Amount;
        public double _Completed;
        public double _CompletedNew;
        public string _Text;
        public string _Note;
        public float _LineNumber;
#endregion

#region Implementations for TorlatecChildEntity
        public bool MasterIsSet() { return Streaming.HasValue(this._Project); }
        public System.Type GetMaster() { return typeof(Project);}
        public void SetMaster(Torlatec.Common.TorlatecBaseEntity MasterEntity) {
            // The company is always copied; the project number only when the master is a
            // `Project`.
            _CompanyId = MasterEntity.CompanyId;
            var _ref = MasterEntity as Project;
            if (_ref != null) {
                this._Project = _ref._Number;
            }
        }
        public System.Type BaseEntityType() { return typeof(ProjectOnAccountInvoiceLine); }

        public override bool Equals(object obj)
        {
            var instance = obj as ProjectOnAccountInvoiceLine;
            if (instance != null)
            {
                // Two saved lines (both row ids nonzero) compare by row id alone. If either is
                // unsaved, line number, amount, project, item, employee and text must all match.
                if (instance._RowId != 0 && _RowId != 0)
                    return (_RowId == instance._RowId);

                return (
                    _LineNumber == instance._LineNumber &&
                    _Amount == instance._Amount &&
                    _Project == instance._Project &&
                    _Item == instance._Item &&
                    _Employee == instance._Employee &&
                    _Text == instance._Text
                    );
            }

            return (false);
        }

        /// <summary>
        /// Hash is constant, because a saved line may equal an unsaved line through the
        /// field-based Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return (0);
        }


        /// <summary>
        /// Format 2 is the only one written or accepted, under stream class id 119.
        /// </summary>
        public int Version(int ClientAPIVersion) { return 2; }
        public int ClassId() { return 119; }
        /// <summary>
        /// No presence mask is used: every field is written on each save, in the order `loadFields`
        /// reads them.
        /// </summary>
        public void saveFields(Torlatec.Common.CustomWriter w, int SaveVersion) {
            Torlatec.Common.StreamingManager.writeNum(_RowId, w);
            Streaming.writeString(_Project, w);
            Streaming.writeString(_Item, w);
            Streaming.writeString(_Employee, w);
            Streaming.writeString(_Account, w);
            Streaming.writeString(_Note, w);
            Streaming.writeMoney(_Completed, w);
            Streaming.writeMoney(_CompletedNew, w);
            // The line number is a float, so it goes out through the writer's float overload and
            // comes back with `readSingle`.
            w.write(_LineNumber);
            Streaming.writeString(_Text, w);
            Streaming.writeMoney(Streaming.GetValueOrDefault(_Amount), w);
        }
        public void loadFields(Torlatec.Common.CustomReader r, int SavedWithVersion) {
            // Rejects any stream not saved in format 2.
            if (SavedWithVersion != 2) Torlatec.Common.VersionException.Exit(this, SavedWithVersion);
            // The company comes from the reader, not from the stream.
            _CompanyId = r.CompanyId;
            _RowId = (int)r.readNum();
            _Project = Streaming.ReadKeyStr(r, typeof(Project));
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            // Note and text are each read with a length limit of 1000.
            _Note = r.readString(1000);
            _Completed = Streaming.readMoney(r);
            _CompletedNew = Streaming.readMoney(r);
            _LineNumber = r.readSingle();
            _Text = r.readString(1000);
            _Amount = Streaming.readMoney(r);
        }
#endregion

#region Computed fields, not stored in database
        /// <summary>
        /// Completed is a percentage of the amount. An amount of 1000 at 25 % completed gives 250.
        /// `_LineAmountNew` does the same with the new percentage.
        /// </summary>
        public double _LineAmount { get { return GLVat.Round(this._Amount * this._Completed / 100d); } }
        public double _LineAmountNew { get { return GLVat.Round(this._Amount * this._CompletedNew / 100d); } }
#endregion
        public ProjectOnAccountInvoiceLine() {
        }
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { this._RowId = value; } }
    }
}
