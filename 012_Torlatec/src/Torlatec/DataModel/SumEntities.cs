/*
 * Defines the streamed summary rows. A shared base fixes the company id and the version; on it sit
 * ledger, VAT, inventory and project budget totals, several inventory total kinds that reuse one
 * layout under their own class ids, and three posted-line classes that differ only in __DCType.
 * Each saveFields writes keys as plain strings and amounts through writeNum, writeDouble or
 * writeMoney. The matching loadFields first calls checkVersion, then reads in the same order,
 * mostly turning key strings back through ReadKeyStr with the table each key refers to. The
 * company id never goes into the stream; it comes from the reader.
 */
using System;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Base of the company records added with the sums, statistics and small tables: the company
    /// id, set once, and version 1 of the stream.
    /// </summary>
    public abstract class CompanyEntity : TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public int _CompanyId;
        /// <summary>
        /// The id can be set only while it is still 0: setting 7 then 9 leaves 7, while setting 0
        /// first leaves the field open for a later value.
        /// </summary>
        public int CompanyId { get { return _CompanyId; } set { if (_CompanyId == 0) _CompanyId = value; } }
        public abstract Type BaseEntityType();
        public abstract int ClassId();
        /// <summary>
        /// Every class here stays at version 1, the only version checkVersion accepts.
        /// </summary>
        public virtual int Version(int ClientAPIVersion) { return 1; }
        public abstract void saveFields(CustomWriter w, int SaveVersion);
        public abstract void loadFields(CustomReader r, int SavedWithVersion);

        /// <summary>
        /// Each loadFields calls this before its first read. It passes any version other than 1 to
        /// VersionException.Exit, then takes the company id from the reader by assigning the field
        /// directly, past the set-once rule of the property.
        /// </summary>
        protected void checkVersion(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
        }
    }

    /// <summary>
    /// Account total per date and dimensions. Debit and credit are kept in hundredths.
    /// </summary>
    public class GLTransSum : CompanyEntity
    {
        public const int CLASSID = 500;
        public DateTime _Date;
        public string _Account, _Dimension1, _Dimension2, _Dimension3, _Dimension4, _Dimension5;
        public long _Debit, _Credit;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(GLTransSum); }
        public override void saveFields(CustomWriter w, int SaveVersion)
        {
            // Date first, then the six key strings in the array's order, then the two long totals;
            // loadFields reads them in the same order.
            StreamingManager.writeSmallDateTime(_Date, w);
            foreach (var s in new[] { _Account, _Dimension1, _Dimension2, _Dimension3, _Dimension4, _Dimension5 })
                StreamingManager.writeString(s, w);
            StreamingManager.writeNum(_Debit, w);
            StreamingManager.writeNum(_Credit, w);
        }
        public override void loadFields(CustomReader r, int SavedWithVersion)
        {
            checkVersion(r, SavedWithVersion);
            _Date = StreamingManager.readSmallDateTime(r);
            // Keys written by writeString are read back through ReadKeyStr, given the table each
            // one points into.
            _Account = Streaming.ReadKeyStr(r, typeof(GLAccount));
            _Dimension1 = Streaming.ReadKeyStr(r, typeof(GLDimType1));
            _Dimension2 = Streaming.ReadKeyStr(r, typeof(GLDimType2));
            _Dimension3 = Streaming.ReadKeyStr(r, typeof(GLDimType3));
            _Dimension4 = Streaming.ReadKeyStr(r, typeof(GLDimType4));
            _Dimension5 = Streaming.ReadKeyStr(r, typeof(GLDimType5));
            // Debit and credit are read as whole numbers, so a stored 1234 stands for 12.34.
            _Debit = StreamingManager.readNum(r);
            _Credit = StreamingManager.readNum(r);
        }
    }

    /// <summary>
    /// VAT total per debtor, creditor or asset account (_DCType 1, 2 or 3), VAT code and VAT
    /// operation.
    /// </summary>
    public class GLTransDCSum : CompanyEntity
    {
        public const int CLASSID = 501;
        public string _DCAccount, _Vat, _VatOperation;
        public byte _DCType;
        public double _Amount, _AmountVat;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(GLTransDCSum); }
        public override void saveFields(CustomWriter w, int SaveVersion)
        {
            // _DCType goes first as one byte and is read first, ahead of the account it qualifies.
            w.writeByte(_DCType);
            StreamingManager.writeString(_DCAccount, w);
            StreamingManager.writeString(_Vat, w);
            StreamingManager.writeString(_VatOperation, w);
            // Both amounts use the money encoding and are read back with readMoney.
            StreamingManager.writeMoney(_Amount, w);
            StreamingManager.writeMoney(_AmountVat, w);
        }
        public override void loadFields(CustomReader r, int SavedWithVersion)
        {
            checkVersion(r, SavedWithVersion);
            _DCType = r.readByte();
            // The account is read as a plain string with no table type, while the VAT code and VAT
            // operation go through ReadKeyStr.
            _DCAccount = StreamingManager.readString(r);
            _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            _VatOperation = Streaming.ReadKeyStr(r, typeof(GLVatType));
            _Amount = StreamingManager.readMoney(r);
            _AmountVat = StreamingManager.readMoney(r);
        }
    }

    /// <summary>
    /// Inventory total per date, item, variant, account (_DCType tells debtor or creditor) and VAT
    /// code: quantity, cost and sales value. Rows are equal when all keys are equal.
    /// </summary>
    public class InvSum : CompanyEntity
    {
        public const int CLASSID = 502;
        public DateTime _Date;
        public string _Item, _Variant1, _Variant2, _Variant3, _Variant4, _Variant5, _Account, _Vat;
        public byte _ItemType, _DCType;
        public double _Qty, _Cost, _Sales;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(InvSum); }

        /// <summary>
        /// Only the keys take part: rows with the same date, item, item type, DC type, account, VAT
        /// code and variants are equal even when quantity, cost or sales differ. The cast to InvSum
        /// also lets rows of different subclasses, such as InvSumDate and EUInvStat, compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            var o = obj as InvSum;
            return o != null && o._Date == _Date && o._Item == _Item && o._ItemType == _ItemType && o._DCType == _DCType && o._Account == _Account && o._Vat == _Vat
                && o._Variant1 == _Variant1 && o._Variant2 == _Variant2 && o._Variant3 == _Variant3 && o._Variant4 == _Variant4 && o._Variant5 == _Variant5;
        }
        public override int GetHashCode()
        {
            // Built only from fields that Equals compares, so equal rows get equal hashes. The
            // last factor is at least 2 because DayOfYear starts at 1: day 32 with _DCType 1 gives
            // 34.
            return Util.GetHashCode(_Item) * Util.GetHashCode(_Account) * Util.GetHashCode(_Vat) * (_Date.DayOfYear + _DCType + 1);
        }

        public override void saveFields(CustomWriter w, int SaveVersion)
        {
            // Date, the two type bytes, the eight strings in array order, then quantity as a
            // double and cost and sales as money; loadFields follows the same order.
            StreamingManager.writeSmallDateTime(_Date, w);
            w.writeByte(_ItemType);
            w.writeByte(_DCType);
            foreach (var s in new[] { _Item, _Variant1, _Variant2, _Variant3, _Variant4, _Variant5, _Account, _Vat })
                StreamingManager.writeString(s, w);
            StreamingManager.writeDouble(_Qty, w);
            StreamingManager.writeMoney(_Cost, w);
            StreamingManager.writeMoney(_Sales, w);
        }
        public override void loadFields(CustomReader r, int SavedWithVersion)
        {
            checkVersion(r, SavedWithVersion);
            _Date = StreamingManager.readSmallDateTime(r);
            _ItemType = r.readByte();
            _DCType = r.readByte();
            _Item = Streaming.ReadKeyStr(r, typeof(InvItem));
            _Variant1 = Streaming.ReadKeyStr(r, typeof(InvVariant1));
            _Variant2 = Streaming.ReadKeyStr(r, typeof(InvVariant2));
            _Variant3 = Streaming.ReadKeyStr(r, typeof(InvVariant3));
            _Variant4 = Streaming.ReadKeyStr(r, typeof(InvVariant4));
            _Variant5 = Streaming.ReadKeyStr(r, typeof(InvVariant5));
            // As in GLTransDCSum, the account is read as a plain string, while the item, variants
            // and VAT code go through ReadKeyStr.
            _Account = StreamingManager.readString(r);
            _Vat = Streaming.ReadKeyStr(r, typeof(GLVat));
            _Qty = StreamingManager.readDouble(r);
            _Cost = StreamingManager.readMoney(r);
            _Sales = StreamingManager.readMoney(r);
        }
    }

    /// <summary>Inventory totals per date.</summary>
    public class InvSumDate : InvSum
    {
        /// <summary>
        /// new hides InvSum.CLASSID: InvSumDate.CLASSID and ClassId() give 503, while
        /// InvSum.CLASSID stays 502. This class and the four below inherit fields, equality and
        /// stream layout unchanged and differ only in id and base entity type.
        /// </summary>
        public new const int CLASSID = 503;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(InvSumDate); }
    }

    /// <summary>Inventory totals for the EU trade statistics.</summary>
    public class EUInvStat : InvSum
    {
        public new const int CLASSID = 504;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(EUInvStat); }
    }

    /// <summary>Item sales per employee.</summary>
    public class EmployeeInvSales : InvSum
    {
        public new const int CLASSID = 505;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(EmployeeInvSales); }
    }

    /// <summary>Sales per employee and debtor.</summary>
    public class EmployeeDebSales : InvSum
    {
        public new const int CLASSID = 506;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(EmployeeDebSales); }
    }

    /// <summary>Stock status per item and variant.</summary>
    public class InvStockStatus : InvSum
    {
        public new const int CLASSID = 507;
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(InvStockStatus); }
    }

    /// <summary>
    /// Project budget total per project, category and category type: quantity, cost and sales.
    /// The client rows derive from it directly and name their own base entity type.
    /// </summary>
    public abstract class ProjectBudgetSum : CompanyEntity
    {
        public const int CLASSID = 508;
        /// <summary>
        /// ProjectBudgetCategorySum and ProjectBudgetCategoryTypeSum do not override ClassId, so
        /// both report 508 and differ only in BaseEntityType.
        /// </summary>
        public override int ClassId() { return CLASSID; }
        public override Type BaseEntityType() { return typeof(ProjectBudgetSum); }
        public string _Project, _PrCategory;
        public CategoryType _CatType;
        public double _Qty, _Cost, _Sales;
        public override void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeString(_Project, w);
            StreamingManager.writeString(_PrCategory, w);
            // The category type goes as one byte and is cast back to CategoryType on load.
            w.writeByte((byte)_CatType);
            StreamingManager.writeDouble(_Qty, w);
            StreamingManager.writeMoney(_Cost, w);
            StreamingManager.writeMoney(_Sales, w);
        }
        public override void loadFields(CustomReader r, int SavedWithVersion)
        {
            checkVersion(r, SavedWithVersion);
            _Project = Streaming.ReadKeyStr(r, typeof(Project));
            _PrCategory = Streaming.ReadKeyStr(r, typeof(PrCategory));
            _CatType = (CategoryType)r.readByte();
            _Qty = StreamingManager.readDouble(r);
            _Cost = StreamingManager.readMoney(r);
            _Sales = StreamingManager.readMoney(r);
        }
    }

    public class ProjectBudgetCategorySum : ProjectBudgetSum
    {
        public override Type BaseEntityType() { return typeof(ProjectBudgetCategorySum); }
    }

    public class ProjectBudgetCategoryTypeSum : ProjectBudgetSum
    {
        public override Type BaseEntityType() { return typeof(ProjectBudgetCategoryTypeSum); }
    }

    /// <summary>Posted invoice lines of debtors, creditors and production, told apart by __DCType.</summary>
    public class DebtorInvTrans : InvTrans
    {
        /// <summary>
        /// Returns DCType.Debtor cast to byte; the creditor and production classes below do the
        /// same with their own DCType member.
        /// </summary>
        public override byte __DCType() { return (byte)DCType.Debtor; }
        public override Type BaseEntityType() { return typeof(DebtorInvTrans); }
    }

    public class CreditorInvTrans : InvTrans
    {
        public override byte __DCType() { return (byte)DCType.Creditor; }
        public override Type BaseEntityType() { return typeof(CreditorInvTrans); }
    }

    public class ProductionPostedTrans : InvTrans
    {
        public override byte __DCType() { return (byte)DCType.Production; }
        public override Type BaseEntityType() { return typeof(ProductionPostedTrans); }
    }
}
