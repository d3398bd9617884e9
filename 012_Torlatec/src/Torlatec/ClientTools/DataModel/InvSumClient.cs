/*
 * Exposes an inventory summary row as read-only display and reporting columns. The inherited item,
 * account and VAT keys are resolved into names, groups and codes through ClientHelper. The item,
 * debtor/creditor and VAT records are each cached in a field, and that cache is reused only while
 * its key matches the row's current key; otherwise it is reloaded. The caller-set
 * _StatisticsGroup, _invGroup and _debGroup fields override the looked-up groups when non-null,
 * and they also take part in equality and hashing. Multi-variant keys and names are flattened into
 * one semicolon-separated string, and margin figures are derived from the sales and cost values.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Torlatec.DataModel;

using Torlatec.Common.Utility;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Newtonsoft.Json;
namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "ItemAccountStat", CanDelete = false, CanUpdate = false, CanInsert = false, Backup = false)]
    public class InvSumClient : InvSum
    {
        InvItem _itm;
        InvItem itemRec
        {
            // The cache stays valid while the cached record's _Item equals the row's _Item, and
            // any change of item forces a fresh load. When both _itm and _Item are null, null ==
            // null holds and null is returned without any lookup.
            get { return _itm?._Item == _Item ? _itm : (_itm = (InvItem)ClientHelper.GetRefForceLoad(CompanyId, typeof(InvItem), _Item)); }
        }

        DCAccount _dcRec;
        DCAccount dcRec
        {
            // Creditor is looked up only when _DCType equals DCType.Creditor, and every other
            // value loads a Debtor. The cache is keyed on _Account alone. The as-cast yields null
            // if the loaded reference is not a DCAccount.
            get { return _dcRec?._Account == _Account ? _dcRec : (_dcRec = ClientHelper.GetRefForceLoad(_CompanyId, _DCType != (byte)DCType.Creditor ? typeof(Debtor) : typeof(Creditor), _Account) as DCAccount); }
        }

        /// <summary>
        /// These three caller-set groups take precedence over the values read from the item and
        /// account records. They are also compared in Equals and GetHashCode, so rows that differ
        /// only in these fields are distinct.
        /// </summary>
        public string _StatisticsGroup;
        public string _invGroup;
        public string _debGroup;

        GLVat _vatRec;
        GLVat vatRec
        {
            // This uses the same key-matching cache as itemRec, keyed on _Vat.
            get { return _vatRec?._Vat == _Vat ? _vatRec : (_vatRec = ClientHelper.GetRefForceLoad(_CompanyId, typeof(GLVat), _Vat) as GLVat); }
        }

        [Display(Name = "Date", ResourceType = typeof(InvSumsText))]
        [Key]
        public DateTime Date { get { return _Date; } }

        [ForeignKey(ForeignKeyTable = typeof(InvItem))]
        [Key]
        [Display(Name = "ItemNumber", ResourceType = typeof(InvSumsText))]
        new public string Item { get { return _Item; } }

        [Display(Name = "ItemName", ResourceType = typeof(InvSumsText))]
        public string ItemName { get { var _itemRec = itemRec; return _itemRec == null ? null : _itemRec._Name; } }

        [AppEnum(EnumName = "ItemUnit")]
        [Display(Name = "Unit", ResourceType = typeof(InventoryText))]
        public string Unit { get { var _itemRec = itemRec; return _itemRec == null ? null : AppEnums.ItemUnit.ToString((int)_itemRec._Unit); } }

        [AppEnum(EnumName = "ItemType")]
        [Display(Name = "ItemType", ResourceType = typeof(InventoryText))]
        [Key]
        public string ItemType { get { var _itemRec = _Item == null ? null : itemRec; return AppEnums.ItemType.ToString(_itemRec != null ? (int)_itemRec._ItemType : (int)_ItemType); } }

        [Display(Name = "StatisticsGroup", ResourceType = typeof(InventoryText))]
        [Key]
        public string StatisticsGroup { get { return this._StatisticsGroup != null ? this._StatisticsGroup : itemRec?._StatisticsGroup; } }

        [Display(Name = "ItemGroup", ResourceType = typeof(InvSumsText))]
        [Key]
        public string ItemGroup { get { return this._invGroup != null ? this._invGroup : itemRec?._Group; } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant1))]
        [Display(Name = "Variant1", ResourceType = typeof(InvVariantClientsText))]
        new public string Variant1 { get { return _Variant1; } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant2))]
        [Display(Name = "Variant2", ResourceType = typeof(InvVariantClientsText))]
        new public string Variant2 { get { return _Variant2; } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant3))]
        [Display(Name = "Variant3", ResourceType = typeof(InvVariantClientsText))]
        new public string Variant3 { get { return _Variant3; } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant4))]
        [Display(Name = "Variant4", ResourceType = typeof(InvVariantClientsText))]
        new public string Variant4 { get { return _Variant4; } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant5))]
        [Display(Name = "Variant5", ResourceType = typeof(InvVariantClientsText))]
        new public string Variant5 { get { return _Variant5; } }

        [Display(Name = "Variant", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant
        {
            get
            {
                // The highest non-null variant decides how many parts are joined, and lower
                // variants that are null are appended as empty. For example, Variant1 "RED",
                // Variant2 null and Variant3 "XL" give "RED;;XL". With only Variant1 set, it is
                // returned as is, possibly null.
                if (Variant5 != null)
                    return StringBuilderReuse.Create(_Variant1).Append(';').Append(_Variant2).Append(';').Append(_Variant3).Append(';').Append(_Variant4).Append(';').Append(_Variant5).ToStringAndRelease();
                if (Variant4 != null)
                    return StringBuilderReuse.Create(_Variant1).Append(';').Append(_Variant2).Append(';').Append(_Variant3).Append(';').Append(_Variant4).ToStringAndRelease();
                if (Variant3 != null)
                    return StringBuilderReuse.Create(_Variant1).Append(';').Append(_Variant2).Append(';').Append(_Variant3).ToStringAndRelease();
                if (Variant2 != null)
                    return _Variant1 + ";" + _Variant2;
                return _Variant1;
            }
        }

        [Display(Name = "VariantNames", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string VariantName
        {
            get
            {
                // This follows the same joining rule as Variant, but it tests the resolved names.
                // A variant code whose name lookup returns null therefore counts as absent when
                // choosing how many parts to join.
                if (Variant5Name != null)
                    return StringBuilderReuse.Create(Variant1Name).Append(';').Append(Variant2Name).Append(';').Append(Variant3Name).Append(';').Append(Variant4Name).Append(';').Append(Variant5Name).ToStringAndRelease();
                if (Variant4Name != null)
                    return StringBuilderReuse.Create(Variant1Name).Append(';').Append(Variant2Name).Append(';').Append(Variant3Name).Append(';').Append(Variant4Name).ToStringAndRelease();
                if (Variant3Name != null)
                    return StringBuilderReuse.Create(Variant1Name).Append(';').Append(Variant2Name).Append(';').Append(Variant3Name).ToStringAndRelease();
                if (Variant2Name != null)
                    return Variant1Name + ";" + Variant2Name;
                return Variant1Name;
            }
        }
        [Display(Name = "Variant1Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant1Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant1), _Variant1); } }

        [Display(Name = "Variant2Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant2Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant2), _Variant2); } }

        [Display(Name = "Variant3Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant3Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant3), _Variant3); } }

        [Display(Name = "Variant4Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant4Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant4), _Variant4); } }

        [Display(Name = "Variant5Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant5Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant5), _Variant5); } }

        [ForeignKey(ForeignKeyTable = typeof(Debtor))]
        [Display(Name = "Account", ResourceType = typeof(InvTransText))]
        [Key]
        new public string Account { get { return _Account; } }

        [Display(Name = "AccountName", ResourceType = typeof(InvTransText))]
        public string AccountName { get { var _dcRec = dcRec; return _dcRec == null ? null : _dcRec._Name; } }

        [Display(Name = "Group", ResourceType = typeof(InvSumsText))]
        [Key]
        public string Group { get { string _group = _debGroup; return _group != null ? _group : dcRec?._Group; } }

        [Display(Name = "CompanyRegNo", ResourceType = typeof(DCAccountText))]
        [NoSQL]
        public string CompanyRegNo { get { var _dcRec = dcRec; return _dcRec == null ? null : _dcRec._LegalIdent; } }

        [Display(Name = "Country", ResourceType = typeof(DCAccountText))]
        public CountryCode Country { get { var _dcRec = dcRec; return _dcRec == null ? CountryCode.Unknown : _dcRec._Country; } }

        [Display(Name = "CountryName", ResourceType = typeof(DCAccountText))]
        public string CountryName { get { return UtilFunctions.CountryName(Country); } }

        [AppEnum(EnumName = "VatZones")]
        [Display(Name = "VatZone", ResourceType = typeof(DCAccountText))]
        public string VatZone { get { var _dcRec = dcRec; return _dcRec == null ? null : AppEnums.VatZones.ToString((int)_dcRec._VatZone); } }

        [ForeignKey(ForeignKeyTable = typeof(GLVat))]
        [Display(Name = "Vat", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        new public string Vat { get { return _Vat; } }

        [Display(Name = "VatName", ResourceType = typeof(InvSumsText))]
        public string VatName { get { var _vatRec = vatRec; return _vatRec == null ? null : _vatRec._Name; } }

        [ForeignKey(ForeignKeyTable = typeof(GLVatType))]
        [Display(Name = "VatOperation", ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public string VatOperation { get { var _vatRec = vatRec; return _vatRec == null ? null : _vatRec._TypeSales != null ? _vatRec._TypeSales : _vatRec._TypeBuy; } }

        [Display(Name = "VatOperationName", ResourceType = typeof(GLVatText))]
        [NoSQL]
        public string VatOperationName { get { return ClientHelper.GetName(_CompanyId, typeof(GLVatType), VatOperation); } }

        [Display(Name = "Qty", ResourceType = typeof(InvSumsText))]
        new public double Qty { get { return _Qty; } }

        [Display(Name = "CostValue", ResourceType = typeof(InvSumsText))]
        [NoSQL]
        public double CostValue { get { return _Cost; } }

        [Display(Name = "SalesValue", ResourceType = typeof(InvSumsText))]
        [NoSQL]
        public double SalesValue { get { return _Sales; } }

        [Display(Name = "Margin", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double Margin { get { return _Sales - _Cost; } }

        [Display(Name = "MarginRatio", ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double MarginRatio { get { return _Sales != 0d ? Math.Round((_Sales - _Cost) * 100d / _Sales, 2) : 0d; } }

        [JsonIgnore]
        public Int32 Decimals { get { var inv = _Item != null ? itemRec : null; return inv != null ? inv._Decimals : 2; } }

        [JsonIgnore]
        [Reporting]
        public InvItemClient InvItem { get { return ClientHelper.GetRefClient<InvItemClient>(_CompanyId, typeof(InvItem), _Item); } }

        [JsonIgnore]
        [Reporting]
        public GLVatClient VatRef { get { return ClientHelper.GetRefClient<GLVatClient>(_CompanyId, typeof(GLVat), _Vat); } }

        [JsonIgnore]
        [Reporting]
        public DebtorClient Debtor
        {
            get
            {
                // Unlike dcRec, which treats every non-creditor type as a debtor, this returns a
                // reference only for DCType.Debtor; any other type gives null.
                if (_DCType == (byte)DCType.Debtor)
                    return ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Debtor), _Account);
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public CreditorClient Creditor
        {
            get
            {
                // Returns a reference only when _DCType is DCType.Creditor, and null for every
                // other type.
                if (_DCType == (byte)DCType.Creditor)
                    return ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Creditor), _Account);
                return null;
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
        public string Dimension1 { get { return null; } }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
        public string Dimension2 { get { return null; } }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
        public string Dimension3 { get { return null; } }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
        public string Dimension4 { get { return null; } }

        [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
        public string Dimension5 { get { return null; } }

        /// <summary>
        /// Returns the row itself, so consumers of CalculatedFields see the same computed
        /// properties listed above.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }

        public override Boolean Equals(Object obj)
        {
            // Equality requires matching group overrides plus base equality. For an argument that
            // is not an InvSumClient, other is null, so the fallback comparison yields false.
            var other = obj as InvSumClient;
            if (other != null)
                return _invGroup == other._invGroup && _StatisticsGroup == other._StatisticsGroup && _debGroup == other._debGroup && base.Equals(obj);
            else
                return (Object)this == (Object)other;
        }

        public override int GetHashCode()
        {
            // The hash multiplies the hashes of the same fields Equals compares, which keeps equal
            // rows hashing alike. In C#'s default unchecked context the product wraps on overflow
            // instead of throwing.
            return Torlatec.Common.Utility.Util.GetHashCode(_invGroup) * Torlatec.Common.Utility.Util.GetHashCode(_StatisticsGroup) * Torlatec.Common.Utility.Util.GetHashCode(_debGroup) * base.GetHashCode();
        }


    }


}
