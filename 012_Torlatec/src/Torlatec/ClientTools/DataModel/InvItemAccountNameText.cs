/*
 * Client-side data model for item name groups and the per-item texts inside them, plus two classes
 * of static labels that DisplayAttribute entries point to. InvItemNameGroupClient and
 * InvItemTextClient extend data-model types and wrap their underscore backing fields in properties
 * whose setters raise PropertyChanged, so subscribers such as bindings hear of each change.
 * Derived values are computed on every read: names and reference objects are fetched through
 * ClientHelper by CompanyId and key, and an item text with no text of its own falls back to the
 * item's name. Changing Item also raises ItemName, and changing any variant code also raises
 * Variant, because those computed columns depend on the changed fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Label source for the DisplayAttribute entries below that name it as ResourceType. Each
    /// static getter calls Localization.lookup on every read instead of caching, so a label
    /// reflects whatever language lookup resolves at that moment. Property names and lookup keys do
    /// not always match, and the attributes refer to the property name, not to the key.
    /// </summary>
    public class InvItemAccountNameText
    {
        /// <summary>
        /// Item shows the text for the ItemNumber key, while ItemName on the next line uses the key
        /// of the same name.
        /// </summary>
        public static string Item { get { return Torlatec.ClientTools.Localization.lookup("ItemNumber"); } }
        public static string ItemName { get { return Torlatec.ClientTools.Localization.lookup("ItemName"); } }
        public static string AccountName { get { return Torlatec.ClientTools.Localization.lookup("AccountName"); } }
        /// <summary>
        /// Number is the customer's own item number, so it uses the ClientItemNumber key rather
        /// than a generic number label.
        /// </summary>
        public static string Number { get { return Torlatec.ClientTools.Localization.lookup("ClientItemNumber"); } }
        /// <summary>
        /// None of the DisplayAttribute entries in this file use Name; the group's Name column
        /// takes its label from InvPriceListClientText instead.
        /// </summary>
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        /// <summary>
        /// Text is labelled with the Description key, matching its role as the client-facing item
        /// description.
        /// </summary>
        public static string Text { get { return Torlatec.ClientTools.Localization.lookup("Description"); } }
        public static string Note { get { return Torlatec.ClientTools.Localization.lookup("Note"); } }
        public static string ItemNameGroup { get { return Torlatec.ClientTools.Localization.lookup("ItemNameGroup"); } }
        public static string Language { get { return Torlatec.ClientTools.Localization.lookup("Language"); } }
        /// <summary>
        /// Inherit reads the InheritFrom key, so the column is labelled as the group it inherits
        /// from.
        /// </summary>
        public static string Inherit { get { return Torlatec.ClientTools.Localization.lookup("InheritFrom"); } }
    }
    /// <summary>
    /// If the customer use same items to different customers and use another item number than your own item number. This table items will be used to get client item number and client item description.
    /// </summary>
    [ClientTable(LabelKey = "ItemNameGroup")]
    public class InvItemNameGroupClient : Torlatec.DataModel.InvItemNameGroup, INotifyPropertyChanged
    {
        /// <summary>
        /// Get or set a the name.
        /// </summary> 
        [Key]
        [DisplayAttribute(Name = "Name", ResourceType = typeof(InvPriceListClientText))]
        [Required]
        public string Name { get { return _Name; } set { _Name = value; NotifyPropertyChanged("Name"); } }

        /// <summary>
        /// For each language as you can provide different item numbers and item text, you can select a language. Alternatively you have only to use one item number and description for all languages (i.e. english).
        /// </summary> 
        [AppEnum(EnumName = "Language")]
        [DisplayAttribute(Name = "Language", ResourceType = typeof(InvItemAccountNameText))]
        public string Language { get { return AppEnums.Language.ToString((int)_Language); } set { if (value == null) return; _Language = (Torlatec.Common.Language)AppEnums.Language.IndexOf(value); NotifyPropertyChanged("Language"); } }

        /// <summary>
        /// If this group is a sub-group (variant) of another group, then you can inherit the objets from this group, thus maintaining a complete alternative set of item numbers and descriptions without having to input each one.
        /// </summary> 
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvItemNameGroup))]
        [DisplayAttribute(Name = "Inherit", ResourceType = typeof(InvItemAccountNameText))]
        public string Inherit { get { return _Inherit; } set { _Inherit = value; NotifyPropertyChanged("Inherit"); } }

        /// <summary>
        /// Resolves the Inherit key to the parent group record of the same company through
        /// ClientHelper on each read. JsonIgnore keeps this derived object out of JSON, so only the
        /// Inherit key string is serialized; the Reporting attribute is applied as on the other
        /// reference properties.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public InvItemNameGroupClient InheritRef { get { return ClientHelper.GetRefClient<InvItemNameGroupClient>(CompanyId, typeof(Torlatec.DataModel.InvItemNameGroup), _Inherit); } }
        /// <summary>
        /// Unlike the other properties this is a plain auto-property: nothing in this class fills
        /// it, and assigning it raises no PropertyChanged, so the code that loads the group's text
        /// rows must set it.
        /// </summary>
        public IEnumerable<InvItemTextClient> ItemNames { get; set; }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raised by every property setter of the group with that property's name; computed getters
        /// such as InheritRef raise nothing of their own.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public so setters and outside code can announce a change; when no handler is attached it
        /// does nothing, so setting properties before anyone subscribes just updates the field.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            // The null test covers the case where no handler has subscribed, in which invoking the
            // event would throw NullReferenceException.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

    /// <summary>
    /// If the customer use same items to different customers and use another item number than your own item number.
    /// This table items will be used to get client item number and client item description. 
    /// Table could then be associated to an items name group.
    /// </summary>
    [ClientTable(LabelKey = "ItemName")]
    public class InvItemTextClient : Torlatec.DataModel.InvItemText, INotifyPropertyChanged, IVariant
    {
        /// <summary>
        /// If this entry belons to a sub-group (variant) of another group, then you can inherit the objets from this entry, thus maintaining a complete alternative set of item numbers and descriptions in e.g. other languages without having to input them.
        /// </summary> 
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvItemNameGroup))]
        [Key]
        [DisplayAttribute(Name = "ItemNameGroup", ResourceType = typeof(InvItemAccountNameText))]
        public string ItemNameGroup { get { return _ItemNameGroup; } set { _ItemNameGroup = value; NotifyPropertyChanged("ItemNameGroup"); } }
        /// <summary>
        /// the item in your database
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvItem))]
        [DisplayAttribute(Name = "Item", ResourceType = typeof(InvItemAccountNameText))]
        [Key]
        [Required]
        public string Item { get { return _Item; } set { _Item = value; NotifyPropertyChanged("Item"); NotifyPropertyChanged("ItemName"); } }
        /// <summary>
        /// or the number used by your client, if different than your itenmnumber
        /// </summary> 
        [StringLength(40)]
        [DisplayAttribute(Name = "Number", ResourceType = typeof(InvItemAccountNameText))]
        public string Number { get { return _Number; } set { _Number = value; NotifyPropertyChanged("Number"); } }
        /// <summary>
        //Item description of item
        /// </summary> 
        [StringLength(1000)]
        [DisplayAttribute(Name = "Text", ResourceType = typeof(InvItemAccountNameText))]
        public string Text { get { return _Text ?? ItemName; } set { _Text = value; NotifyPropertyChanged("Text"); } }
        /// <summary>
        //Extended information
        /// </summary> 
        [StringLength(4000)]
        [DisplayAttribute(Name = "Note", ResourceType = typeof(InvItemAccountNameText))]
        public string Note { get { return _Note; } set { _Note = value; NotifyPropertyChanged("Note"); } }

        /// <summary>
        /// You can optionally specify an EAN number for each language
        /// </summary> 
        [StringLength(20)]
        [DisplayAttribute(Name = "EANnumber", ResourceType = typeof(InventoryText))]
        public string EAN { get { return _EAN; } set { _EAN = value; NotifyPropertyChanged("EAN"); } }

    
        /// <summary>
        //ItemName
        /// </summary>
        [DisplayAttribute(Name = "ItemName", ResourceType = typeof(InvItemAccountNameText))]
        [Torlatec.Common.NoSQL]
        public string ItemName { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvItem), _Item); } }

        #region Variant 1 to 5
        /// <summary>
        /// Setting any of the five variant codes raises both its own name and Variant, because the
        /// combined Variant string is built from all five fields and a bound view would otherwise
        /// keep the old combination. Writing Variant instead hands the whole string to
        /// InvVariant.SetMultiVariant together with this object. The five codes are marked as key
        /// together with ItemNameGroup and Item, so one item can carry a separate text per variant
        /// combination.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant1))]
        [DisplayAttribute(Name = "Variant1", ResourceType = typeof(InvVariantClientsText))]
        [Key]
        public string Variant1 { get { return _Variant1; } set { _Variant1 = value; NotifyPropertyChanged("Variant1"); NotifyPropertyChanged("Variant"); } }

        /// <summary>
        /// Same pattern as Variant1, for the second variant dimension and its foreign table
        /// InvVariant2.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant2))]
        [DisplayAttribute(Name = "Variant2", ResourceType = typeof(InvVariantClientsText))]
        [Key]
        public string Variant2 { get { return _Variant2; } set { _Variant2 = value; NotifyPropertyChanged("Variant2"); NotifyPropertyChanged("Variant"); } }

        /// <summary>
        /// Third variant code, a foreign key to InvVariant3; its setter also refreshes Variant.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant3))]
        [DisplayAttribute(Name = "Variant3", ResourceType = typeof(InvVariantClientsText))]
        [Key]
        public string Variant3 { get { return _Variant3; } set { _Variant3 = value; NotifyPropertyChanged("Variant3"); NotifyPropertyChanged("Variant"); } }

        /// <summary>
        /// Fourth variant code, a foreign key to InvVariant4; its setter also refreshes Variant.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant4))]
        [DisplayAttribute(Name = "Variant4", ResourceType = typeof(InvVariantClientsText))]
        [Key]
        public string Variant4 { get { return _Variant4; } set { _Variant4 = value; NotifyPropertyChanged("Variant4"); NotifyPropertyChanged("Variant"); } }
        /// <summary>
        /// Fifth and last variant code; the attribute list continues past the blank line, so
        /// ForeignKey, DisplayAttribute and Key all apply to Variant5.
        /// </summary>
        [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.InvVariant5))]

        [DisplayAttribute(Name = "Variant5", ResourceType = typeof(InvVariantClientsText))]
        [Key]
        public string Variant5 { get { return _Variant5; } set { _Variant5 = value; NotifyPropertyChanged("Variant5"); NotifyPropertyChanged("Variant"); } }
        /// <summary>
        /// The variant as any string
        /// </summary>
        [DisplayAttribute(Name = "Variant", ResourceType = typeof(InvVariantClientsText))]
        [Torlatec.Common.NoSQL]
        public string Variant { get { return Torlatec.DataModel.InvVariant.VariantStr(this); } set { Torlatec.DataModel.InvVariant.SetMultiVariant(this, value); } }

        /// <summary>
        /// The variant name as any string
        /// </summary>
        [DisplayAttribute(Name = "VariantNames", ResourceType = typeof(InvVariantClientsText))]
        [Torlatec.Common.NoSQL]
        public string VariantName { get { return Torlatec.DataModel.InvVariant.VariantNameStr(this); } }

        /// <summary>
        /// get Name of Variant1
        /// </summary>
        [DisplayAttribute(Name = "Variant1Name", ResourceType = typeof(InvVariantClientsText))]
        [Torlatec.Common.NoSQL]
        public string Variant1Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant1), _Variant1); } }

        /// <summary>
        /// get Name of Variant2
        /// </summary>
        [DisplayAttribute(Name = "Variant2Name", ResourceType = typeof(InvVariantClientsText))]
        [Torlatec.Common.NoSQL]
        public string Variant2Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant2), _Variant2); } }

        /// <summary>
        /// get Name of Variant3
        /// </summary>
        [DisplayAttribute(Name = "Variant3Name", ResourceType = typeof(InvVariantClientsText))]
        [Torlatec.Common.NoSQL]

        public string Variant3Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant3), _Variant3); } }

        /// <summary>
        /// get Name of Variant4
        /// </summary>
        [DisplayAttribute(Name = "Variant4Name", ResourceType = typeof(InvVariantClientsText))]
        [Torlatec.Common.NoSQL]

        public string Variant4Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant4), _Variant4); } }

        /// <summary>
        /// get Name of Variant5
        /// </summary>
        [DisplayAttribute(Name = "Variant5Name", ResourceType = typeof(InvVariantClientsText))]
        [Torlatec.Common.NoSQL]
        public string Variant5Name { get { return ClientHelper.GetName(CompanyId, typeof(Torlatec.DataModel.InvVariant5), _Variant5); } }
       #endregion Variant

        #region Navigation properties
        /// <summary>
        /// Item record for the Item key in the same company, fetched through ClientHelper on each
        /// read and never serialized; this class keeps no copy, so it always follows the current
        /// Item key.
        /// </summary>
        [JsonIgnore]
        [Reporting] 
        public InvItemClient InvItem { get { return ClientHelper.GetRefClient<InvItemClient>(CompanyId, typeof(Torlatec.DataModel.InvItem), _Item); } }
        /// <summary>
        /// Owning group of this text row, found by ItemNameGroup in the same company; it links each
        /// text back to the InvItemNameGroupClient whose ItemNames may list it.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public InvItemNameGroupClient Master { get { return ClientHelper.GetRefClient<InvItemNameGroupClient>(CompanyId, typeof(Torlatec.DataModel.InvItemNameGroup), _ItemNameGroup); } }
        #endregion
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raised by the setters with the changed property's name; Item also raises ItemName, and
        /// every variant setter also raises Variant, because those computed getters depend on the
        /// changed fields.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public so callers can also signal changes to derived columns; with no subscriber it is a
        /// no-op.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            // Guard for the no-subscriber case, where invoking the null delegate would throw.
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Returns the row itself, so the computed properties such as ItemName, Variant and the
        /// variant names are reached through the same object.
        /// </summary>
        public object CalculatedFields { get { return this; } }
        /// <summary>
        /// Company of this row, looked up from CompanyId through Global on each read and kept out
        /// of JSON like the other reference properties.
        /// </summary>
        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }

    /// <summary>
    /// Label source for inventory columns; among the attributes in this file only EAN uses it,
    /// through the EANnumber entry. As in InvItemAccountNameText, every getter asks
    /// Localization.lookup afresh, and several labels are built by joining two or more looked-up
    /// texts with spaces or parentheses.
    /// </summary>
    public class InventoryText
    {
        /// <summary>
        /// The Item label shares the ItemNumber key with InvItemAccountNameText.Item, while Name
        /// here shows the ItemName text.
        /// </summary>
        public static string Item { get { return Torlatec.ClientTools.Localization.lookup("ItemNumber"); } }
        /// <summary>
        /// Number uses the plain Number key, unlike InvItemAccountNameText.Number, which shows the
        /// client item number text.
        /// </summary>
        public static string Number { get { return Torlatec.ClientTools.Localization.lookup("Number"); } }
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("ItemName"); } }
        public static string Group { get { return Torlatec.ClientTools.Localization.lookup("Group"); } }
        public static string ItemType { get { return Torlatec.ClientTools.Localization.lookup("ItemType"); } }
        public static string CostPrice { get { return Torlatec.ClientTools.Localization.lookup("CostPrice"); } }
        public static string SalesPrice1 { get { return Torlatec.ClientTools.Localization.lookup("SalesPrice1"); } }
        public static string SalesPrice2 { get { return Torlatec.ClientTools.Localization.lookup("SalesPrice2"); } }
        public static string SalesPrice3 { get { return Torlatec.ClientTools.Localization.lookup("SalesPrice3"); } }
        /// <summary>
        /// The three currency labels append a fixed digit to the same looked-up text: if
        /// CurrencyCode resolves to 'Currency', Currency1, Currency2 and Currency3 give 'Currency
        /// 1', 'Currency 2' and 'Currency 3'.
        /// </summary>
        public static string Currency1 { get { return Torlatec.ClientTools.Localization.lookup("CurrencyCode") + " 1"; } }
        public static string Currency2 { get { return Torlatec.ClientTools.Localization.lookup("CurrencyCode") + " 2"; } }
        public static string Currency3 { get { return Torlatec.ClientTools.Localization.lookup("CurrencyCode") + " 3"; } }
        public static string PurchasePrice { get { return Torlatec.ClientTools.Localization.lookup("PurchasePrice"); } }
        /// <summary>
        /// Two lookups joined by one space, e.g. 'Currency Purchase' if the texts resolve to those
        /// words.
        /// </summary>
        public static string PurchaseCurrency { get { return Torlatec.ClientTools.Localization.lookup("CurrencyCode") + " " + Torlatec.ClientTools.Localization.lookup("Purchase"); } }
        public static string ItemLocation { get { return Torlatec.ClientTools.Localization.lookup("ItemLocation"); } }
        public static string CreditorName { get { return Torlatec.ClientTools.Localization.lookup("CreditorName"); } }
        public static string Unit { get { return Torlatec.ClientTools.Localization.lookup("Unit"); } }
        public static string StockUnit { get { return Torlatec.ClientTools.Localization.lookup("StockUnit"); } }
        public static string Cartons { get { return Torlatec.ClientTools.Localization.lookup("Cartons"); } }
        public static string Decimals { get { return Torlatec.ClientTools.Localization.lookup("Decimals"); } }
        public static string InStock { get { return Torlatec.ClientTools.Localization.lookup("InStock"); } }
        public static string CostValue { get { return Torlatec.ClientTools.Localization.lookup("CostValue"); } }
        public static string CostModel { get { return Torlatec.ClientTools.Localization.lookup("CostModel"); } }
        public static string AverageCost { get { return Torlatec.ClientTools.Localization.lookup("AverageCost"); } }
        public static string UseStorage { get { return Torlatec.ClientTools.Localization.lookup("UseStorage"); } }
        public static string UseVariants { get { return Torlatec.ClientTools.Localization.lookup("UseVariants"); } }
        public static string MandatoryVariant { get { return Torlatec.ClientTools.Localization.lookup("MandatoryVariant"); } }
        public static string StandardVariant { get { return Torlatec.ClientTools.Localization.lookup("StandardVariant"); } }
        /// <summary>
        /// UseSerialBatch is shown with the SerialBatchNumbers text rather than with a key of its
        /// own name.
        /// </summary>
        public static string UseSerialBatch { get { return Torlatec.ClientTools.Localization.lookup("SerialBatchNumbers"); } }
        public static string MandatorySeriaBatch { get { return Torlatec.ClientTools.Localization.lookup("MandatorySeriaBatch"); } }
        public static string MandatoryMarking { get { return Torlatec.ClientTools.Localization.lookup("MandatoryMarking"); } }
        public static string Weight { get { return Torlatec.ClientTools.Localization.lookup("Weight"); } }
        public static string Volume { get { return Torlatec.ClientTools.Localization.lookup("Volume"); } }
        public static string MinStockLevel { get { return Torlatec.ClientTools.Localization.lookup("MinStockLevel"); } }
        public static string MaxStockLevel { get { return Torlatec.ClientTools.Localization.lookup("MaxStockLevel"); } }
        public static string PurchaseQty { get { return Torlatec.ClientTools.Localization.lookup("PurchaseQty"); } }
        /// <summary>
        /// SalesQty uses the DefaultSalesQty key.
        /// </summary>
        public static string SalesQty { get { return Torlatec.ClientTools.Localization.lookup("DefaultSalesQty"); } }
        /// <summary>
        /// PurchaseAccount is labelled with the Vendor text; InvPurchaseAccount further down
        /// prefixes that text with the Inventory text.
        /// </summary>
        public static string PurchaseAccount { get { return Torlatec.ClientTools.Localization.lookup("Vendor"); } }
        public static string ProjectCategory { get { return Torlatec.ClientTools.Localization.lookup("ProjectCategory"); } }
        public static string PayrollCategory { get { return Torlatec.ClientTools.Localization.lookup("PayrollCategory"); } }
        public static string Language { get { return Torlatec.ClientTools.Localization.lookup("Language"); } }
        public static string Text { get { return Torlatec.ClientTools.Localization.lookup("Text"); } }
        public static string EANnumber { get { return Torlatec.ClientTools.Localization.lookup("EANnumber"); } }
        public static string Blocked { get { return Torlatec.ClientTools.Localization.lookup("Blocked"); } }
        public static string ItemGroupName { get { return Torlatec.ClientTools.Localization.lookup("ItemGroupName"); } }
        public static string TariffNumber { get { return Torlatec.ClientTools.Localization.lookup("TariffNumber"); } }
        public static string CountryOfOrigin { get { return Torlatec.ClientTools.Localization.lookup("CountryOfOrigin"); } }
        public static string GiveEndDiscount { get { return Torlatec.ClientTools.Localization.lookup("GiveEndDiscount"); } }
        public static string BOMCostOfLines { get { return Torlatec.ClientTools.Localization.lookup("BOMCostOfLines"); } }
        public static string ItemIncludedInBOM { get { return Torlatec.ClientTools.Localization.lookup("ItemIncludedInBOM"); } }
        public static string AlternativeItem { get { return Torlatec.ClientTools.Localization.lookup("AlternativeItem"); } }
        public static string UseAlternative { get { return Torlatec.ClientTools.Localization.lookup("UseAlternative"); } }
        public static string Purchaser { get { return Torlatec.ClientTools.Localization.lookup("Purchaser"); } }
        /// <summary>
        /// Texts joined as InStock followed by Financial in parentheses, e.g. 'In stock
        /// (Financial)'; InStockFys does the same with Physical, so the two stock figures get
        /// distinct labels.
        /// </summary>
        public static string InStockFin { get { return Localization.lookup("InStock") + " (" + Localization.lookup("Financial") + ")"; } }
        public static string InStockFys { get { return Localization.lookup("InStock") + " (" + Localization.lookup("Physical") + ")"; } }
        public static string Reserved { get { return Torlatec.ClientTools.Localization.lookup("Reserved"); } }
        public static string Ordered { get { return Torlatec.ClientTools.Localization.lookup("Ordered"); } }
        public static string Available { get { return Localization.lookup("Available"); } }
        public static string AvailableForReservation { get { return Localization.lookup("AvailableForReservation"); } }
        public static string DiscountGroup { get { return Torlatec.ClientTools.Localization.lookup("DiscountGroup"); } }
        /// <summary>
        /// BrandGroup and CategoryGroup use the shorter Brand and Category keys.
        /// </summary>
        public static string BrandGroup { get { return Torlatec.ClientTools.Localization.lookup("Brand"); } }
        public static string CategoryGroup { get { return Torlatec.ClientTools.Localization.lookup("Category"); } }
        public static string HideInSales { get { return Torlatec.ClientTools.Localization.lookup("HideInSales"); } }
        public static string HideInPurchase { get { return Torlatec.ClientTools.Localization.lookup("HideInPurchase"); } }
        public static string Added { get { return Torlatec.ClientTools.Localization.lookup("Added"); } }

        public static string DutyGroup { get { return Torlatec.ClientTools.Localization.lookup("DutyGroup"); } }
        public static string UnitConversion { get { return Torlatec.ClientTools.Localization.lookup("UnitConversion"); } }
        public static string SalesUnit { get { return Torlatec.ClientTools.Localization.lookup("SalesUnit"); } }
        public static string PurchaseUnit { get { return Torlatec.ClientTools.Localization.lookup("PurchaseUnit"); } }
        /// <summary>
        /// Inventory and Vendor texts joined by a space, e.g. 'Inventory Vendor'.
        /// </summary>
        public static string InvPurchaseAccount { get { return Torlatec.ClientTools.Localization.lookup("Inventory") + " " + Torlatec.ClientTools.Localization.lookup("Vendor"); } }
        public static string PurchaseMin { get { return Torlatec.ClientTools.Localization.lookup("PurchaseMin"); } }
        public static string DeliveryTime { get { return Torlatec.ClientTools.Localization.lookup("DeliveryTime"); } }
        public static string Photo { get { return Torlatec.ClientTools.Localization.lookup("Photo"); } }
        public static string Image { get { return Torlatec.ClientTools.Localization.lookup("Image"); } }

        public static string Level { get { return Torlatec.ClientTools.Localization.lookup("Level"); } }
        /// <summary>
        /// PhotoBuffer and PhotoUrl both start with the Photo text and add Buffer or Url after a
        /// space.
        /// </summary>
        public static string PhotoBuffer { get { return Torlatec.ClientTools.Localization.lookup("Photo") + " " + Torlatec.ClientTools.Localization.lookup("Buffer"); } }

        public static string PhotoUrl { get { return Torlatec.ClientTools.Localization.lookup("Photo") + " " + Torlatec.ClientTools.Localization.lookup("Url"); } }

        public static string Url { get { return Torlatec.ClientTools.Localization.lookup("Url"); } }
        /// <summary>
        /// IntraUnit is labelled with the AdditionalUnits text.
        /// </summary>
        public static string IntraUnit { get { return Torlatec.ClientTools.Localization.lookup("AdditionalUnits"); } }

        /// <summary>
        /// The NameOBJ translation serves as a composite format string, and its {0} placeholder
        /// receives the DiscountGroup text; e.g. a format of 'Name of {0}' with 'Discount group'
        /// gives 'Name of Discount group'. Any other braces in that translation are read by
        /// string.Format too.
        /// </summary>
        public static string ItemDiscountGroupName { get { return string.Format(Torlatec.ClientTools.Localization.lookup("NameOBJ"), Torlatec.ClientTools.Localization.lookup("DiscountGroup")); } }

        public static string PhotoLink { get { return Torlatec.ClientTools.Localization.lookup("PhotoLink"); } }

        public static string UrlLink { get { return Torlatec.ClientTools.Localization.lookup("UrlLink"); } }

        public static string Attachment { get { return Torlatec.ClientTools.Localization.lookup("Attachment"); } }

        public static string AttachmentLink { get { return Torlatec.ClientTools.Localization.lookup("AttachmentLink"); } }
        public static string ImageReport { get { return Torlatec.ClientTools.Localization.lookup("ImageReport");  } }

        /// <summary>
        /// Vendor item number and name labels, alongside the item's own Number and Name labels
        /// above.
        /// </summary>
        public static string VendorItemNumber { get { return Torlatec.ClientTools.Localization.lookup("VendorItemNumber"); } }
        public static string VendorItemName { get { return Torlatec.ClientTools.Localization.lookup("VendorItemName"); } }
        public static string NetWeight { get { return Torlatec.ClientTools.Localization.lookup("NetWeight"); } }
        public static string StatisticsGroup { get { return Torlatec.ClientTools.Localization.lookup("StatisticsGroup"); } }
        public static string LastMovement { get { return Torlatec.ClientTools.Localization.lookup("LastMovement"); } }
        public static string ProducerResponsibility { get { return Torlatec.ClientTools.Localization.lookup("ProducerResponsibility"); } }
    }
}
