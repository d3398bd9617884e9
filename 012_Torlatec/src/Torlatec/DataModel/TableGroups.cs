/*
 * Defines the small keyed lookup tables and how they stream. KeyedTable writes the row id, key
 * string, name and flag byte, then calls saveExtra; loadFields reads the same fields back and then
 * calls loadExtra, so a table with more columns only overrides that pair. TableGroup adds the
 * Number key and the bound Number and Name properties with change notification. Most groups are
 * TableGroup with no columns of their own and differ only in class id and base entity type.
 * IndustryCode, ProjectGroup and ProjectCostCategoryGroup derive from KeyedTable directly, each
 * with its own key field and key property name.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.ClientTools.DataModel;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Base of the small keyed lookup tables: a key, a name and a flag byte (bit 0 default, bit 1
    /// blocked, bit 2 warning). Rows compare by row id like the other keyed tables.
    /// </summary>
    public abstract class KeyedTable : TorlatecBaseEntity, TorlatecStreamableEntity, IdKey, IRowId, IdKeyName
    {
        public int _CompanyId;
        /// <summary>
        /// Set from the stream or through RowId; when both rows hold 0 here, Equals falls back to
        /// reference equality.
        /// </summary>
        int _RowId;
        public string _Name;
        public byte _Flags;
        /// <summary>
        /// Settable only while it is still 0; loadFields assigns the field directly from the
        /// reader.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }
        /// <summary>
        /// Each table maps KeyStr onto its own key field. saveFields and loadFields use only
        /// KeyStr, so the key travels through the stream under whatever field the subclass names.
        /// </summary>
        public abstract string KeyStr { get; set; }
        public string KeyName { get { return _Name; } }
        public virtual string PropertyOfKeyStr { get { return "Number"; } }
        public DateTime UpdatedAt { get; set; }
        /// <summary>
        /// These tables report no notes or documents, and the setters drop the value.
        /// </summary>
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public object Attachment { get; set; }
        /// <summary>
        /// Bits 0 to 2 are used here and ProjectGroup adds bits 3 to 5, so one byte holds both
        /// sets. Setting _Blocked on _Flags 1 gives (1 &amp; ~2) | 2 = 3.
        /// </summary>
        public bool _Default { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        public bool _Blocked { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
        public bool _Warning { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); } }

        public abstract Type BaseEntityType();
        public abstract int ClassId();
        public virtual int Version(int ClientAPIVersion) { return 1; }

        /// <summary>
        /// When either side has a row id, both the ids and the class ids must match. Two
        /// DebtorOrderGroup rows with id 5 are equal; a DebtorOrderGroup and a CreditorOrderGroup
        /// with id 5 are not, since 470 differs from 471. When both ids are 0, only the same
        /// instance is equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as KeyedTable;
            if (other != null && (other._RowId != 0 || _RowId != 0))
                return _RowId == other._RowId && other.ClassId() == ClassId();
            return ReferenceEquals(this, obj);
        }
        /// <summary>
        /// Equal rows share a row id, so hashing on it agrees with Equals; rows without an id all
        /// hash to 0.
        /// </summary>
        public override int GetHashCode() { return _RowId; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The common fields come first in a fixed order, then the table's own fields through
            // saveExtra; loadFields mirrors this order.
            StreamingManager.writeNum(_RowId, w);
            StreamingManager.writeString(KeyStr, w);
            StreamingManager.writeString(_Name, w);
            w.writeByte(_Flags);
            saveExtra(w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Only version 1 loads; anything else goes to VersionException.Exit before the reads.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _RowId = (int)StreamingManager.readNum(r);
            // Assigning through KeyStr puts the key into the subclass's field; for a TableGroup
            // this sets _Number without raising PropertyChanged.
            KeyStr = StreamingManager.readString(r);
            _Name = StreamingManager.readString(r);
            _Flags = r.readByte();
            loadExtra(r);
        }

        /// <summary>The fields a table adds after the common ones, in the same order both ways.</summary>
        protected virtual void saveExtra(CustomWriter w) { }
        /// <summary>
        /// By default nothing more is read, matching the empty saveExtra.
        /// </summary>
        protected virtual void loadExtra(CustomReader r) { }

        /// <summary>
        /// Writes each value in argument order with writeString, so the matching loadExtra must
        /// read the same count in the same order.
        /// </summary>
        protected static void writeStrings(CustomWriter w, params string[] values)
        {
            foreach (var s in values)
                StreamingManager.writeString(s, w);
        }
    }

    /// <summary>
    /// A lookup table keyed by a number. Its client classes add no columns, so Number and Name are
    /// shown from here.
    /// </summary>
    public abstract class TableGroup : KeyedTable, INotifyPropertyChanged
    {
        public string _Number;
        /// <summary>
        /// KeyStr and Number share _Number, but only the Number setter raises PropertyChanged.
        /// </summary>
        public override string KeyStr { get { return _Number; } set { _Number = value; } }

        /// <summary>
        /// The attributes mark Number as the required key of at most 20 characters and Name as at
        /// most 40, with display names taken from DCOrderGroupText for every group type.
        /// </summary>
        [Display(Name = "Number", ResourceType = typeof(DCOrderGroupText)), Key, Required, StringLength(20)]
        public string Number { get { return _Number; } set { _Number = value; NotifyPropertyChanged("Number"); } }

        /// <summary>
        /// Name writes KeyedTable's _Name, the same field that KeyName returns and the stream
        /// carries.
        /// </summary>
        [Display(Name = "Name", ResourceType = typeof(DCOrderGroupText)), StringLength(40)]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The null-conditional call skips raising the event when no handler is attached.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class DebtorOrderGroup : TableGroup
    {
        /// <summary>
        /// Each group below has its own class id from 470 upward, which keeps rows of different
        /// groups unequal in KeyedTable.Equals.
        /// </summary>
        public const int CLASSID = 470;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(DebtorOrderGroup); }
    }

    public class CreditorOrderGroup : TableGroup
    {
        public const int CLASSID = 471;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(CreditorOrderGroup); }
    }

    public class ProductionOrderGroup : TableGroup
    {
        public const int CLASSID = 472;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(ProductionOrderGroup); }
    }

    public class ShipmentType : TableGroup
    {
        public const int CLASSID = 473;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(ShipmentType); }
    }

    public class DeliveryTerm : TableGroup
    {
        public const int CLASSID = 474;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(DeliveryTerm); }
    }

    public class CrmGroup : TableGroup
    {
        public const int CLASSID = 475;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(CrmGroup); }
    }

    public class CrmFollowUpGroup : TableGroup
    {
        public const int CLASSID = 476;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(CrmFollowUpGroup); }
    }

    public class CrmCampaignGroup : TableGroup
    {
        public const int CLASSID = 477;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(CrmCampaignGroup); }
    }

    public class NoteGroup : TableGroup
    {
        public const int CLASSID = 478;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(NoteGroup); }
    }

    public class AttachmentGroup : TableGroup
    {
        public const int CLASSID = 479;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(AttachmentGroup); }
    }

    /// <summary>An employee group with the ledger account its costs go to.</summary>
    public class EmployeeGroup : TableGroup
    {
        public const int CLASSID = 480;
        public string _Account;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(EmployeeGroup); }
        /// <summary>
        /// The account is written after the flag byte and read back as a GLAccount key.
        /// </summary>
        protected override void saveExtra(CustomWriter w) { StreamingManager.writeString(_Account, w); }
        protected override void loadExtra(CustomReader r) { _Account = Streaming.ReadKeyStr(r, typeof(GLAccount)); }
    }

    public class WorkInstallationGroup : TableGroup
    {
        public const int CLASSID = 481;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(WorkInstallationGroup); }
    }

    public class InvDiscountGroup : TableGroup
    {
        public const int CLASSID = 482;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(InvDiscountGroup); }
    }

    public class InvBrandGroup : TableGroup
    {
        public const int CLASSID = 483;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(InvBrandGroup); }
    }

    public class InvCategoryGroup : TableGroup
    {
        public const int CLASSID = 484;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(InvCategoryGroup); }
    }

    public class InvStatisticsGroup : TableGroup
    {
        public const int CLASSID = 485;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(InvStatisticsGroup); }
    }

    public class ProjectBudgetGroup : TableGroup
    {
        public const int CLASSID = 486;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(ProjectBudgetGroup); }
    }

    public class PrWorkSpace : TableGroup
    {
        public const int CLASSID = 487;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(PrWorkSpace); }
    }

    /// <summary>A project task group; Displacement is kept as a plain number.</summary>
    public class PrTaskGroup : TableGroup
    {
        public const int CLASSID = 488;
        public int _Displacement;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(PrTaskGroup); }
        /// <summary>
        /// Written with writeNum and narrowed back to int on load.
        /// </summary>
        protected override void saveExtra(CustomWriter w) { StreamingManager.writeNum(_Displacement, w); }
        protected override void loadExtra(CustomReader r) { _Displacement = (int)StreamingManager.readNum(r); }
    }

    public class FAMGroup : TableGroup
    {
        public const int CLASSID = 489;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(FAMGroup); }
    }

    /// <summary>A fixed asset; postings refer to it by its number (KeyStr) and show its name.</summary>
    public class FAM : TableGroup
    {
        public const int CLASSID = 490;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(FAM); }
    }

    /// <summary>
    /// Derives from KeyedTable directly, so it has no Number or Name properties and no
    /// PropertyChanged. Its key lives in _Code, and the key property name it reports is Code.
    /// </summary>
    public class IndustryCode : KeyedTable
    {
        public const int CLASSID = 491;
        public string _Code;
        public override string KeyStr { get { return _Code; } set { _Code = value; } }
        public override string PropertyOfKeyStr { get { return "Code"; } }
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(IndustryCode); }
    }

    /// <summary>
    /// Project group: the ledger accounts (each with its offset) that project postings of the group
    /// use, the number serie of new projects and the posting options.
    /// </summary>
    public class ProjectGroup : KeyedTable
    {
        public const int CLASSID = 492;
        public string _Group;
        public string _WorkInProgress, _WorkInProgressOffset, _Outlay, _OutlayOffset, _Materials, _MaterialsOffset;
        public string _Adjustment, _AdjustmentOffset, _InvoiceAdjustment, _InvoiceAdjustmentOffset, _ReversedWIP, _ReversedWIPOffset;
        public string _AutoNumber;
        /// <summary>
        /// The project flags take bits 3 to 5 of the byte shared with the base flags: _Flags 41 (32
        /// + 8 + 1) means Default, UseCostInWIP and AutoWIP.
        /// </summary>
        public bool _UseCostInWIP { get { return (_Flags & 8) != 0; } set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); } }
        public bool _Invoiceable { get { return (_Flags & 16) != 0; } set { _Flags = (byte)((_Flags & ~16) | (value ? 16 : 0)); } }
        public bool _AutoWIP { get { return (_Flags & 32) != 0; } set { _Flags = (byte)((_Flags & ~32) | (value ? 32 : 0)); } }
        public override string KeyStr { get { return _Group; } set { _Group = value; } }
        public override string PropertyOfKeyStr { get { return "Group"; } }
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(ProjectGroup); }
        protected override void saveExtra(CustomWriter w)
        {
            // Thirteen strings: six accounts, each followed by its offset, then the number serie;
            // loadExtra reads them in this order.
            writeStrings(w, _WorkInProgress, _WorkInProgressOffset, _Outlay, _OutlayOffset, _Materials, _MaterialsOffset,
                _Adjustment, _AdjustmentOffset, _InvoiceAdjustment, _InvoiceAdjustmentOffset, _ReversedWIP, _ReversedWIPOffset, _AutoNumber);
        }
        protected override void loadExtra(CustomReader r)
        {
            var t = typeof(GLAccount);
            _WorkInProgress = Streaming.ReadKeyStr(r, t); _WorkInProgressOffset = Streaming.ReadKeyStr(r, t);
            _Outlay = Streaming.ReadKeyStr(r, t); _OutlayOffset = Streaming.ReadKeyStr(r, t);
            _Materials = Streaming.ReadKeyStr(r, t); _MaterialsOffset = Streaming.ReadKeyStr(r, t);
            _Adjustment = Streaming.ReadKeyStr(r, t); _AdjustmentOffset = Streaming.ReadKeyStr(r, t);
            _InvoiceAdjustment = Streaming.ReadKeyStr(r, t); _InvoiceAdjustmentOffset = Streaming.ReadKeyStr(r, t);
            _ReversedWIP = Streaming.ReadKeyStr(r, t); _ReversedWIPOffset = Streaming.ReadKeyStr(r, t);
            // The last string is read as a NumberSerie key, not as an account.
            _AutoNumber = Streaming.ReadKeyStr(r, typeof(NumberSerie));
        }
    }

    /// <summary>
    /// Project cost category group: cost and offset cost accounts, four revenue accounts and four
    /// sales VAT codes.
    /// </summary>
    public class ProjectCostCategoryGroup : KeyedTable
    {
        public const int CLASSID = 493;
        public string _Group;
        public string _CostAccount, _OffsetCostAccount, _RevenueAccount, _RevenueAccount1, _RevenueAccount2, _RevenueAccount3;
        public string _SalesVat, _SalesVat1, _SalesVat2, _SalesVat3;
        public override string KeyStr { get { return _Group; } set { _Group = value; } }
        public override string PropertyOfKeyStr { get { return "Group"; } }
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(ProjectCostCategoryGroup); }
        protected override void saveExtra(CustomWriter w)
        {
            // Ten strings, six accounts and then four VAT codes, in the order loadExtra reads
            // them.
            writeStrings(w, _CostAccount, _OffsetCostAccount, _RevenueAccount, _RevenueAccount1, _RevenueAccount2, _RevenueAccount3,
                _SalesVat, _SalesVat1, _SalesVat2, _SalesVat3);
        }
        protected override void loadExtra(CustomReader r)
        {
            var t = typeof(GLAccount);
            _CostAccount = Streaming.ReadKeyStr(r, t); _OffsetCostAccount = Streaming.ReadKeyStr(r, t);
            _RevenueAccount = Streaming.ReadKeyStr(r, t); _RevenueAccount1 = Streaming.ReadKeyStr(r, t);
            _RevenueAccount2 = Streaming.ReadKeyStr(r, t); _RevenueAccount3 = Streaming.ReadKeyStr(r, t);
            // The table type switches here, so the last four keys are read as GLVat codes.
            t = typeof(GLVat);
            _SalesVat = Streaming.ReadKeyStr(r, t); _SalesVat1 = Streaming.ReadKeyStr(r, t);
            _SalesVat2 = Streaming.ReadKeyStr(r, t); _SalesVat3 = Streaming.ReadKeyStr(r, t);
        }
    }
}
