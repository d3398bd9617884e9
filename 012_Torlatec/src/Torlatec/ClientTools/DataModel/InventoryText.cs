/*
 * Defines the client-side view of an inventory storage profile, the localized captions for
 * inventory transaction columns, and a comparer that orders inventory transactions by line number.
 * InvStorageProfileClient reads fields it inherits from StorageProfileClient (_Item, _Qty, the
 * five variant codes, _Warehouse, _CompanyId) and turns them into display values. Raw codes pass
 * through unchanged, names and references are resolved through ClientHelper for the profile's
 * company, and the scaled quantity becomes a double. When the item field is set, name, group,
 * decimals and item reference come from it directly instead of from a lookup. The Display
 * attributes point at caption classes such as InvTransText, whose properties fetch text from
 * Localization on every read.
 */
using Torlatec.Common;
using System.ComponentModel.DataAnnotations;
using Torlatec.DataModel;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Util;
using Newtonsoft.Json;
using Torlatec.Common.Utility;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Properties without NoSQL expose inherited fields as they are, with Item marked as the key.
    /// Properties with NoSQL are derived here from other fields or from ClientHelper lookups.
    /// </summary>
    [ClientTable(LabelKey = "InvStorageProfile")]
    public class InvStorageProfileClient : StorageProfileClient
    {
        /// <summary>
        /// Optional item record attached to the profile. When it is null, Name, Group and InvItem
        /// fall back to ClientHelper lookups by _Item, and Decimals falls back to 2.
        /// </summary>
        public InvItem item;

        [ForeignKey(ForeignKeyTable = typeof(InvItem))]
        [Display(Name = "Item", ResourceType = typeof(InventoryText)), Key]
        public string Item { get { return _Item; } }

        /// <summary>
        /// Takes the name straight from the attached item when there is one, otherwise resolves
        /// _Item in the InvItem table for _CompanyId.
        /// </summary>
        [NoSQL]
        [Display(Name = "Name", ResourceType = typeof(InventoryText))]
        public string Name { get { return item == null ? ClientHelper.GetName(_CompanyId, typeof(InvItem), _Item) : item._Name; } }

        /// <summary>
        /// Returns null when no item is attached and the lookup finds none, because of the
        /// null-conditional access.
        /// </summary>
        [NoSQL]
        [ForeignKey(ForeignKeyTable = typeof(InvGroup))]
        [Display(Name = "Group", ResourceType = typeof(DCGroupText))]
        public string Group { get { return item == null ? ClientHelper.GetRefClient<InvItem>(_CompanyId, typeof(InvItem), _Item)?._Group : item._Group; } }

        /// <summary>
        /// _Qty holds the quantity scaled by 10000, so a stored 25000 reads as 2.5 and 12345 reads
        /// as 1.2345.
        /// </summary>
        [Display(Name = "InStockFys", ResourceType = typeof(InventoryText))]
        public double Qty { get { return _Qty / 10000d; } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant1))]
        [Display(Name = "Variant1", ResourceType = typeof(InvVariantClientsText))]
        public string Variant1 { get { return _Variant1; } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant2))]
        [Display(Name = "Variant2", ResourceType = typeof(InvVariantClientsText))]
        public string Variant2 { get { return _Variant2; } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant3))]
        [Display(Name = "Variant3", ResourceType = typeof(InvVariantClientsText))]
        public string Variant3 { get { return _Variant3; } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant4))]
        [Display(Name = "Variant4", ResourceType = typeof(InvVariantClientsText))]
        public string Variant4 { get { return _Variant4; } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant5))]
        [Display(Name = "Variant5", ResourceType = typeof(InvVariantClientsText))]
        public string Variant5 { get { return _Variant5; } }

        /// <summary>
        /// Joins the codes with ';' up to the highest-numbered one that is set. Trailing nulls add
        /// no separators, but gaps in between stay as empty slots: Variant1 "RED", Variant2 null
        /// and Variant3 "XL" give "RED;;XL". When only Variant1 is set, the result is that code
        /// alone, and it is null when every code is null.
        /// </summary>
        [Display(Name = "Variant", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant
        {
            get
            {
                if (_Variant5 != null)
                    return StringBuilderReuse.Create(_Variant1).Append(';').Append(_Variant2).Append(';').Append(_Variant3).Append(';').Append(_Variant4).Append(';').Append(_Variant5).ToStringAndRelease();
                if (_Variant4 != null)
                    return StringBuilderReuse.Create(_Variant1).Append(';').Append(_Variant2).Append(';').Append(_Variant3).Append(';').Append(_Variant4).ToStringAndRelease();
                if (_Variant3 != null)
                    return StringBuilderReuse.Create(_Variant1).Append(';').Append(_Variant2).Append(';').Append(_Variant3).ToStringAndRelease();
                // String concatenation treats null as empty, so Variant1 null with Variant2 "M"
                // gives ";M".
                if (_Variant2 != null)
                    return _Variant1 + ';' + _Variant2;
                return _Variant1;
            }
        }

        /// <summary>
        /// Uses the same layout as Variant, but built from the resolved names. Each VariantNName
        /// read makes a fresh ClientHelper.GetName call, so both the null test and the join look
        /// the name up. The level chosen depends on whether a name resolves, not on whether the
        /// code is set.
        /// </summary>
        [Display(Name = "VariantNames", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string VariantName
        {
            get
            {
                if (Variant5Name != null)
                    return StringBuilderReuse.Create(Variant1Name).Append(';').Append(Variant2Name).Append(';').Append(Variant3Name).Append(';').Append(Variant4Name).Append(';').Append(Variant5Name).ToStringAndRelease();
                if (Variant4Name != null)
                    return StringBuilderReuse.Create(Variant1Name).Append(';').Append(Variant2Name).Append(';').Append(Variant3Name).Append(';').Append(Variant4Name).ToStringAndRelease();
                if (Variant3Name != null)
                    return StringBuilderReuse.Create(Variant1Name).Append(';').Append(Variant2Name).Append(';').Append(Variant3Name).ToStringAndRelease();
                if (Variant2Name != null)
                    return Variant1Name + ';' + Variant2Name;
                return Variant1Name;
            }
        }

        /// <summary>
        /// Resolves the code against the InvVariant1 table of the profile's company. The other four
        /// name properties follow the same pattern with their own tables.
        /// </summary>
        [Display(Name = "Variant1Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant1Name { get { return ClientHelper.GetName(_CompanyId, typeof(InvVariant1), _Variant1); } }

        [Display(Name = "Variant2Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant2Name { get { return ClientHelper.GetName(_CompanyId, typeof(InvVariant2), _Variant2); } }

        [Display(Name = "Variant3Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant3Name { get { return ClientHelper.GetName(_CompanyId, typeof(InvVariant3), _Variant3); } }

        [Display(Name = "Variant4Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant4Name { get { return ClientHelper.GetName(_CompanyId, typeof(InvVariant4), _Variant4); } }

        [Display(Name = "Variant5Name", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant5Name { get { return ClientHelper.GetName(_CompanyId, typeof(InvVariant5), _Variant5); } }

        [ForeignKey(ForeignKeyTable = typeof(InvWarehouse))]
        [Display(Name = "Warehouse", ResourceType = typeof(DCOrderText))]
        public string Warehouse { get { return _Warehouse; } }

        /// <summary>
        /// Resolves the warehouse code through the CompanyId property rather than the _CompanyId
        /// field used by the other lookups.
        /// </summary>
        [Display(Name = "WarehouseName", ResourceType = typeof(InvTransText))]
        [NoSQL]
        public string WarehouseName { get { return ClientHelper.GetName(CompanyId, typeof(InvWarehouse), _Warehouse); } }

        /// <summary>
        /// Takes the decimal count from the attached item, or uses 2 when none is attached. Qty
        /// itself is not rounded here.
        /// </summary>
        [JsonIgnore]
        public int Decimals { get { return item == null ? 2 : item._Decimals; } }

        /// <summary>
        /// Uses the attached item only when it is an InvItemClient. A plain InvItem or a null falls
        /// through to a lookup by _Item, so the result need not be the object held in item.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public InvItemClient InvItem { get { return (this.item as InvItemClient) ?? ClientHelper.GetRefClient<InvItemClient>(_CompanyId, typeof(InvItem), _Item); } }

        /// <summary>
        /// Always looked up by _Warehouse, since no warehouse object is cached on the profile.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public InvWarehouseClient WarehouseRef { get { return ClientHelper.GetRefClient<InvWarehouseClient>(_CompanyId, typeof(InvWarehouse), _Warehouse); } }

        /// <summary>
        /// Returns the instance itself, so its computed properties can also be reached under this
        /// name.
        /// </summary>
        public object CalculatedFields => this;

        /// <summary>
        /// Provides access to the Company of the receiver
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Caption source named by the Display attributes. Each property calls Localization.lookup on
    /// every read with no caching. Composite captions join two looked-up words with a space or
    /// place the second in parentheses.
    /// </summary>
    public class InvTransText
    {
        public static string Account { get { return Torlatec.ClientTools.Localization.lookup("Account"); } }
        public static string AccountName { get { return Torlatec.ClientTools.Localization.lookup("AccountName"); } }
        public static string ItemName { get { return Torlatec.ClientTools.Localization.lookup("ItemName"); } }
        public static string MovementType { get { return Torlatec.ClientTools.Localization.lookup("MovementType"); } }
        public static string LineNumber { get { return Torlatec.ClientTools.Localization.lookup("LineNumber"); } }
        public static string LineNo { get { return Torlatec.ClientTools.Localization.lookup("LineNo"); } }
        /// <summary>
        /// Built from two separate keys joined by a space: the text for Invoice, then the text for
        /// Qty.
        /// </summary>
        public static string InvoiceQty { get { return Torlatec.ClientTools.Localization.lookup("Invoice") + " " + Torlatec.ClientTools.Localization.lookup("Qty"); } }
        public static string DB { get { return Torlatec.ClientTools.Localization.lookup("DB"); } }
        public static string InvoiceTotal { get { return Torlatec.ClientTools.Localization.lookup("Invoice") + " " + Torlatec.ClientTools.Localization.lookup("Total"); } }
        public static string CostPrice { get { return Torlatec.ClientTools.Localization.lookup("CostPrice"); } }
        public static string SalesPrice { get { return Torlatec.ClientTools.Localization.lookup("SalesPrice"); } }
        /// <summary>
        /// The second looked-up word goes in parentheses after the first, giving the SalesPrice
        /// text followed by the Invoice text in brackets.
        /// </summary>
        public static string InvoicePrice { get {  return Torlatec.ClientTools.Localization.lookup("SalesPrice") + " (" + Torlatec.ClientTools.Localization.lookup("Invoice") + ")"; } }
        public static string NetDiscount { get { return Torlatec.ClientTools.Localization.lookup("Discount") + " (" + Torlatec.ClientTools.Localization.lookup("NetAmount") + ")"; } }
        public static string Text { get { return Torlatec.ClientTools.Localization.lookup("Text"); } }
        public static string SalesPriceCur { get { return Torlatec.ClientTools.Localization.lookup("SalesPrice") + " " + Torlatec.ClientTools.Localization.lookup("Currency"); } }
        /// <summary>
        /// The key differs from the property name: TotalCur reads AmountCur.
        /// </summary>
        public static string TotalCur { get { return Torlatec.ClientTools.Localization.lookup("AmountCur"); } }
        public static string CostValue { get { return Torlatec.ClientTools.Localization.lookup("CostValue"); } }
        public static string NetAmount { get { return Torlatec.ClientTools.Localization.lookup("NetAmount"); } }
        /// <summary>
        /// The key differs from the property name: DateOnOrder reads OrderDate.
        /// </summary>
        public static string DateOnOrder { get { return Torlatec.ClientTools.Localization.lookup("OrderDate"); } }
        public static string WarehouseName { get { return Torlatec.ClientTools.Localization.lookup("WarehouseName"); } }
        public static string CostRestated { get { return Torlatec.ClientTools.Localization.lookup("CostRestated"); } }
        public static string ExpectedDate { get { return Torlatec.ClientTools.Localization.lookup("ExpectedDate"); } }
        public static string Remaining { get { return Torlatec.ClientTools.Localization.lookup("Remaining"); } }
        /// <summary>
        /// QtyOrdered and QtyInvoiced read the shorter keys Ordered and Invoiced.
        /// </summary>
        public static string QtyOrdered { get { return Torlatec.ClientTools.Localization.lookup("Ordered"); } }
        public static string QtyInvoiced { get { return Torlatec.ClientTools.Localization.lookup("Invoiced"); } }
        public static string DebtorGroup { get { return Torlatec.ClientTools.Localization.lookup("DebtorGroup"); } }
        public static string CreditorGroup { get { return Torlatec.ClientTools.Localization.lookup("CreditorGroup"); } }
        public static string InvoiceNetAmount { get { return Torlatec.ClientTools.Localization.lookup("NetAmount") + " (" + Torlatec.ClientTools.Localization.lookup("Invoice") + ")"; } }
        public static string InvoiceUnit { get { return Torlatec.ClientTools.Localization.lookup("Invoice") + " " + Torlatec.ClientTools.Localization.lookup("Unit"); } }
        /// <summary>
        /// Each dimension caption appends its digit to the one Dimension text, so all five share a
        /// single key.
        /// </summary>
        public static string Dimension1Name { get { return Torlatec.ClientTools.Localization.lookup("Dimension") + " 1"; } }
        public static string Dimension2Name { get { return Torlatec.ClientTools.Localization.lookup("Dimension") + " 2"; } }
        public static string Dimension3Name { get { return Torlatec.ClientTools.Localization.lookup("Dimension") + " 3"; } }
        public static string Dimension4Name { get { return Torlatec.ClientTools.Localization.lookup("Dimension") + " 4"; } }
        public static string Dimension5Name { get { return Torlatec.ClientTools.Localization.lookup("Dimension") + " 5"; } }
        /// <summary>
        /// Combines the JournalPostedId and Inventory texts through Util.ConcatParenthesis.
        /// </summary>
        public static string InvJournalPostedId { get { return Torlatec.Common.Utility.Util.ConcatParenthesis(Torlatec.ClientTools.Localization.lookup("JournalPostedId"), Torlatec.ClientTools.Localization.lookup("Inventory")); } }
        public static string CostPosted { get { return Torlatec.ClientTools.Localization.lookup("CostPosted");} }
        /// <summary>
        /// PartOfBOM reads the BOMLine key.
        /// </summary>
        public static string PartOfBOM { get { return Torlatec.ClientTools.Localization.lookup("BOMLine");} }
        public static string QtyPrice { get { return Torlatec.ClientTools.Localization.lookup("QtyPrice");} }
        public static string QtyPriceCur { get { return Torlatec.ClientTools.Localization.lookup("QtyPrice") + " " + Torlatec.ClientTools.Localization.lookup("Currency");} }
        /// <summary>
        /// The SumOBJ text is used as a format string, with the CostValue text as its argument.
        /// SumQty below does the same with Qty.
        /// </summary>
        public static string SumCost { get { return string.Format(Localization.lookup("SumOBJ"), Localization.lookup("CostValue")); } }
        public static string SumQty { get { return string.Format(Localization.lookup("SumOBJ"), Localization.lookup("Qty")); } }
        public static string Marked { get { return Torlatec.ClientTools.Localization.lookup("Marked");} }
        public static string IsMarked { get { return Torlatec.ClientTools.Localization.lookup("IsMarked");} }
        public static string HasSeriaBatch { get { return Torlatec.ClientTools.Localization.lookup("HasSeriaBatch");} }
        public static string YourItemNumber { get { return Torlatec.ClientTools.Localization.lookup("YourItemNumber");} }
        public static string OurItemNumber { get { return Torlatec.ClientTools.Localization.lookup("OurItemNumber");} }
        public static string GrossAmount { get { return Torlatec.ClientTools.Localization.lookup("GrossAmount");} }
        public static string PurchaseCharges { get { return Torlatec.ClientTools.Localization.lookup("PurchaseCharges");} }
        /// <summary>
        /// Shares the Marked key with the Marked property, so both return the same text.
        /// </summary>
        public static string QtyMarked {get{ return Torlatec.ClientTools.Localization.lookup("Marked");}}
    }

    /// <summary>
    /// Orders InvTrans entries by ascending _LineNumber, for use wherever an
    /// IComparer&lt;InvTrans&gt; is accepted, such as List.Sort.
    /// </summary>
    public class InvLineSort : System.Collections.Generic.IComparer<InvTrans>
    {
        public int Compare(InvTrans x, InvTrans y)
        {
            return x._LineNumber - y._LineNumber;
        }
    }
}
