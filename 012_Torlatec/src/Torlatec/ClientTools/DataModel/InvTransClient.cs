/*
 * Presents one stored inventory transaction row to the client as bindable, display-ready
 * properties. Editable fields write the inherited backing field and raise this class's
 * PropertyChanged event. Read-only properties derive amounts, margins, discounts and cost price
 * from the stored numbers. Names and related records are looked up through ClientHelper by the
 * row's company id and the stored key. Item-based values (unit, EAN, groups, decimals, standard
 * variant) all go through the cached itm lookup, which reloads whenever the stored item key
 * changes. The [Reporting] properties return full client objects for related tables, or null when
 * the link does not apply.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TorlatecClient;
using Torlatec.DataModel;
using Torlatec.Common;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools;
using Newtonsoft.Json;
using API = ZenmeTor.DebtorCreditor;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.System;
using ZenmeTor.GeneralLedger;
using System.ComponentModel;
using Torlatec.Common.User;
using Torlatec.Common.Utility;
using Torlatec.ClientTools.Util;
using System.Threading.Tasks;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Rows of this table can be edited but not inserted or deleted from the client, so every
    /// change goes through the property setters below.
    /// </summary>
    [ClientTable(LabelKey = "InvTransactions", CanDelete = false, CanUpdate = true, CanInsert = false)]
    public class InvTransClient : Torlatec.DataModel.InvTrans, IVariant, INotifyPropertyChanged
    {
            /// <summary>
            /// Cache for the item record that itm resolves; keep it in step with _Item only through
            /// the itm getter.
            /// </summary>
            public IdKey _itm;

            /// <summary>
            /// LineNumber and Date both carry [Key], so together they form the row's composite key.
            /// </summary>
            [Display(Name = "LineNumber", ResourceType = typeof(InvTransText))]
            [Key]
            public int LineNumber { get { return _LineNumber; } set { _LineNumber = value; NotifyPropertyChanged("LineNumber"); } }

            [Display(Name = "Date", ResourceType = typeof(GLDailyJournalText))]
            [Key]
            public DateTime Date { get { return _Date; } set { _Date = value; NotifyPropertyChanged("Date"); } }

            /// <summary>
            /// Reads prefer _UserItemNumber when it is set, but writes go to _Item only. Setting
            /// Item therefore need not change what Item returns. itm and the item lookups use
            /// _Item, not the user number.
            /// </summary>
            [ForeignKey(ForeignKeyTable = typeof(InvItem))]
            [Display(Name = "ItemNumber", ResourceType = typeof(DCOrderText))]
            public string Item { get { return _UserItemNumber ?? _Item; } set { _Item = value; NotifyPropertyChanged("Item"); } }

            /// <summary>
            /// Reads through itm, so a change to _Item is reflected on the next read. Setting Item
            /// does not raise a change notification for this name.
            /// </summary>
            [Display(Name = "ItemName", ResourceType = typeof(InvTransText))]
            [NoSQL]
            public string ItemName { get { return itm?.KeyName; } }

            [Display(Name = "Account", ResourceType = typeof(InvTransText))]
            public string DCAccount { get { return _DCAccount; } set { _DCAccount = value; NotifyPropertyChanged("DCAccount"); } }
            /// <summary>
            /// Picks the table from the movement type. Delivery looks up a creditor; Invoice and
            /// Withdrawal look up a debtor; every other type has no account name and gets null.
            /// </summary>
            [Display(Name = "AccountName", ResourceType = typeof(InvTransText))]
            [NoSQL]
            public string AccountName { get {
                    switch (MovementTypeEnum)
                    {
                        case InvMovementType.Invoice:
                        case InvMovementType.Delivery:
                        case InvMovementType.Withdrawal:
                            return ClientHelper.GetName(CompanyId, (MovementTypeEnum == InvMovementType.Delivery) ? typeof(Torlatec.DataModel.Creditor) : typeof(Torlatec.DataModel.Debtor), _DCAccount);
                    }
                    return null;
            } }


            /// <summary>
            /// The string form is the enum's name from AppEnums.InvMovementType. A null value is
            /// ignored, so the movement type and the notification stay unchanged.
            /// </summary>
            [AppEnum(EnumName = "InvMovementType")]
            [Display(Name = "MovementType", ResourceType = typeof(InvTransText))]
            public string MovementType { get { return AppEnums.InvMovementType.ToString((int)MovementTypeEnum); } set { if (value != null) { MovementTypeEnum = (InvMovementType)(AppEnums.InvMovementType.IndexOf(value)); NotifyPropertyChanged("MovementType"); } } }

            /// <summary>
            /// Exposes the stored quantity as a double through an explicit cast.
            /// </summary>
            [Display(Name = "Qty", ResourceType = typeof(DCOrderText))]
            public double Qty { get { return (double)_Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); } }

            /// <summary>
            /// Gives the signed amount this line adds to an invoice total. Subtotal lines return
            /// the entered amount, falling back to the currency-entered amount when the base amount
            /// is zero. Invoice lines are negated: with no currency they use _InvoiceAmount(),
            /// otherwise _AmountCur, so an invoice line with _AmountCur 50 gives -50. Other lines
            /// return _AmountCur when a currency is set and _Amount when it is not.
            /// </summary>
            public Double _InvoiceTotal()
            {
                if (_Subtotal)
                {
                    if (_AmountEntered == 0)
                        return _AmountEnteredCur;
                    return _AmountEntered;
                }
                else if (MovementTypeEnum == Torlatec.DataModel.InvMovementType.Invoice)
                {
                    if (_Currency == 0)
                        return -1 * _InvoiceAmount();
                    return -1 * _AmountCur;
                }
                else if (_Currency != 0)
                    return _AmountCur;
                else
                    return _Amount;
            }

            /// <summary>
            /// Subtotal lines report zero here so they are not counted as a second net amount
            /// beside the lines they sum up.
            /// </summary>
            [Display(Name = "NetAmount", ResourceType = typeof(InvTransText))]
            [NoSQL]
            public Double NetAmount { get { return (_Subtotal) ? 0 : _NetAmount(); } }

            /// <summary>
            /// Same subtotal rule as NetAmount, applied to the gross figure.
            /// </summary>
            [Display(Name = "GrossAmount", ResourceType = typeof(InvTransText))]
            [NoSQL]
            public Double GrossAmount { get { return (_Subtotal) ? 0 : _GrossAmount(); } }

            /// <summary>
            /// Base-currency amount; TotalCur holds the matching currency amount.
            /// </summary>
            [Display(Name = "Total", ResourceType = typeof(DCOrderText))]
            public Double Total { get { return _Amount; } }

            [Display(Name = "Margin", ResourceType = typeof(DCInvoiceText))]
            [NoSQL]
            public Double Margin { get {
                    // Only invoice lines have a margin; every other movement type reports 0.
                    if (MovementTypeEnum != InvMovementType.Invoice)
                        return 0;
                    return (0.0 + _CostValue - _AmountNet); } }
                
            /// <summary>
            /// Margin as a percentage of the net sale, rounded to two decimals. The sale is scaled
            /// by 100 to match the cost stored in cents. For example, sale 200 and cost cents 15000
            /// give (20000 - 15000) / 200 = 25.
            /// </summary>
            [Display(Name = "MarginRatio", ResourceType = typeof(DCInvoiceText))]
            [NoSQL]
            public Double MarginRatio { get {
                    double sale = _AmountNet;
                    // A zero sale returns 0 before the division, so there is no divide by zero.
                    if (sale == 0 || MovementTypeEnum != InvMovementType.Invoice)
                        return 0;
                    return Math.Round(((0.0 + sale) * 100 - _CostValueCent) / (0.0 + sale), 2);
                } }

            /// <summary>
            /// Cost per unit, taken from the cost stored in cents and rounded with GLVat.Round.
            /// </summary>
            [Display(Name = "CostPrice", ResourceType = typeof(InvTransText))]
            [NoSQL]
            public Double CostPrice
            {
                get {
                    // A zero quantity returns 0 rather than dividing by zero.
                    if (_Qty == 0)
                        return 0;
                    // The cents value is divided by qty × 100 to give a per-unit price. For
                    // example, 12345 cents over qty 3 gives 123.45 / 3 = 41.15.
                    return GLVat.Round((0.0 + _CostValueCent) / (_Qty * 100)); ; } 
            }

            /// <summary>
            /// The getter converts _CostValueCent to units by dividing by 100. The setter writes
            /// _CostValue instead.
            /// </summary>
            [Display(Name = "CostValue", ResourceType = typeof(InvTransText))]
            public Double CostValue { get { return ((0.0 + _CostValueCent) / 100); } set { _CostValue = value; NotifyPropertyChanged("CostValue"); } }

            [Display(Name = "QtyPrice", ResourceType = typeof(InvTransText))]
            [Price]
            public Double SalesPrice { get { return _Price; } }

            /// <summary>
            /// Shows the stored currency code as its name in AppEnums.Currencies.
            /// </summary>
            [AppEnum(EnumName = "Currencies")]
            [Display(Name = "Currency", ResourceType = typeof(DCAccountText))]
            public string Currency { get { return AppEnums.Currencies.ToString((int)_Currency); } }

            [Display(Name = "QtyPriceCur", ResourceType = typeof(InvTransText))]
            [Price]
            public Double SalesPriceCur { get { return _PriceCur; } }

            [Display(Name = "TotalCur", ResourceType = typeof(InvTransText))]
            public double TotalCur { get { return _AmountCur; } }

            /// <summary>
            /// ClientHelper.DoubleTestNull converts the stored double into the nullable value the
            /// grid shows.
            /// </summary>
            [Display(Name = "DiscountPct", ResourceType = typeof(DCOrderText))]
            public double? DiscountPct { get { return ClientHelper.DoubleTestNull(_DiscountPct); } }

            [Display(Name = "Discount", ResourceType = typeof(DCOrderText))]
            public double? Discount { get { return ClientHelper.DoubleTestNull(_Discount); } }

            /// <summary>
            /// Scales the stored discount by the ratio of the price to a reference price, rounded
            /// to two decimals. A zero discount returns 0 at once.
            /// </summary>
            [Display(Name = "NetDiscount", ResourceType = typeof(InvTransText))]
            [Price]
            [NoSQL]
            public double NetDiscount { get {
                    if (_Discount == 0)
                        return 0;
                    // With no currency price, the reference is the price plus its VAT part. For
                    // example, discount 10, price 80 and VAT part 20 give 10 × 80 / 100 = 8. If
                    // either the VAT part or the price is 0, the stored discount is returned
                    // unchanged, which also avoids a zero divisor.
                    if (_PriceCur == 0)
                    {
                        if (_PriceVatPart == 0 || _Price == 0)
                            return _Discount;
                        return Math.Round((_Discount * _Price) / (_Price + _PriceVatPart), 2);
                    }
                    // With a currency price and no VAT part, the reference is the currency price
                    // alone.
                    if (_PriceVatPart == 0)
                        return Math.Round((_Discount * _Price) / _PriceCur, 2);

                    // With both set, the reference is the currency price plus the VAT part.
                    return Math.Round((_Discount * _Price) / (_PriceCur + _PriceVatPart), 2);
                }
            }

            [Display(Name = "EndDiscountPct", ResourceType = typeof(DCOrderText))]
            public double? EndDiscountPct { get { return ClientHelper.DoubleTestNull(_EndDiscountPct); } }


            [Display(Name = "OrderNumber", ResourceType = typeof(DCOrderText))]
            public int OrderNumber { get { return _OrderNumber; } set { _OrderNumber = value; NotifyPropertyChanged("OrderNumber"); } }

            [Display(Name = "InvoiceNumber", ResourceType = typeof(DCInvoiceText))]
            public int InvoiceNumber { get { return _InvoiceNumber; } set { _InvoiceNumber = value; NotifyPropertyChanged("InvoiceNumber"); } }

            [ForeignKey(ForeignKeyTable = typeof(GLVat))]
            [Display(Name = "Vat", ResourceType = typeof(GLDailyJournalText))]
            public string Vat { get { return _Vat; } }

            [ForeignKey(ForeignKeyTable = typeof(InvWarehouse))]
            [Display(Name = "Warehouse", ResourceType = typeof(DCOrderText))]
            public string Warehouse { get { return _Warehouse; } set { _Warehouse = value; NotifyPropertyChanged("Warehouse"); } }

            /// <summary>
            /// Resolves the warehouse name by company and warehouse code on each read.
            /// </summary>
            [Display(Name = "WarehouseName", ResourceType = typeof(InvTransText))]
            [NoSQL]
            public string WarehouseName { get { return ClientHelper.GetName(_CompanyId, typeof(InvWarehouse), _Warehouse); } }

            [Display(Name = "Location", ResourceType = typeof(DCOrderText))]
            public string Location { get { return _Location; } set { _Location = value; NotifyPropertyChanged("Location"); } }

            /// <summary>
            /// An empty line text falls back to the item's name. Like Item, it reads one source and
            /// writes another.
            /// </summary>
            [Display(Name = "Text", ResourceType = typeof(InvTransText))]
            public string Text { get { return _Text ?? itm?.KeyName; } set { _Text = value; NotifyPropertyChanged("Text"); } }

            /// <summary>
            /// Gives the item's stock unit as its AppEnums.ItemUnit name. The result is null when
            /// the item cannot be resolved.
            /// </summary>
            [Display(Name = "StockUnit", ResourceType = typeof(InventoryText))]
            [NoSQL]
            public string Unit
            {
                get
                {
                    var prop = itm;
                    if (prop == null)
                        return null;
                    // An InvItem record is read directly from its field. Any other record type is
                    // read by property name through ClientHelper.GetProperty and converted to a
                    // byte before the enum lookup.
                    if (prop is InvItem)
                        return AppEnums.ItemUnit.ToString((int)((InvItem)prop)._Unit);
                    return AppEnums.ItemUnit.ToString((int)Convert.ToByte(ClientHelper.GetProperty(prop, "Unit")));
                }
            }

            /// <summary>
            /// Each variant setter also raises Variant1Name (or its own number) and Variant. Those
            /// derived properties read this code, and a bound view would otherwise keep stale text.
            /// </summary>
            [ForeignKey(ForeignKeyTable = typeof(InvVariant1))]
            [Display(Name = "Variant1", ResourceType = typeof(InvVariantClientsText))]
            public string Variant1 { get { return _Variant1; } set { _Variant1 = value; NotifyPropertyChanged("Variant1"); NotifyPropertyChanged("Variant1Name"); NotifyPropertyChanged("Variant"); } }

            [ForeignKey(ForeignKeyTable = typeof(InvVariant2))]
            [Display(Name = "Variant2", ResourceType = typeof(InvVariantClientsText))]
            public string Variant2 { get { return _Variant2; } set { _Variant2 = value; NotifyPropertyChanged("Variant2"); NotifyPropertyChanged("Variant2Name"); NotifyPropertyChanged("Variant"); } }

            [ForeignKey(ForeignKeyTable = typeof(InvVariant3))]
            [Display(Name = "Variant3", ResourceType = typeof(InvVariantClientsText))]
            public string Variant3 { get { return _Variant3; } set { _Variant3 = value; NotifyPropertyChanged("Variant3"); NotifyPropertyChanged("Variant3Name"); NotifyPropertyChanged("Variant"); } }

            [ForeignKey(ForeignKeyTable = typeof(InvVariant4))]
            [Display(Name = "Variant4", ResourceType = typeof(InvVariantClientsText))]
            public string Variant4 { get { return _Variant4; } set { _Variant4 = value; NotifyPropertyChanged("Variant4"); NotifyPropertyChanged("Variant4Name"); NotifyPropertyChanged("Variant"); } }

            [ForeignKey(ForeignKeyTable = typeof(InvVariant5))]
            [Display(Name = "Variant5", ResourceType = typeof(InvVariantClientsText))]
            public string Variant5 { get { return _Variant5; } set { _Variant5 = value; NotifyPropertyChanged("Variant5"); NotifyPropertyChanged("Variant5Name"); NotifyPropertyChanged("Variant"); } }

            /// <summary>
            /// Variant combines the five variant codes into one string. Its setter hands a combined
            /// string to InvVariant.SetMultiVariant, which splits it back into the individual
            /// codes.
            /// </summary>
            [Display(Name = "Variant", ResourceType = typeof(InvVariantClientsText))]
            [NoSQL]
            public string Variant { get { return InvVariant.VariantStr(this); } set { InvVariant.SetMultiVariant(this, value); } }

            [Display(Name = "VariantNames", ResourceType = typeof(InvVariantClientsText))]
            [NoSQL]
            public string VariantName { get { return InvVariant.VariantNameStr(this); } }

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

            [ForeignKey(ForeignKeyTable = typeof(Employee))]
            [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText))]
            public string Employee { get { return _Employee; } set { _Employee = value; NotifyPropertyChanged("Employee"); } }

            [Display(Name = "EmployeeName", ResourceType = typeof(ProjectTransClientText))]
            [NoSQL]
            public string EmployeeName { get { return ClientHelper.GetName(_CompanyId, typeof(Employee), _Employee); } }

            [ForeignKey(ForeignKeyTable = typeof(GLDimType1))]
            public string Dimension1 { get { return _Dim1; } set { _Dim1 = value; NotifyPropertyChanged("Dimension1"); } }
            [ForeignKey(ForeignKeyTable = typeof(GLDimType2))]
            public string Dimension2 { get { return _Dim2; } set { _Dim2 = value; NotifyPropertyChanged("Dimension2"); } }
            [ForeignKey(ForeignKeyTable = typeof(GLDimType3))]
            public string Dimension3 { get { return _Dim3; } set { _Dim3 = value; NotifyPropertyChanged("Dimension3"); } }
            [ForeignKey(ForeignKeyTable = typeof(GLDimType4))]
            public string Dimension4 { get { return _Dim4; } set { _Dim4 = value; NotifyPropertyChanged("Dimension4"); } }
            [ForeignKey(ForeignKeyTable = typeof(GLDimType5))]
            public string Dimension5 { get { return _Dim5; } set { _Dim5 = value; NotifyPropertyChanged("Dimension5"); } }

            [Display(Name = "Dimension1Name", ResourceType = typeof(InvTransText))]
            [NoSQL]
            public string Dimension1Name { get { return ClientHelper.GetName(_CompanyId, typeof(GLDimType1), _Dim1); } }

            [Display(Name = "Dimension2Name", ResourceType = typeof(InvTransText))]
            [NoSQL]
            public string Dimension2Name { get { return ClientHelper.GetName(_CompanyId, typeof(GLDimType2), _Dim2); } }

            [Display(Name = "Dimension3Name", ResourceType = typeof(InvTransText))]
            [NoSQL]
            public string Dimension3Name { get { return ClientHelper.GetName(_CompanyId, typeof(GLDimType3), _Dim3); } }

            [Display(Name = "Dimension4Name", ResourceType = typeof(InvTransText))]
            [NoSQL]
            public string Dimension4Name { get { return ClientHelper.GetName(_CompanyId, typeof(GLDimType4), _Dim4); } }

            [Display(Name = "Dimension5Name", ResourceType = typeof(InvTransText))]
            [NoSQL]
            public string Dimension5Name { get { return ClientHelper.GetName(_CompanyId, typeof(GLDimType5), _Dim5); } }


            [Display(Name = "Subtotal", ResourceType = typeof(DCOrderText))]
            public bool SubTotal { get { return _Subtotal; } }

            [Display(Name = "CostRestated", ResourceType = typeof(InvTransText))]
            public bool CostRestated { get { return _CostRestated; } }

            /// <summary>
            /// Stock is updated only when the line is neither flagged as no-item-update nor
            /// imported. The setter changes only _NoItemUpdate, so setting true on an imported line
            /// still reads false.
            /// </summary>
            [Display(Name = "StockUpdate", ResourceType = typeof(DCInvoiceText))]
            public bool StockUpdate { get { return !(_NoItemUpdate || _Imported); } set { _NoItemUpdate = !value; NotifyPropertyChanged("StockUpdate"); } }

            [Display(Name = "Imported", ResourceType = typeof(DCInvoiceText))]
            public bool Imported { get { return _Imported; } set { _Imported = value; NotifyPropertyChanged("Imported"); } }

            [Display(Name = "CostPosted", ResourceType = typeof(InvTransText))]
            public bool CostPosted { get { return _CostPosted; } }


            [Display(Name = "JournalPostedId", ResourceType = typeof(GLDailyJournalText))]
            public int JournalPostedId { get { return _JournalPostedId; } }


            [Display(Name = "InvJournalPostedId", ResourceType = typeof(InvTransText))]
            public int InvJournalPostedId { get { return _InvJournalPostedId; } }

            [Display(Name = "ReferenceNumber", ResourceType = typeof(DCOrderText))]
            [StringLength(20)]
            public string ReferenceNumber { get { return _ReferenceNumber; } set { _ReferenceNumber = value; NotifyPropertyChanged("ReferenceNumber"); } }

            [Display(Name = "Note", ResourceType = typeof(DCOrderText))]
            [StringLength(1000)]
            public string Note { get { return _Note; } }

            [Display(Name = "PartOfBOM", ResourceType = typeof(InvTransText))]
            public bool PartOfBOM { get { return _PartOfBOM; } }

            /// <summary>
            /// The week is stored as a byte, so the int is truncated on write. Values outside 0–255
            /// wrap in the default unchecked context.
            /// </summary>
            [Display(Name = "Week", ResourceType = typeof(DCOrderText))]
            public int Week { get { return _Week; } set { _Week = (byte)value; NotifyPropertyChanged("Week"); } }

            /// <summary>
            /// The nullable date is converted to the stored value through Util.Value on write and
            /// back through ClientHelper.DateTestNull on read.
            /// </summary>
            [Display(Name = "DateOnOrder", ResourceType = typeof(InvTransText))]
            public DateTime? DateOnOrder { get { return ClientHelper.DateTestNull(_DateOnOrder); } set { _DateOnOrder = Torlatec.Common.Utility.Util.Value(value); NotifyPropertyChanged("DateOnOrder"); } }

           [Display(Name = "HasSeriaBatch", ResourceType = typeof(InvTransText))]
            public bool HasSeriaBatch { get { return _HasSeriaBatch; } }

            /// <summary>
            /// Resolves the barcode from the most specific source first: the transaction's own EAN,
            /// then the variant detail, then the item.
            /// </summary>
            [NoSQL]
            [Display(Name = "EAN")]
            [JsonIgnore]
            public string EAN
            {
                get
                {
                    if (_EAN != null)
                        return _EAN;
                    // The variant detail is looked up only when at least one variant code is set.
                    // Its key is built from this row by InvVariantDetail.CreateKey. A missing
                    // record or a null EAN falls through to the item.
                    if (_Variant1 != null || _Variant2 != null || _Variant3 != null || _Variant4 != null || _Variant5 != null)
                    {
                        var Var = ClientHelper.GetRecord(_CompanyId, typeof(InvVariantDetail), InvVariantDetail.CreateKey(this));
                        if (Var != null)
                        {
                            var ean = (Var is InvVariantDetail) ? ((InvVariantDetail)Var)._EAN : (string)ClientHelper.GetProperty(Var, "EAN");
                            if (ean != null)
                                return ean;
                        }
                    }
                    var prop = itm;
                    if (prop == null)
                        return null;
                    // Same direct-field or by-name pattern as Unit; null when the item cannot be
                    // resolved.
                    return (prop is InvItem) ? ((InvItem)prop)._EAN : (string)ClientHelper.GetProperty(prop, "EAN");
                }
            }

            [NoSQL]
            [ForeignKey(ForeignKeyTable = typeof(InvGroup))]
            [JsonIgnore]
            [Display(Name = "Group", ResourceType = typeof(InventoryText))]
            public string Group
            {
                get
                {
                    var prop = itm;
                    if (prop == null)
                        return null;
                    return (prop is InvItem) ? ((InvItem)prop)._Group : Convert.ToString(ClientHelper.GetProperty(prop, "Group"));
                }
            }

            [NoSQL]
            [ForeignKey(ForeignKeyTable = typeof(DebtorGroup))]
            [JsonIgnore]
            [Display(Name = "DebtorGroup", ResourceType = typeof(InvTransText))]
            public string DebtorGroup
            {
                get
                {
                    if (_DCAccount== null || MovementTypeEnum != InvMovementType.Invoice)
                        return null;
                    var prop = ClientHelper.GetRef(_CompanyId, typeof(Debtor), _DCAccount) as Debtor;
                    return (prop == null) ? null : ((Debtor)prop)._Group;
                }
            }

            [NoSQL]
            [ForeignKey(ForeignKeyTable = typeof(CreditorGroup))]
            [JsonIgnore]
            [Display(Name = "CreditorGroup", ResourceType = typeof(InvTransText))]
            public string CreditorGroup
            {
                get
                {
                    if (_DCAccount == null || MovementTypeEnum != InvMovementType.Delivery)
                        return null;
                    var prop = ClientHelper.GetRef(_CompanyId, typeof(Creditor), _DCAccount) as Creditor;
                    return (prop == null) ? null : ((Creditor)prop)._Group;
                }
            }

            [NoSQL]
            [ForeignKey(ForeignKeyTable = typeof(InvBrandGroup))]
            [JsonIgnore]
            [Display(Name = "BrandGroup", ResourceType = typeof(InventoryText))]
            public string BrandGroup
            {
                get
                {
                    var prop = itm;
                    if (prop == null)
                        return null;
                    return (prop is InvItem) ? ((InvItem)prop)._BrandGroup : Convert.ToString(ClientHelper.GetProperty(prop, "BrandGroup"));
                }
            }

            [NoSQL]
            [ForeignKey(ForeignKeyTable = typeof(InvCategoryGroup))]
            [JsonIgnore]
            [Display(Name = "CategoryGroup", ResourceType = typeof(InventoryText))]
            public string CategoryGroup
            {
                get
                {
                    var prop = itm;
                    if (prop == null)
                        return null;
                    return (prop is InvItem) ? ((InvItem)prop)._CategoryGroup : Convert.ToString(ClientHelper.GetProperty(prop, "CategoryGroup"));
                }
            }

            [NoSQL]
            [ForeignKey(ForeignKeyTable = typeof(InvStatisticsGroup))]
            [JsonIgnore]
            [Display(Name = "StatisticsGroup", ResourceType = typeof(InventoryText))]
            public string StatisticsGroup
            {
                get
                {
                    var prop = itm;
                    if (prop == null)
                        return null;
                    return (prop is InvItem) ? ((InvItem)prop)._StatisticsGroup : Convert.ToString(ClientHelper.GetProperty(prop, "StatisticsGroup"));
                }
            }

            [ForeignKey(ForeignKeyTable = typeof(Project))]
            [Display(Name = "Project", ResourceType = typeof(ProjectTransClientText))]
            public string Project { get { return _Project; } }

            [Display(Name = "ProjectName", ResourceType = typeof(ProjectTransClientText))]
            [NoSQL]
            [JsonIgnore]
            public string ProjectName { get { return ClientHelper.GetName(_CompanyId, typeof(Project), _Project); } }

            [ForeignKey(ForeignKeyTable = typeof(ProjectTask))]
            [Display(Name = "Task", ResourceType = typeof(ProjectTransClientText))]
            public string Task { get { return _Task; } }

            [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.PrWorkSpace))]
            [Display(Name = "WorkSpace", ResourceType = typeof(ProjectTransClientText))]
            public string WorkSpace { get { return _WorkSpace; } set { _WorkSpace = value; NotifyPropertyChanged("WorkSpace"); } }

            [ForeignKey(ForeignKeyTable = typeof(Torlatec.DataModel.PrCategory))]
            [Display(Name = "PrCategory", ResourceType = typeof(ProjectTransClientText))]
            public string PrCategory { get { return _PrCategory; } set { _PrCategory = value; NotifyPropertyChanged("PrCategory"); } }

            /// <summary>
            /// Returns the item record for _Item and caches it in _itm. The cache is trusted only
            /// while its KeyStr equals _Item; any change to _Item forces a new load through
            /// GetRefForceLoad. When _Item is null and nothing is cached, both sides are null and
            /// no lookup runs. A lookup that finds nothing leaves _itm null, so later reads with a
            /// non-null _Item look it up again.
            /// </summary>
            protected internal IdKey itm
            {
                get
                {
                    var itmStr = _itm?.KeyStr;
                    if (itmStr != _Item)
                        return _itm = ClientHelper.GetRefForceLoad(_CompanyId, typeof(InvItem), _Item);
                    return _itm;
                }
            }

        [Display(Name = "UrlLink", ResourceType = typeof(InventoryText))]
        [NoSQL]
        [JsonIgnore]
        public string UrlLink
        {
            get
            {
                if (_WWWGuid != Guid.Empty)
                    return "https://web.docs-portal.example/document/ViewAttachment?" + _WWWGuid.ToString();
                return null;
            }
        }

        [Display(Name = "PhotoLink", ResourceType = typeof(InventoryText))]
        [NoSQL]
        [JsonIgnore]
        public string PhotoLink
        {
            get
            {
                if (_PhotoGuid != Guid.Empty)
                    return "https://web.docs-portal.example/document/ViewAttachment?" + _PhotoGuid.ToString();
                return null;
            }
        }

        [Display(Name = "AttachmentLink", ResourceType = typeof(InventoryText))]
        [NoSQL]
        [JsonIgnore]
        public string InvoiceLink
        {
            get
            {
                if (_InvoiceGuid != Guid.Empty)
                    return "https://web.docs-portal.example/document/ViewAttachment?" + _InvoiceGuid.ToString();
                return null;
            }
        }

        [NoSQL]
        [JsonIgnore]
        public int Decimals
        {
            get
            {
                var prop = itm;
                if (prop == null)
                    return 2;
                if (prop is InvItem)
                    return ((InvItem)prop)._Decimals;
                return Convert.ToByte(ClientHelper.GetProperty(prop, "Decimals"));
            }
        }

        [Display(Name = "DeliveryTime", ResourceType = typeof(InventoryText))]
        public int DeliveryTime { get { return _DeliveryTime; } set { _DeliveryTime = value; NotifyPropertyChanged("DeliveryTime"); } }

        [JsonIgnore]
        [Reporting]
        public InvItemClient InvItem
        {
            // Builds a full client object for the item on each read, keyed by _Item.
            get
            {
                return ClientHelper.GetRefClient<InvItemClient>(_CompanyId, typeof(InvItem), _Item);
            }
        }

        [JsonIgnore]
        [Reporting]
        public DebtorClient Debtor
        {
            get
            {
                // The account is treated as a debtor for invoices and withdrawals, or when the DC
                // type says Debtor. In any other case the result is null, even if an account is
                // stored.
                if (MovementTypeEnum == InvMovementType.Invoice || MovementTypeEnum == InvMovementType.Withdrawal || (int)__DCType() == (int)DCType.Debtor)
                    return ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Torlatec.DataModel.Debtor), _DCAccount);
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public CreditorClient Creditor
        {
            get
            {
                // The account is treated as a creditor for deliveries, or when the DC type says
                // Creditor; otherwise the result is null.
                if (MovementTypeEnum == InvMovementType.Delivery || (int)__DCType() == (int)DCType.Creditor)
                    return ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Torlatec.DataModel.Creditor), _DCAccount);
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public GLVatClient VatCode
        {
            get
            {
                return ClientHelper.GetRefClient<GLVatClient>(_CompanyId, typeof(GLVat), _Vat);
            }
        }

        [JsonIgnore]
        [Reporting]
        public EmployeeClient RefEmployee
        {
            get
            {
                return ClientHelper.GetRefClient<EmployeeClient>(_CompanyId, typeof(Employee), _Employee);
            }
        }

        [JsonIgnore]
        [Reporting]
        public InvVariantDetailClient VariantDetail
        {
            // With any variant code set, returns the matching variant detail record. With none
            // set, it returns an empty row only when ClientHelper.ReturnEmptyRecord is on, and
            // null otherwise.
            get
            {
                if (_Variant1 != null || _Variant2 != null || _Variant3 != null || _Variant4 != null || _Variant5 != null)
                    return ClientHelper.GetRecordClient<InvVariantDetailClient>(_CompanyId, typeof(InvVariantDetail), InvVariantDetail.CreateKey(this));
                if (ClientHelper.ReturnEmptyRecord)
                    return ClientHelper.GetEmptyRow<InvVariantDetailClient>(_CompanyId, typeof(InvVariantDetail));
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public InvStandardVariantClient StandardVariant
        {
            get
            {
                // The item's standard variant key is taken directly from an InvItem. From other
                // record types it is read by name as a short and widened to int for the lookup.
                var prop = itm;
                if (prop == null)
                    return null;
                if (prop is InvItem)
                    return ClientHelper.GetRefClient<InvStandardVariantClient>(_CompanyId, typeof(InvStandardVariant), ((InvItem)prop)._StandardVariant);
                var variant = Convert.ToInt16(ClientHelper.GetProperty(prop, "StandardVariant"));
                return ClientHelper.GetRefClient<InvStandardVariantClient>(_CompanyId, typeof(InvStandardVariant), (int)variant);
            }
        }

        [JsonIgnore]
        [Reporting]
        public InvWarehouseClient WarehouseRef
        {
            get
            {
                return ClientHelper.GetRefClient<InvWarehouseClient>(_CompanyId, typeof(InvWarehouse), _Warehouse);
            }
        }

        [JsonIgnore]
        [Reporting]
        public InvLocationClient LocationRef
        {
            get
            {
                // Location codes are looked up within the row's warehouse, so both values are
                // passed together.
                return InvLocationClient.Lookup(_CompanyId, _Warehouse, _Location);
            }
        }

        [JsonIgnore]
        [Reporting]
        public ProjectClient RefProject
        {
            get
            {
                return ClientHelper.GetRefClient<ProjectClient>(_CompanyId, typeof(Project), _Project);
            }
        }

        [JsonIgnore]
        [Reporting]
        public ProjectTaskClient ProjectTaskRef
        {
            // Needs a task code and a resolvable project. For a Project record, the task is
            // searched only once its Tasks list is loaded, and null is returned before that. For
            // any other project record type, the task is fetched through GetServerRef. A failed
            // project lookup gives null.
            get
            {
                if (_Task == null)
                    return null;
                var proj = ClientHelper.GetRef(_CompanyId, typeof(Project), _Project);
                if (proj != null)
                {
                    var projRoot = proj as Project;
                    if (projRoot != null)
                    {
                        if (projRoot.Tasks != null)
                            return projRoot.FindTask(_Task);
                    }
                    else
                        return ClientHelper.GetServerRef<ProjectTaskClient>(proj, typeof(ProjectTask), _Task);
                }
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public GLDailyJournalPostedClient JournalPostedRef
        {
            get
            {
                // Id 0 means no posted journal, so no lookup is made.
                if (_JournalPostedId != 0)
                {
                    var company = Company.Get(_CompanyId);
                    if (company != null)
                    {
                        // Posted journals are cached once per company in company.GLPosted and
                        // shared by every transaction row of that company. The first read loads
                        // the whole cache through a query on the global session. With no global
                        // session it returns null without creating the cache, so a later read can
                        // still load it.
                        if (company.GLPosted == null)
                        {
                            if (ZenmeTor.Service.Session.GlobalSession == null)
                                return null;
                            company.GLPosted = new IRowIdCache<GLDailyJournalPostedClient>();
                            company.GLPosted.Load(new ZenmeTor.System.QueryAPI(ZenmeTor.Service.Session.GlobalSession, company));
                        }

                        return company.GLPosted.Get(_JournalPostedId);
                    }
                }
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public PrWorkSpaceClient WorkSpaceRef
        {
            get
            {
                return ClientHelper.GetRefClient<PrWorkSpaceClient>(_CompanyId, typeof(PrWorkSpace), _WorkSpace);
            }
        }

        [JsonIgnore]
        [Reporting]
        public PrCategoryClient PrCategoryRef
        {
            get
            {
                return ClientHelper.GetRefClient<PrCategoryClient>(_CompanyId, typeof(PrCategory), _PrCategory);
            }
        }

        [JsonIgnore]
        public IEnumerable<InvSerieBatchClient> SerieBatches
        {
            get
            {
                return null;
            }
        }

        [JsonIgnore]
        [Reporting]
        public GLDimType1Client RefDimension1
        {
            get { return ClientHelper.GetRefClient<GLDimType1Client>(this.CompanyId, typeof(GLDimType1), _Dim1); }
        }

        [JsonIgnore]
        [Reporting]
        public GLDimType2Client RefDimension2
        {
            get { return ClientHelper.GetRefClient<GLDimType2Client>(this.CompanyId, typeof(GLDimType2), _Dim2); }
        }

        [JsonIgnore]
        [Reporting]
        public GLDimType3Client RefDimension3
        {
            get { return ClientHelper.GetRefClient<GLDimType3Client>(this.CompanyId, typeof(GLDimType3), _Dim3); }
        }

        [JsonIgnore]
        [Reporting]
        public GLDimType4Client RefDimension4
        {
            get { return ClientHelper.GetRefClient<GLDimType4Client>(this.CompanyId, typeof(GLDimType4), _Dim4); }
        }

        [JsonIgnore]
        [Reporting]
        public GLDimType5Client RefDimension5
        {
            get { return ClientHelper.GetRefClient<GLDimType5Client>(this.CompanyId, typeof(GLDimType5), _Dim5); }
        }


        /// <summary>
        /// This event and the method below hide the base class's members. Setters here raise only
        /// this event. A handler attached through a reference typed as the base class subscribes to
        /// the hidden base event and is not called by these setters.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
        public new void NotifyPropertyChanged(String propertyName)
        {
            // With no subscribers the event is null, so it is checked before raising.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the row itself, so consumers of calculated fields read the same derived
        /// properties defined above.
        /// </summary>
        [JsonIgnore]
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
