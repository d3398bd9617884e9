/*
 * Inventory and project setup entities, each with a class id constant and streaming code that
 * writes fields in a fixed order and reads them back in that same order. CompanyEntity subclasses
 * implement saveFields and loadFields themselves and call checkVersion before reading, while
 * RowEntity subclasses only supply saveRest and loadRest. The child entities take the company and
 * a key from their master through SetMaster, and MasterIsSet reports whether the project or
 * standard variant key is non-null. Key fields are read with Streaming.ReadKeyStr together with
 * the entity type they refer to, and free text is read with StreamingManager.readString.
 */
using System;
using System.Collections;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Storage profile of an item variant in a warehouse: the quantity on hand and up to ten
    /// amounts, each stored with four decimals (12345 is 1.2345).
    /// </summary>
    public class InvStorageProfile : CompanyEntity
    {
        public const int CLASSID = 520;
        public string _Item, _Variant1, _Variant2, _Variant3, _Variant4, _Variant5, _Warehouse;
        public long _Qty;
        /// <summary>
        /// The array starts empty rather than null, so a new profile saves a zero count.
        /// </summary>
        public long[] _Amount = new long[0];
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(InvStorageProfile); }
        public override void saveFields(CustomWriter w, int SaveVersion)
        {
            // Item, variants 1 to 5 and warehouse are written in this order, which loadFields
            // reads back field by field.
            foreach (var s in new[] { _Item, _Variant1, _Variant2, _Variant3, _Variant4, _Variant5, _Warehouse })
                StreamingManager.writeString(s, w);
            StreamingManager.writeNum(_Qty, w);
            // A null amount array is saved as a zero count, and it loads back as an empty array,
            // not as null.
            var arr = _Amount ?? new long[0];
            // The count is stored in a single byte, so only arrays of at most 255 amounts load
            // back with the same length. For example, three amounts are written as the byte 3
            // followed by three numbers.
            w.writeByte((byte)arr.Length);
            foreach (var a in arr)
                StreamingManager.writeNum(a, w);
        }
        public override void loadFields(CustomReader r, int SavedWithVersion)
        {
            checkVersion(r, SavedWithVersion);
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            _Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
            _Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
            _Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
            _Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
            _Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
            _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse));
            _Qty = StreamingManager.readNum(r);
            // The array is sized from the count byte before its elements are read, so a count of 0
            // gives an empty array.
            _Amount = new long[r.readByte()];
            for (int i = 0; i < _Amount.Length; i++)
                _Amount[i] = StreamingManager.readNum(r);
        }
    }

    /// <summary>
    /// One allowed combination of variants under a standard variant set.
    /// </summary>
    public class InvStandardVariantCombi : RowEntity, TorlatecChildEntity
    {
        public const int CLASSID = 521;
        public string _StandardVariant, _Variant1, _Variant2, _Variant3, _Variant4, _Variant5;
        /// <summary>
        /// The master counts as set as soon as the standard variant code is non-null, even if no
        /// variant is filled in.
        /// </summary>
        public bool MasterIsSet() { return _StandardVariant != null; }
        public Type GetMaster() { return typeof(InvStandardVariant); }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            if (MasterEntity is InvStandardVariant sv)
            {
                _StandardVariant = sv._Code;
                // The row id is reset to 0 only when the master is a standard variant. Any other
                // master type sets just the company.
                _RowId = 0;
            }
        }
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(InvStandardVariantCombi); }
        protected override void saveRest(CustomWriter w)
        {
            // The standard variant is written first, then variants 1 to 5, the same order loadRest
            // reads them.
            foreach (var s in new[] { _StandardVariant, _Variant1, _Variant2, _Variant3, _Variant4, _Variant5 })
                StreamingManager.writeString(s, w);
        }
        protected override void loadRest(CustomReader r)
        {
            _StandardVariant = Streaming.ReadKeyStr(r, typeof(InvStandardVariant));
            _Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
            _Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
            _Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
            _Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
            _Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
        }
    }

    /// <summary>Orders combinations by variant 1, then 2 to 5.</summary>
    public class InvStandardVariantCombiSort : IComparer
    {
        public int Compare(object _x, object _y)
        {
            // Both arguments must be InvStandardVariantCombi instances. Any other type fails the
            // cast, and null fails on the first field access.
            var x = (InvStandardVariantCombi)_x;
            var y = (InvStandardVariantCombi)_y;
            // string.Compare ranks null before any string and compares by the current culture. For
            // example, with equal variant 1 values, a null variant 2 against "B" gives a negative
            // result, so x sorts first.
            int c = string.Compare(x._Variant1, y._Variant1);
            if (c == 0) c = string.Compare(x._Variant2, y._Variant2);
            if (c == 0) c = string.Compare(x._Variant3, y._Variant3);
            if (c == 0) c = string.Compare(x._Variant4, y._Variant4);
            // The result is 0 only when all five variants are equal. The standard variant code is
            // not compared.
            if (c == 0) c = string.Compare(x._Variant5, y._Variant5);
            return c;
        }
    }

    /// <summary>A quantity of an item reserved in a warehouse.</summary>
    public class InvReservation : RowEntity
    {
        public const int CLASSID = 522;
        public string _Item, _Warehouse;
        public double _Qty;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(InvReservation); }
        /// <summary>
        /// The quantity is stored as a double, while InvStorageProfile keeps its quantity as a
        /// long.
        /// </summary>
        protected override void saveRest(CustomWriter w) { StreamingManager.writeString(_Item, w); StreamingManager.writeString(_Warehouse, w); StreamingManager.writeDouble(_Qty, w); }
        protected override void loadRest(CustomReader r) { _Item = Streaming.ReadKeyStr(r, typeof(InvItem)); _Warehouse = Streaming.ReadKeyStr(r, typeof(InvWarehouse)); _Qty = StreamingManager.readDouble(r); }
    }

    /// <summary>A category used on a project; Project.LoadCategories reads them under the project.</summary>
    public class ProjectCategory : CompanyEntity, TorlatecChildEntity
    {
        public const int CLASSID = 523;
        public string _Project, _PrCategory;
        public bool MasterIsSet() { return _Project != null; }
        public Type GetMaster() { return typeof(Project); }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            // A Project master fills the project and a PrCategory master fills the category. Since
            // MasterIsSet only looks at the project, setting the master from a category alone
            // leaves it false.
            if (MasterEntity is Project p) _Project = p._Number;
            else if (MasterEntity is PrCategory c) _PrCategory = c._Number;
        }
        /// <summary>
        /// Equality uses only the project and category pair, not the company. Two entries with the
        /// same pair compare equal.
        /// </summary>
        public override bool Equals(object obj) { return obj is ProjectCategory o ? o._Project == _Project && o._PrCategory == _PrCategory : false; }
        /// <summary>
        /// The hash is the product of both field hashes, so objects that are equal by the rule
        /// above always get the same hash.
        /// </summary>
        public override int GetHashCode() { return Torlatec.Common.Utility.Util.GetHashCode(_Project) * Torlatec.Common.Utility.Util.GetHashCode(_PrCategory); }
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(ProjectCategory); }
        /// <summary>
        /// The write order is project, then category, matching loadFields.
        /// </summary>
        public override void saveFields(CustomWriter w, int SaveVersion) { StreamingManager.writeString(_Project, w); StreamingManager.writeString(_PrCategory, w); }
        public override void loadFields(CustomReader r, int SavedWithVersion)
        {
            checkVersion(r, SavedWithVersion);
            _Project = Streaming.ReadKeyStr(r, typeof(Project));
            _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
        }
    }

    /// <summary>A charge on a project category.</summary>
    public class ProjectCategoryCharge : RowEntity
    {
        public const int CLASSID = 524;
        public string _Project, _PrCategory;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(ProjectCategoryCharge); }
        protected override void saveRest(CustomWriter w) { StreamingManager.writeString(_Project, w); StreamingManager.writeString(_PrCategory, w); }
        protected override void loadRest(CustomReader r) { _Project = Streaming.ReadKeyStr(r, typeof(Project)); _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory)); }
    }

    /// <summary>Budget lines of a debtor and of a creditor.</summary>
    public class DebtorBudgetLine : DCBudgetLine
    {
        /// <summary>
        /// The budget line kinds differ only in this code, which is taken from the
        /// DCOrDebtorOrCreditor value.
        /// </summary>
        public override byte __DCType() { return (byte)DCOrDebtorOrCreditor.Debtor; }
    }

    public class CreditorBudgetLine : DCBudgetLine
    {
        public override byte __DCType() { return (byte)DCOrDebtorOrCreditor.Creditor; }
    }

    /// <summary>
    /// One e-delivery tag setting of a document type and version: the table and property the tag
    /// takes its value from, and the format. Property and Format fall back to the defaults while
    /// no override is stored.
    /// </summary>
    public class EDeliverySetting : CompanyEntity
    {
        public const int CLASSID = 525;
        public int _Id, _ParentId, _TableId;
        /// <summary>
        /// Property and Format hold the override, and DefaultProperty and DefaultFormat hold the
        /// value used while no override is stored. All four are streamed as separate strings.
        /// </summary>
        public string _TagName, _Property, _DefaultProperty, _Format, _DefaultFormat;
        public eDeliveryDocumentVersion _TypeVersion;
        public eDeliveryDocumentType _DocumentType;
        public bool _IsEditable;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(EDeliverySetting); }
        public override void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_Id, w);
            StreamingManager.writeNum(_ParentId, w);
            StreamingManager.writeNum(_TableId, w);
            foreach (var s in new[] { _TagName, _Property, _DefaultProperty, _Format, _DefaultFormat })
                StreamingManager.writeString(s, w);
            // Both enum values are cast to one byte each, so their underlying values must fit in 0
            // to 255 to load back unchanged.
            w.writeByte((byte)_TypeVersion);
            w.writeByte((byte)_DocumentType);
            // The flag is written as 1 or 0, and loadFields treats any non-zero byte as true.
            w.writeByte((byte)(_IsEditable ? 1 : 0));
        }
        public override void loadFields(CustomReader r, int SavedWithVersion)
        {
            checkVersion(r, SavedWithVersion);
            // The three ids are written as numbers and cast back to int here.
            _Id = (int)StreamingManager.readNum(r);
            _ParentId = (int)StreamingManager.readNum(r);
            _TableId = (int)StreamingManager.readNum(r);
            // These strings are read with readString rather than ReadKeyStr, since none of them is
            // a key to another entity.
            _TagName = StreamingManager.readString(r);
            _Property = StreamingManager.readString(r);
            _DefaultProperty = StreamingManager.readString(r);
            _Format = StreamingManager.readString(r);
            _DefaultFormat = StreamingManager.readString(r);
            _TypeVersion = (eDeliveryDocumentVersion)r.readByte();
            _DocumentType = (eDeliveryDocumentType)r.readByte();
            _IsEditable = r.readByte() != 0;
        }
    }

    /// <summary>An employee allowed on a project, with a comment.</summary>
    public class ProjectEmployee : CompanyEntity, TorlatecChildEntity
    {
        public const int CLASSID = 526;
        public string _Project, _Employee, _Comment;
        public bool MasterIsSet() { return _Project != null; }
        public Type GetMaster() { return typeof(Project); }
        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            _CompanyId = MasterEntity.CompanyId;
            // As in ProjectCategory, a Project master fills the project and an Employee master
            // fills the employee, and only the project decides MasterIsSet.
            if (MasterEntity is Project p) _Project = p._Number;
            else if (MasterEntity is Employee e) _Employee = e._Number;
        }
        /// <summary>
        /// The comment is not part of equality, so two entries for the same project and employee
        /// compare equal even when their comments differ.
        /// </summary>
        public override bool Equals(object obj) { return obj is ProjectEmployee o ? o._Project == _Project && o._Employee == _Employee : false; }
        public override int GetHashCode() { return Torlatec.Common.Utility.Util.GetHashCode(_Project) * Torlatec.Common.Utility.Util.GetHashCode(_Employee); }
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(ProjectEmployee); }
        public override void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeString(_Project, w);
            StreamingManager.writeString(_Employee, w);
            StreamingManager.writeString(_Comment, w);
        }
        public override void loadFields(CustomReader r, int SavedWithVersion)
        {
            checkVersion(r, SavedWithVersion);
            _Project = Streaming.ReadKeyStr(r, typeof(Project));
            _Employee = Streaming.ReadKeyStr(r, typeof(Employee));
            // The comment is free text, so it is read as a plain string and not as a key.
            _Comment = StreamingManager.readString(r);
        }
    }
}
