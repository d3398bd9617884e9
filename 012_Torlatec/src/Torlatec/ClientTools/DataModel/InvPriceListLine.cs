/*
 * Orders price-list lines and wraps a single price-list line as a bindable client object.
 * InvPristListLineSort ranks lines by account type, item, the five variants, discount group and
 * item group. It then uses priority, quantity and price in an order set by its flags, and row id
 * settles any remaining tie. InvPriceListLineClient exposes the base fields as properties that
 * raise PropertyChanged for the edited property and for properties derived from it. It computes
 * Price (under a fixed contribution rate), Margin, MarginRatio, names and currency on each read,
 * looking up the item and price list through ClientHelper by CompanyId. The Price, Margin and
 * MarginRatio setters recompute each other, so the item's cost price and the list's exchange rate
 * feed every one of them.
 */
using System;
using System.Collections.Generic;
using UC = Torlatec.Common;
using DM = Torlatec.DataModel;
using Torlatec.Common;
using System.ComponentModel.DataAnnotations;


namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Implements both the generic and the non-generic comparer, so the same ordering works for
    /// typed sorts and for APIs that take System.Collections.IComparer.
    /// </summary>
    public class InvPristListLineSort : IComparer<DM.InvPriceListLine>, System.Collections.IComparer
    {
        /// <summary>
        /// When true, priority ranks ahead of quantity and price. When false, priority only breaks
        /// ties left after quantity and price.
        /// </summary>
        bool FirstMatch;
        /// <summary>
        /// When true, price and percentage take part in the ordering. When false, lines tied on the
        /// keys and quantity fall through to priority or row id.
        /// </summary>
        bool BestPrice;

        public InvPristListLineSort(bool FirstMatch, bool BestPrice)
        {
            this.FirstMatch = FirstMatch;
            this.BestPrice = BestPrice;
        }

        /// <summary>
        /// Leaves BestPrice at its default of false, so price and percentage are ignored in this
        /// ordering.
        /// </summary>
        public InvPristListLineSort(bool FirstMatch)
        {
            this.FirstMatch = FirstMatch;
        }
        /// <summary>
        /// Leaves FirstMatch false, so this ordering ranks quantity first, then price and
        /// percentage, then priority.
        /// </summary>
        public InvPristListLineSort()
        {
            BestPrice = true;
        }
        public int Compare(DM.InvPriceListLine _x, DM.InvPriceListLine _y)
        {
            // The sign of the difference gives the order. Account type 1 (PriceListDebtor)
            // therefore sorts before 2 (PriceListCreditor).
            var i = _x._DCType - _y._DCType;
            if (i != 0)
                return i;

            // string.Compare places null before any non-null string, so lines with an empty key
            // field sort ahead of lines that have one.
            i = string.Compare(_x._Item, _y._Item);
            if (i != 0)
                return i;
            i = string.Compare(_x._Variant1, _y._Variant1);
            if (i != 0)
                return i;
            i = string.Compare(_x._Variant2, _y._Variant2);
            if (i != 0)
                return i;
            i = string.Compare(_x._Variant3, _y._Variant3);
            if (i != 0)
                return i;
            i = string.Compare(_x._Variant4, _y._Variant4);
            if (i != 0)
                return i;
            i = string.Compare(_x._Variant5, _y._Variant5);
            if (i != 0)
                return i;
            i = string.Compare(_x._DiscountGroup, _y._DiscountGroup);
            if (i != 0)
                return i;
            i = string.Compare(_x._ItemGroup, _y._ItemGroup);
            if (i != 0)
                return i;
            // Both branches sort quantity ascending and price ascending, but percentage
            // descending. A larger Pct ranks earlier. For example, Pct 10 sorts before Pct 5 when
            // prices are equal.
            if (FirstMatch)
            {
                // Lower priority values sort first within the same item and group keys.
                i = _x._prioritet - _y._prioritet;
                if (i != 0)
                    return i;
                if (_x._Qty > _y._Qty)
                    return 1;
                if (_x._Qty < _y._Qty)
                    return -1;
                if (BestPrice)
                {
                    if (_x._Price > _y._Price)
                        return 1;
                    if (_x._Price < _y._Price)
                        return -1;
                    if (_x._Pct > _y._Pct)
                        return -1;
                    if (_x._Pct < _y._Pct)
                        return 1;
                }
            }
            else 
            {
                // Quantity and price come first here, and priority only separates lines that tie
                // on those.
                if (_x._Qty > _y._Qty)
                    return 1;
                if (_x._Qty < _y._Qty)
                    return -1;
                if (BestPrice)
                {
                    if (_x._Price > _y._Price)
                        return 1;
                    if (_x._Price < _y._Price)
                        return -1;
                    if (_x._Pct > _y._Pct)
                        return -1;
                    if (_x._Pct < _y._Pct)
                        return 1;
                }
                i = _x._prioritet - _y._prioritet;
                if (i != 0)
                    return i;
            }
            // Row id is the final tie-breaker. Two distinct lines compare equal only when their
            // row ids match, which keeps the order stable across sorts.
            return _x._RowId - _y._RowId;
        }

        /// <summary>
        /// Casts both arguments. An object of any other type raises InvalidCastException.
        /// </summary>
        public int Compare(object _x, object _y)
        {
            return Compare((DM.InvPriceListLine)_x, (DM.InvPriceListLine)_y);
        }
    }
    /// <summary>
    /// Bindable client view of one price-list line. Setters write the base fields and notify every
    /// property that reads them.
    /// </summary>
    [ClientTable(LabelKey = "SalesPricesAndDiscounts")]
    public class InvPriceListLineClient : DM.InvPriceListLine, IVariant, System.ComponentModel.INotifyPropertyChanged
    {
        #region properties 
        /// <summary>
        /// Part of the line's key, together with Item, the variants, the groups, Qty and RowNumber.
        /// </summary>
        [Display(Name = "PriceList", ResourceType = typeof(InvPriceListClientText)), Key(), Required]
        public new string PriceList { get { return _PriceList; } set { _PriceList = value; NotifyPropertyChanged("PriceList"); } }
        /// <summary>
        /// Shows the shared _PriceList only while the line is a debtor line (_DCType 1). A
        /// non-blank value turns the line into a debtor line. A blank value clears the list only if
        /// it is currently a debtor line, so clearing this column never wipes a creditor list.
        /// </summary>
        [Display(Name = "PriceListDebtor", ResourceType = typeof(InvPriceListClientText)), ForeignKey(ForeignKeyTable = typeof(DM.DebtorPriceList))]
        public string PriceListDebtor
        {
            get { return _DCType == 1 ? _PriceList : null; }
            set 
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _PriceList = value;
                    _DCType = 1;
                }
                else if (_DCType == 1)
                    _PriceList = null;
                NotifyPropertyChanged("PriceListDebtor");
                NotifyPropertyChanged("DCType");
            }
        }
        /// <summary>
        /// Mirror of PriceListDebtor for creditor lines (_DCType 2). The two columns share
        /// _PriceList, and DCType is notified because either setter can change it.
        /// </summary>
        [Display(Name = "PriceListCreditor", ResourceType = typeof(InvPriceListClientText)), ForeignKey(ForeignKeyTable = typeof(DM.CreditorPriceList))]
        public string PriceListCreditor
        {
            get { return _DCType == 2 ? _PriceList : null; }
            set 
            {
                if (!string.IsNullOrWhiteSpace(value))
                {
                    _PriceList = value;
                    _DCType = 2;
                }
                else if (_DCType == 2)
                    _PriceList = null;
                NotifyPropertyChanged("PriceListCreditor");
                NotifyPropertyChanged("DCType");
            }
                
        }
        /// <summary>
        /// Also notifies Name, because Name is looked up from _Item.
        /// </summary>
        [Display(Name = "Item", ResourceType = typeof(InvPriceListClientText)), ForeignKey(ForeignKeyTable = typeof(DM.InvItem)), Key()]
        public new string Item {
            get { return _Item; } 
            set { _Item = value; NotifyPropertyChanged("Item"); NotifyPropertyChanged("Name"); }
        }
        /// <summary>
        /// Variant1 and Variant2 notify on every assignment. Variant3 to Variant5 first return
        /// early when ClientHelper.KeyEqual reports the value unchanged.
        /// </summary>
        [Display(Name = "Variant1", ResourceType = typeof(InvVariantClientsText)), ForeignKey(ForeignKeyTable = typeof(DM.InvVariant1)), Key()]
        public new string Variant1 { get { return _Variant1; } set { _Variant1 = value; NotifyPropertyChanged("Variant1"); NotifyPropertyChanged("Variant"); } }
        [Display(Name = "Variant2", ResourceType = typeof(InvVariantClientsText)), ForeignKey(ForeignKeyTable = typeof(DM.InvVariant2)), Key()]
        public new string Variant2 { get { return _Variant2; } set { _Variant2 = value; NotifyPropertyChanged("Variant2"); NotifyPropertyChanged("Variant"); } }
        [Display(Name = "Variant3", ResourceType = typeof(InvVariantClientsText)), ForeignKey(ForeignKeyTable = typeof(DM.InvVariant3)), Key()]
        public new string Variant3 { get { return _Variant3; } set { if (ClientHelper.KeyEqual(_Variant3, value)) return; _Variant3 = value; NotifyPropertyChanged("Variant3"); NotifyPropertyChanged("Variant"); } }
        [Display(Name = "Variant4", ResourceType = typeof(InvVariantClientsText)), ForeignKey(ForeignKeyTable = typeof(DM.InvVariant4)), Key()]
        public new string Variant4 { get { return _Variant4; } set { if (ClientHelper.KeyEqual(_Variant4, value)) return; _Variant4 = value; NotifyPropertyChanged("Variant4"); NotifyPropertyChanged("Variant"); } }
        [Display(Name = "Variant5", ResourceType = typeof(InvVariantClientsText)), ForeignKey(ForeignKeyTable = typeof(DM.InvVariant5)), Key()]
        public new string Variant5 { get { return _Variant5; } set { if (ClientHelper.KeyEqual(_Variant5, value)) return; _Variant5 = value; NotifyPropertyChanged("Variant5"); NotifyPropertyChanged("Variant"); } }
        /// <summary>
        /// Composite variant built from the five variant fields. It is marked NoSQL, so it is
        /// computed on read and parsed back into the fields on write.
        /// </summary>
        [Display(Name = "Variant", ResourceType = typeof(InvVariantClientsText)), Key, NoSQL()]
        public new string Variant
        {
            get { return DM.InvVariant.VariantStr(this); }
            set { DM.InvVariant.SetMultiVariant(this, value); }
        }

        [Display(Name = "VariantNames", ResourceType = typeof(InvVariantClientsText)), NoSQL()]
        public string VariantName
        {
            get { return DM.InvVariant.VariantNameStr(this); }
        }

        /// <summary>
        /// Each VariantNName resolves the display name of its variant code for the current company
        /// on every read.
        /// </summary>
        [Display(Name = "Variant1Name", ResourceType = typeof(InvVariantClientsText)), NoSQL()]
        public string Variant1Name
        {
            get { return ClientHelper.GetName(CompanyId, typeof(DM.InvVariant1), _Variant1); }
        }

        [Display(Name = "Variant2Name", ResourceType = typeof(InvVariantClientsText)), NoSQL()]
        public string Variant2Name
        {
            get { return ClientHelper.GetName(CompanyId, typeof(DM.InvVariant2), _Variant2); }
        }

        [Display(Name = "Variant3Name", ResourceType = typeof(InvVariantClientsText)), NoSQL()]
        public string Variant3Name
        {
            get { return ClientHelper.GetName(CompanyId, typeof(DM.InvVariant3), _Variant3); }
        }

        [Display(Name = "Variant4Name", ResourceType = typeof(InvVariantClientsText)), NoSQL()]
        public string Variant4Name
        {
            get { return ClientHelper.GetName(CompanyId, typeof(DM.InvVariant4), _Variant4); }
        }

        [Display(Name = "Variant5Name", ResourceType = typeof(InvVariantClientsText)), NoSQL()]
        public string Variant5Name
        {
            get { return ClientHelper.GetName(CompanyId, typeof(DM.InvVariant5), _Variant5); }
        }

        /// <summary>
        /// With a fixed contribution rate, reading Price recomputes and stores _Price from the
        /// item's cost, without raising any notification. Example: cost 60, rate 40 gives costBonus
        /// 60*40/60 = 40. With Pct 20 the price is 100*100/80 = 125. Exchange rate 2 then gives
        /// 62.5.
        /// </summary>
        [Price]
        [Display(Name = "Price", ResourceType = typeof(InvPriceListClientText))]
        public new double Price
        {
            get
            {
                if (_FixedContributionRate)
                {
                    var inv = getInv();
                    if (inv != null)
                    {
                        // Keeps the divisions by 100 - _Pct and 100 - _ContributionRate away from
                        // zero and negative rates. Outside these ranges, the stored _Price is
                        // returned unchanged.
                        if (_Pct < 100 && _ContributionRate >= 0 && _ContributionRate < 100)
                        {
                            var costBonus = inv._CostPrice * _ContributionRate / (100d - _ContributionRate);
                            _Price = Math.Round(((costBonus + inv._CostPrice) * 100d / (100d - _Pct)), 2);
                            var ex = ExchangeRate;
                            // ExchangeRate is 0 when the price list cannot be resolved, in which
                            // case the price stays unconverted.
                            if (ex != 0)
                                _Price = Math.Round(_Price / ex, 2);
                        }
                    }
                }
                return _Price;
            }
            set { _Price = value; NotifyPropertyChanged("Price"); NotifyPropertyChanged("Margin"); NotifyPropertyChanged("MarginRatio"); }
        }

        /// <summary>
        /// Looks up the line's item by _Item for the current company. Margin, MarginRatio and the
        /// fixed-rate Price all return 0 or the stored value when this is null.
        /// </summary>
        DM.InvItem getInv() { 
            return ClientHelper.GetRefClient<DM.InvItem>(CompanyId, typeof(DM.InvItem), _Item);
        }

        /// <summary>
        /// Returns 0 rather than failing when the line's price list is not found. Callers treat 0
        /// as "do not convert".
        /// </summary>
        public double ExchangeRate
        {
            get 
            {
                var plist = getPlist();
                return  (plist == null) ? 0 : plist._ExchangeRate;
            }
        }
        /// <summary>
        /// With a fixed rate, returns the stored rate. Otherwise the selling price is Price minus
        /// Discount, or, when Price is 0, the item's sales price in the list currency. It is
        /// reduced by Pct and multiplied by the exchange rate, and the result is (sale -
        /// cost)*100/sale. Example: price 100, Pct 20 gives 80. With cost 60 the ratio is
        /// (80-60)*100/80 = 25.
        /// </summary>
        [Display(Name = "MarginRatio", ResourceType = typeof(DCInvoiceText))]
        public double MarginRatio
        {
            get 
            {
                if (_FixedContributionRate)
                    return _ContributionRate;

                var inv = getInv();
                if (inv != null) 
                {
                    var plist = getPlist();
                    double sPrice;
                    if (_Price != 0d)
                        sPrice = _Price - _Discount;
                    else 
                    {
                        // Without a price list the currency is 0. The chain then falls back to
                        // SalesPrice1 unless one of the item's currencies is also 0.
                        var currency = plist == null ? 0 : plist._Currency;
                        if (inv._Currency1 == currency)
                            sPrice = inv._SalesPrice1;
                        else if (inv._Currency2 == currency)
                            sPrice = inv._SalesPrice2;
                        else if (inv._Currency3 == currency)
                            sPrice = inv._SalesPrice3;
                        else 
                            sPrice = inv._SalesPrice1;
                    }
                    sPrice = sPrice * (100 - _Pct) / 100;
                    // A zero selling price would divide by zero, so that case returns 0.
                    if (sPrice != 0)
                    {
                        // When plist is null, ExchangeRate also finds no list and returns 0, so no
                        // conversion is applied.
                        var ex = (plist != null) ? plist._ExchangeRate : ExchangeRate;
                        if (ex != 0)
                            sPrice *= ex;
                        return Math.Round(((sPrice - inv._CostPrice) * 100 / sPrice), 2);
                    }
                }
                return 0;
            }
            // The rate is always stored, but Price is recalculated only when an item exists, Pct
            // is below 100 and the rate is in [0, 100). Example: cost 80, rate 20, Pct 0 gives
            // costBonus 20 and a new price of 100.
            set
            {
                _ContributionRate = value;
                var inv = getInv();
                if (inv != null && _Pct < 100 && value >= 0 && value < 100)
                {
                    var costBonus = inv._CostPrice * value / (100d - value);
                    var newPrice = Math.Round(((costBonus + inv._CostPrice) * 100d / (100d - _Pct)), 2);
                    var ex = ExchangeRate;
                    if (ex != 0d)
                        newPrice = Math.Round(newPrice / ex, 2);
                    // Only moves _Price when the change exceeds 1. Rounding drift from a small
                    // rate edit leaves the entered price alone, and the setter does not notify
                    // MarginRatio itself.
                    if (Math.Abs(newPrice - _Price) > 1)
                    {
                        _Price = newPrice;
                        NotifyPropertyChanged("Price"); NotifyPropertyChanged("Margin"); 
                    }
                }
            }
        }

        /// <summary>
        /// Absolute margin per unit: the converted selling price reduced by Pct, minus cost.
        /// Example: price 100, discount 10, rate 1, Pct 0, cost 60 gives 30.
        /// </summary>
        [Display(Name = "Margin", ResourceType = typeof(DCInvoiceText))]
        public double Margin
        {
            get
            {
                var inv = getInv();
                if (inv != null)
                {
                    double sPrice;
                    if (_Price != 0d)
                    {
                        sPrice = _Price - _Discount;
                        var ex = ExchangeRate;
                        if (ex != 0d)
                            sPrice *= ex;
                    }
                    else
                    {
                        var plist = getPlist();
                        var currency = plist == null ? 0 : plist._Currency;
                        if (inv._Currency1 == currency)
                            sPrice = inv._SalesPrice1;
                        else if (inv._Currency2 == currency)
                            sPrice = inv._SalesPrice2;
                        else if (inv._Currency3 == currency)
                            sPrice = inv._SalesPrice3;
                        else
                            sPrice = inv._SalesPrice1;
                        // Unlike MarginRatio, the item's fallback sales price is converted only
                        // when the list exists with a non-zero rate.
                        var ex = plist != null ? plist._ExchangeRate : 0d;
                        if (ex != 0d)
                            sPrice *= ex;
                    }
                    return Math.Round(sPrice * (100 - _Pct) / 100 - inv._CostPrice, 2);
                }
                return 0;    
            }
            // Inverts the getter: the new price is (margin + cost) divided by (100 - Pct)/100,
            // then converted by the exchange rate. Example: margin 40, cost 60, Pct 20 gives
            // 100/0.8 = 125. Discount is not added back.
            set
            {
                var inv = getInv();
                if (inv != null && _Pct < 100)
                {
                    var newPrice = Math.Round((value + inv._CostPrice) / ((100 - _Pct) / 100), 2);
                    var ex = ExchangeRate;
                    if (ex != 0)
                        newPrice = Math.Round(newPrice / ex, 2);
                    // Same threshold as MarginRatio: _Price only changes when it moves by more
                    // than 1.
                    if (Math.Abs(newPrice - _Price) > 1)
                    {
                        _Price = newPrice;
                        NotifyPropertyChanged("Price"); NotifyPropertyChanged("MarginRatio");
                    }
                }
            }
        }

        [Display(Name= "SalesCharge", ResourceType=typeof(InvPriceListClientText))]
        public double SalesCharge { get { return _SalesCharge; } set { _SalesCharge = value; NotifyPropertyChanged("SalesCharge");} }
        
        /// <summary>
        /// Pct feeds both margin calculations, so they are notified too.
        /// </summary>
        [Display(Name = "Pct", ResourceType = typeof(InvPriceListClientText))]
        public new double Pct { get { return _Pct; } set { _Pct = value; NotifyPropertyChanged("Pct"); NotifyPropertyChanged("Margin"); NotifyPropertyChanged("MarginRatio"); } }

        /// <summary>
        /// Qty is part of the key and ranks lines in InvPristListLineSort.
        /// </summary>
        [Display(Name = "Qty", ResourceType = typeof(InvPriceListClientText)), Key()]
        public new double Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); } }

        [Price]
        [Display(Name = "Discount", ResourceType = typeof(InvPriceListClientText))]
        public new double Discount { get { return _Discount; } set { _Discount = value; NotifyPropertyChanged("Discount"); NotifyPropertyChanged("Margin"); NotifyPropertyChanged("MarginRatio"); } }

        [Display(Name = "Name", ResourceType = typeof(InventoryText)), NoSQL]
        public string Name { get { return ClientHelper.GetName(CompanyId, typeof(DM.InvItem), _Item); } }

        /// <summary>
        /// Maps _DCType to and from the DebtorCreditor app enum by index. Both price-list columns
        /// are notified because their visibility depends on it.
        /// </summary>
        [Display(Name = "AccountType", ResourceType = typeof(GLDailyJournalText)), AppEnum(EnumName = "DebtorCreditor")]
        public string DCType { get { return AppEnums.DebtorCreditor.ToString((int)_DCType); } set { _DCType = (byte)AppEnums.DebtorCreditor.IndexOf(value); NotifyPropertyChanged("DCType"); NotifyPropertyChanged("PriceListDebtor"); NotifyPropertyChanged("PriceListCreditor"); } }

        /// <summary>
        /// ItemGroupName is notified because it is looked up from _ItemGroup.
        /// </summary>
        [Display(Name = "Group", ResourceType = typeof(InventoryText)), Key(), ForeignKey(ForeignKeyTable = typeof(DM.InvGroup))]
        public string ItemGroup { get { return _ItemGroup; } set { _ItemGroup = value; NotifyPropertyChanged("ItemGroup"); NotifyPropertyChanged("ItemGroupName"); } }

        [Display(Name = "ItemGroupName", ResourceType = typeof(InventoryText)), NoSQL]
        public string ItemGroupName { get { return ClientHelper.GetName(CompanyId, typeof(DM.InvGroup), _ItemGroup); } }

        [Display(Name = "FixedContributionRate", ResourceType = typeof(InvPriceListClientText))]
        public bool FixedContributionRate { get { return _FixedContributionRate; } set { _FixedContributionRate = value; NotifyPropertyChanged("FixedContributionRate"); } }

        [Display(Name= "DiscountGroup", ResourceType = typeof(InventoryText)), Key(), ForeignKey(ForeignKeyTable =  typeof(DM.InvDiscountGroup))]
        public string DiscountGroup { get { return _DiscountGroup; } set { _DiscountGroup = value; NotifyPropertyChanged("DiscountGroup"); } }

        [Display(Name = "ItemDiscountGroupName", ResourceType = typeof(InventoryText)), NoSQL]
        public string ItemDiscountGroupName { get { return ClientHelper.GetName(CompanyId, typeof(DM.InvDiscountGroup), _DiscountGroup); } }


        [Display(Name = "ValidFrom", ResourceType = typeof(InvPriceListClientText))]
        public DateTime ValidFrom
        {
            get { return _ValidFrom; }
            set { _ValidFrom = value; NotifyPropertyChanged("ValidFrom"); }
        }

        [Display(Name = "ValidTo", ResourceType = typeof(InvPriceListClientText))]
        public DateTime ValidTo
        {
            get { return _ValidTo; }
            set { _ValidTo = value; NotifyPropertyChanged("ValidTo"); }
        }


        [Display(Name = "PriceUpdate", ResourceType = typeof(InvPriceListClientText))]
        public bool PriceUpdate { get { return _PriceUpdate; } set { _PriceUpdate = value; NotifyPropertyChanged("PriceUpdate"); } }

        /// <summary>
        /// Stores the enum index as a byte-sized ItemUnit.
        /// </summary>
        [Display(Name = "Unit", ResourceType = typeof(InventoryText)), AppEnum(EnumName = "ItemUnit")]
        public string Unit { get { return AppEnums.ItemUnit.ToString((int)(byte)_Unit); } set { _Unit = (DM.ItemUnit)(byte)AppEnums.ItemUnit.IndexOf(value); NotifyPropertyChanged("Unit"); } }


        /// <summary>
        /// Exposes _RowId, the comparer's final tie-breaker and part of the key.
        /// </summary>
        [Display(Name = "RowNumber", ResourceType = typeof(InvPriceListClientText)), Key()]
        public int RowNumber { get { return _RowId; } set { _RowId = value; NotifyPropertyChanged("RowNumber"); } }


        [StringLength(20), Display(Name = "EANnumber", ResourceType = typeof(InventoryText))]
        public string EAN
        {
            get { return _EAN; }
            set { _EAN = value; NotifyPropertyChanged("EAN"); }
        }

        [Display(Name = "UnitConversion", ResourceType = typeof(InventoryText)), ForeignKey(ForeignKeyTable = typeof(DM.InvUnitGroup))]
        public string UnitGroup
        {
            get { return _UnitGroup; }
            set { _UnitGroup = value; NotifyPropertyChanged("UnitGroup"); }
        }
        #endregion
        /// <summary>
        /// Looks up the debtor list only for _DCType 1. Any other value is resolved against the
        /// creditor price lists.
        /// </summary>
        DM.InvPriceList getPlist() { return (DM.InvPriceList)ClientHelper.GetRef(CompanyId, _DCType == 1 ? typeof(DM.DebtorPriceList) : typeof(DM.CreditorPriceList) , _PriceList); }

        /// <summary>
        /// Read-only currency of the owning list. Null when there is no list or its currency is 0.
        /// </summary>
        [Display(Name = "Currency", ResourceType = typeof(DCAccountText)), AppEnum(EnumName = "Currencies")]
        public string Currency
        {
            get { DM.InvPriceList plist = getPlist();
                if (plist != null && plist._Currency != 0)
                    return AppEnums.Currencies.ToString((int)plist._Currency);
                return null;
            }
        }

        /// <summary>
        /// Reporting references are resolved on each read and excluded from JSON serialization.
        /// </summary>
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public InvItemClient InvItem { get { return ClientHelper.GetRefClient<InvItemClient>(CompanyId, typeof(DM.InvItem), _Item); } }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public InvGroupClient InvItemGroup { get { return ClientHelper.GetRefClient<InvGroupClient>(CompanyId, typeof(DM.InvGroup), _ItemGroup); } }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public InvDiscountGroupClient InvItemDiscountGroup { get { return ClientHelper.GetRefClient<InvDiscountGroupClient>(CompanyId, typeof(DM.InvDiscountGroup), _DiscountGroup); } }

        /// <summary>
        /// Null unless the line is a debtor line, even when _PriceList is set.
        /// </summary>
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public DebtorPriceListClient MasterDebtorPriceList
        {
            get { return _DCType == 1 ? ClientHelper.GetRefClient<DebtorPriceListClient>(CompanyId, typeof(DM.DebtorPriceList), _PriceList) : null; }
        }

        /// <summary>
        /// Null unless the line is a creditor line (_DCType 2).
        /// </summary>
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public CreditorPriceListClient MasterCreditorPriceList
        {
            get { return _DCType == 2 ? ClientHelper.GetRefClient<CreditorPriceListClient>(CompanyId, typeof(DM.CreditorPriceList), _PriceList) : null; }
        }

        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public InvUnitGroupClient UnitGroupRef
        {
            get { return ClientHelper.GetRefClient<InvUnitGroupClient>(CompanyId, typeof(DM.InvUnitGroup), _UnitGroup); }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached. Setters call it once for each
        /// dependent property name.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName) { if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName)); }

        /// <summary>
        /// Returns the line itself, so the calculated properties are reachable from the object
        /// directly.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        /// <summary>
        /// Resolves the owning company from CompanyId through Global on every read.
        /// </summary>
        [Reporting]
        [Newtonsoft.Json.JsonIgnore]
        public Torlatec.ClientTools.DataModel.CompanyClient CompanyRef { get { return Global.CompanyRef(CompanyId); } }
    }
}
