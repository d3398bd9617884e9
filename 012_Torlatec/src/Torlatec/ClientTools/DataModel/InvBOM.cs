/*
 * Wraps a stored bill-of-materials line for the client: localized column labels, a bindable row
 * class and a loader that unfolds a BOM into a flat, ordered tree. InvBOMClient exposes the stored
 * fields as properties that raise PropertyChanged. Its derived columns (name, values, margin,
 * weight, unit) all read the part's InvItem through one cached lookup. LoadInvBOMDeep queries the
 * child lines of a BOM, numbers each line with an ID and ParentID, and recurses into parts that
 * are themselves BOMs. The result is a single list in depth-first order, with each child placed
 * right after its parent.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using ZenmeTor.System;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Localized labels named by the Display attributes below; each getter runs the lookup again on
    /// every access, so labels follow the current language. Some property names differ from their
    /// lookup keys (MoveType reads "Usage", ShowOnConfirmation reads "OrderConfirmation",
    /// ItemMaster reads "MasterRecord").
    /// </summary>
    public class InvBOMClientText
    {
        public static string ItemMaster { get { return Torlatec.ClientTools.Localization.lookup("MasterRecord"); } }
        public static string ItemPart { get { return Torlatec.ClientTools.Localization.lookup("ItemNumber"); } }
        public static string Qty { get { return Torlatec.ClientTools.Localization.lookup("Qty"); } }
        public static string UnitSize { get { return Torlatec.ClientTools.Localization.lookup("UnitSize"); } }
        public static string CostPriceFactor { get { return Torlatec.ClientTools.Localization.lookup("CostPriceFactor"); } }
        public static string Name { get { return Torlatec.ClientTools.Localization.lookup("Name"); } }
        public static string QtyType { get { return Torlatec.ClientTools.Localization.lookup("QtyType"); } }
        public static string MoveType { get { return Torlatec.ClientTools.Localization.lookup("Usage"); } }
        public static string CostValue { get { return Torlatec.ClientTools.Localization.lookup("CostValue"); } }
        public static string SalesValue { get { return Torlatec.ClientTools.Localization.lookup("SalesValue"); } }
        public static string ShowOnInvoice { get { return Torlatec.ClientTools.Localization.lookup("ShowOnInvoice"); } }
        public static string ShowOnPacknote { get { return Torlatec.ClientTools.Localization.lookup("ShowOnPacknote"); } }
        public static string InclValueOnInvoice { get { return Torlatec.ClientTools.Localization.lookup("InclValueOnInvoice"); } }
        public static string UnfoldBOM { get { return Torlatec.ClientTools.Localization.lookup("UnfoldBOM"); } }
        public static string ShowOnPicklist { get { return Torlatec.ClientTools.Localization.lookup("ShowOnPicklist"); } }
        public static string ShowOnConfirmation { get { return Torlatec.ClientTools.Localization.lookup("OrderConfirmation"); } }
    }

    /// <summary>
    /// Bindable BOM line: ItemMaster and ItemPart plus LineNumber form the key, and the
    /// item-derived read-only columns are computed on each read rather than stored.
    /// </summary>
    [ClientTable(LabelKey = "BOM")]
    public class InvBOMClient : InvBOM, INotifyPropertyChanged, IVariant
    {
        // If you don't want fields to be saved in the Json layout, then add [JsonIgnore] above field
        InvItem _itm;
        /// <summary>
        /// Depth of this line in an unfolded tree, written by LoadInvBOMDeep while it walks the BOM
        /// and read through Level.
        /// </summary>
        public byte _Level;

        /// <summary>
        /// Returns the InvItem for _ItemPart, reloading only when the cached item's key no longer
        /// matches the part. When both the part and the cache are null, the null check matches too,
        /// so it returns null without a lookup.
        /// </summary>
        InvItem getItem()
        {
            if (_itm?._Item != _ItemPart)
                return _itm = (InvItem)ClientHelper.GetRefForceLoad(CompanyId, typeof(InvItem), _ItemPart);
            return _itm;
        }

        [ForeignKey(ForeignKeyTable = typeof(InvItem))]
        [Key]
        [Required]
        [Display(Name = nameof(InvBOMClientText.ItemMaster), ResourceType = typeof(InvBOMClientText))]
        public string ItemMaster { get { return _ItemMaster; } set { _ItemMaster = value; NotifyPropertyChanged(nameof(ItemMaster)); } }
        [ForeignKey(ForeignKeyTable = typeof(InvItem))]
        [Key]
        [Required]
        [Display(Name = nameof(InvBOMClientText.ItemPart), ResourceType = typeof(InvBOMClientText))]
        public string ItemPart
        {
            get { return _ItemPart; }
            set {
                // Skipping equal values avoids raising five change events for nothing.
                if (_ItemPart == value)
                    return;
                _ItemPart = value;
                NotifyPropertyChanged(nameof(ItemPart));
                // Item, Name, Decimals and ItemType all derive from the part number, so bound
                // views must refresh them together with it.
                NotifyPropertyChanged(nameof(Item));
                NotifyPropertyChanged(nameof(Name));
                NotifyPropertyChanged(nameof(Decimals));
                NotifyPropertyChanged(nameof(ItemType));
            }
        }
        /// <summary>
        /// Second name for ItemPart; writes go through the ItemPart setter so the same
        /// notifications fire.
        /// </summary>
        [Display(Name = nameof(InvBOMClientText.ItemPart), ResourceType = typeof(InvBOMClientText))]
        public string Item { get { return _ItemPart; } set { ItemPart = value; } }

        [Display(Name = nameof(InvBOMClientText.Name), ResourceType = typeof(InvBOMClientText))]
        [NoSQL]
        public string Name { get { return getItem()?._Name; } }

        [Display(Name = nameof(InvBOMClientText.Qty), ResourceType = typeof(InvBOMClientText))]
        public double Qty { get { return _Qty; } set { _Qty = value; NotifyPropertyChanged("Qty"); } }
        [Display(Name = nameof(InvBOMClientText.UnitSize), ResourceType = typeof(InvBOMClientText))]
        public double UnitSize { get { return NumberConvert.ToDouble(_UnitSize); } set { _UnitSize = (float)value; NotifyPropertyChanged("UnitSize"); } }
        [Display(Name = nameof(InvBOMClientText.CostPriceFactor), ResourceType = typeof(InvBOMClientText))]
        public double CostPriceFactor { get { return NumberConvert.ToDouble(_CostPriceFactor); } set { _CostPriceFactor = (float)value; NotifyPropertyChanged("CostPriceFactor"); } }
        [Display(Name = nameof(InvBOMClientText.CostValue), ResourceType = typeof(InvBOMClientText))]
        public double CostValue
        {
            get
            {
                // Cost price times the quantity from getQty, rounded to 2 decimals; e.g. cost 2.5
                // and effective quantity 3 give 7.5. Without an item the value is 0.
                var item = getItem();
                if (item != null)
                    return Math.Round(item._CostPrice * getQty(), 2);
                return 0d;
            }
        }
        [Display(Name = nameof(InvBOMClientText.SalesValue), ResourceType = typeof(InvBOMClientText))]
        public double SalesValue
        {
            get
            {
                // Uses the item's first sales price, scaled and rounded like CostValue.
                var item = getItem();
                if (item != null)
                    return Math.Round(item._SalesPrice1 * getQty(), 2);

                return 0d;
            }
        }

        /// <summary>
        /// Effective quantity behind CostValue and SalesValue. For PerUnit lines it rounds Qty /
        /// UnitSize up to a whole number and multiplies that by Qty; other types return Qty
        /// unchanged.
        /// </summary>
        double getQty()
        {
            if (_QtyType == BOMQtyType.PerUnit)
            {
                if (_UnitSize != 0)
                {
                    // Example: Qty 5 and UnitSize 2 give 2.5, floor 2 differs, so res2 becomes 3
                    // and the result is 15. Qty 4 and UnitSize 2 give exactly 2, so the result is
                    // 8.
                    var res = _Qty / NumberConvert.ToDouble(_UnitSize);
                    var res2 = Math.Floor(res);
                    if (res2 != res)
                        res2++;

                    return (res2 * _Qty);
                }
                // A zero unit size would divide by zero, so the quantity falls back to 1.
                return 1; // if a wrong value is given
            }
            return _Qty;
        }

        [AppEnum(EnumName = "BOMQtyType")]
        [Display(Name = nameof(InvBOMClientText.QtyType), ResourceType = typeof(InvBOMClientText))]
        public string QtyType { get { return AppEnums.BOMQtyType.ToString((int)_QtyType); } set { _QtyType = (BOMQtyType)AppEnums.BOMQtyType.IndexOf(value); NotifyPropertyChanged("QtyType"); } }
        [AppEnum(EnumName = "BOMMoveType")]
        [Display(Name = nameof(InvBOMClientText.MoveType), ResourceType = typeof(InvBOMClientText))]
        public string MoveType { get { return AppEnums.BOMMoveType.ToString((int)_MoveType); } set { _MoveType = (BOMMoveType)AppEnums.BOMMoveType.IndexOf(value); NotifyPropertyChanged("MoveType"); } }
        [Display(Name = nameof(InvBOMClientText.ShowOnInvoice), ResourceType = typeof(InvBOMClientText))]
        public bool ShowOnInvoice { get { return _ShowOnInvoice; } set { _ShowOnInvoice = value; NotifyPropertyChanged("ShowOnInvoice"); } }
        [Display(Name = nameof(InvBOMClientText.ShowOnPacknote), ResourceType = typeof(InvBOMClientText))]
        public bool ShowOnPacknote { get { return _ShowOnPacknote; } set { _ShowOnPacknote = value; NotifyPropertyChanged("ShowOnPacknote"); } }
        [Display(Name = nameof(InvBOMClientText.ShowOnPicklist), ResourceType = typeof(InvBOMClientText))]
        public bool ShowOnPicklist { get { return _ShowOnPicklist; } set { _ShowOnPicklist = value; NotifyPropertyChanged("ShowOnPicklist"); } }
        [Display(Name = nameof(InvBOMClientText.ShowOnConfirmation), ResourceType = typeof(InvBOMClientText))]
        public bool ShowOnConfirmation { get { return _ShowOnConfirmation; } set { _ShowOnConfirmation = value; NotifyPropertyChanged("ShowOnConfirmation"); } }
        [Display(Name = nameof(InvBOMClientText.InclValueOnInvoice), ResourceType = typeof(InvBOMClientText))]
        public bool InclValueOnInvoice { get { return _InclValueOnInvoice; } set { _InclValueOnInvoice = value; NotifyPropertyChanged("InclValueOnInvoice"); } }

        [Display(Name = nameof(DCInvoiceText.Margin), ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double Margin { get { return SalesValue - CostValue; } }

        [Display(Name = nameof(DCInvoiceText.MarginRatio), ResourceType = typeof(DCInvoiceText))]
        [NoSQL]
        public double MarginRatio
        {
            get
            {
                var salesValue = SalesValue;
                // Guards against dividing by zero when there is no sales value.
                if (salesValue == 0)
                    return 0;
                // Margin as a percentage of sales: sales 200 and cost 150 give 25.
                return Math.Round((salesValue - CostValue) * 100 / salesValue, 2);
            }
        }

        /// <summary>
        /// Falls back to Service when the part has no item, so callers always get an enum value;
        /// the string ItemType below returns null in that case.
        /// </summary>
        public Torlatec.DataModel.ItemType _ItemType { get { var itm = getItem() ; return itm == null ? Torlatec.DataModel.ItemType.Service : (Torlatec.DataModel.ItemType)itm._ItemType; } }

        [AppEnum(EnumName = "ItemType")]
        [Display(Name = nameof(InventoryText.ItemType), ResourceType = typeof(InventoryText))]
        public string ItemType
        {
            get
            {
                var itm = getItem();
                return itm == null ? null : AppEnums.ItemType.ToString((int)itm._ItemType);
            }
        }

        #region Variant
        [ForeignKey(ForeignKeyTable = typeof(InvVariant1))]
        [Display(Name = nameof(Variant1), ResourceType = typeof(InvVariantClientsText))]
        public string Variant1 { get { return _Variant1; } set { _Variant1 = value; NotifyPropertyChanged(nameof(Variant1)); NotifyPropertyChanged("Variant1Name"); NotifyPropertyChanged(nameof(Variant)); } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant2))]
        [Display(Name = nameof(Variant2), ResourceType = typeof(InvVariantClientsText))]
        public string Variant2 { get { return _Variant2; } set { _Variant2 = value; NotifyPropertyChanged(nameof(Variant2)); NotifyPropertyChanged("Variant2Name"); NotifyPropertyChanged(nameof(Variant)); } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant3))]
        [Display(Name = nameof(Variant3), ResourceType = typeof(InvVariantClientsText))]
        public string Variant3 { get { return _Variant3; } set { _Variant3 = value; NotifyPropertyChanged(nameof(Variant3)); NotifyPropertyChanged("Variant3Name"); NotifyPropertyChanged(nameof(Variant)); } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant4))]
        [Display(Name = nameof(Variant4), ResourceType = typeof(InvVariantClientsText))]
        public string Variant4 { get { return _Variant4; } set { _Variant4 = value; NotifyPropertyChanged(nameof(Variant4)); NotifyPropertyChanged("Variant4Name"); NotifyPropertyChanged(nameof(Variant)); } }

        [ForeignKey(ForeignKeyTable = typeof(InvVariant5))]
        [Display(Name = nameof(Variant5), ResourceType = typeof(InvVariantClientsText))]
        public string Variant5 { get { return _Variant5; } set { _Variant5 = value; NotifyPropertyChanged(nameof(Variant5)); NotifyPropertyChanged("Variant5Name"); NotifyPropertyChanged(nameof(Variant)); } }

        [Display(Name = "Variant", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant
        {
            get { return InvVariant.VariantStr(this); }
            // Splits a combined variant string back into the separate variant fields.
            set { InvVariant.SetMultiVariant(this, value); }
        }

        [Display(Name = "VariantNames", ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string VariantName { get { return InvVariant.VariantNameStr(this); } }

        [Display(Name = nameof(Variant1Name), ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant1Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant1), _Variant1); } }

        [Display(Name = nameof(Variant2Name), ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant2Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant2), _Variant2); } }

        [Display(Name = nameof(Variant3Name), ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant3Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant3), _Variant3); } }

        [Display(Name = nameof(Variant4Name), ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant4Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant4), _Variant4); } }

        [Display(Name = nameof(Variant5Name), ResourceType = typeof(InvVariantClientsText))]
        [NoSQL]
        public string Variant5Name { get { return ClientHelper.GetName(CompanyId, typeof(InvVariant5), _Variant5); } }
        #endregion

        [Display(Name = nameof(InvBOMClientText.Name), ResourceType = typeof(InvBOMClientText))]
        [NoSQL]
        public string MasterName { get { return InvItemMaster?._Name; } }

        [Display(Name = nameof(GLDailyJournalText.LineNumber), ResourceType = typeof(GLDailyJournalText))]
        [Key]
        public float LineNumber { get { return _LineNumber; } set { _LineNumber = value; NotifyPropertyChanged("LineNumber"); } }

        [Display(Name = nameof(InvBOMClientText.UnfoldBOM), ResourceType = typeof(InvBOMClientText))]
        public bool UnfoldBOM { get { return _UnfoldBOM; } set { _UnfoldBOM = value; NotifyPropertyChanged("UnfoldBOM"); } }
        [ForeignKey(ForeignKeyTable = typeof(InvWarehouse))]
        [Display(Name = nameof(DCOrderText.Warehouse), ResourceType = typeof(DCOrderText))]
        public string Warehouse
        {
            get { return _Warehouse; }
            set
            {
                // Uses ClientHelper.KeyEqual rather than ==, so values it treats as the same key
                // do not raise a change.
                if (ClientHelper.KeyEqual(_Warehouse, value))
                    return;
                _Warehouse = value;
                NotifyPropertyChanged("Warehouse");
            }
        }
        [ForeignKey(ForeignKeyTable = typeof(InvLocation))]
        [Display(Name = nameof(DCOrderText.Location), ResourceType = typeof(DCOrderText))]
        public string Location
        {
            get { return _Location; }
            set
            {
                if (ClientHelper.KeyEqual(_Location, value))
                    return;
                _Location = value;
                NotifyPropertyChanged("Location");
            }
        }

        [DisplayFormat(DataFormatString = "{0:N3}", ApplyFormatInEditMode = true)]
        [Display(Name = nameof(DCOrderText.Cartons), ResourceType = typeof(DCOrderText))]
        public double Cartons
        {
            get
            {
                var itm = getItem();
                // Cartons, Weight and Volume scale by the stored _Qty, not by getQty, so PerUnit
                // rounding does not apply to them.
                return itm == null ? 0d : (itm._Cartons * _Qty);
            }
        }

        [DisplayFormat(DataFormatString = "{0:N3}", ApplyFormatInEditMode = true)]
        [Display(Name = nameof(InventoryText.Weight), ResourceType = typeof(InventoryText))]
        public double Weight
        {
            get
            {
                var itm = getItem();
                return itm == null ? 0d : (itm._Weight * _Qty);
            }
        }

        [Display(Name = nameof(InventoryText.Volume), ResourceType = typeof(InventoryText))]
        public double Volume
        {
            get
            {
                var itm = getItem();
                return itm == null ? 0d : (itm._Volume * _Qty);
            }
        }

        [Display(Name = nameof(InventoryText.Unit), ResourceType = typeof(InventoryText))]
        public string Unit
        {
            get
            {
                var itm = getItem();
                // Returns an empty string, not null, when the part has no item.
                return itm == null ? string.Empty : AppEnums.ItemUnit.ToString((byte)itm._Unit);
            }
        }

        [Display(Name = nameof(MasterVariant))]
        public int MasterVariant { get { return _MasterVariant; } set { _MasterVariant = value; NotifyPropertyChanged(nameof(MasterVariant)); } }

        [Display(Name = nameof(InventoryText.Level), ResourceType = typeof(InventoryText))]
        public int Level { get { return _Level; } }

        [JsonIgnore]
        public int Decimals
        {
            get
            {
                // Without a part or a resolvable item, quantities default to 2 decimals.
                if (_ItemPart != null)
                {
                    var item = getItem();
                    if (item != null)
                        return item._Decimals;
                }
                return 2;
            }
        }

        [JsonIgnore]
        [Reporting]
        public InvItemClient InvItemPart { get { return ClientHelper.GetRefClient<InvItemClient>(CompanyId, typeof(InvItem), _ItemPart); } }
        [JsonIgnore]
        [Reporting]
        public InvItemClient InvItemMaster { get { return ClientHelper.GetRefClient<InvItemClient>(CompanyId, typeof(InvItem), _ItemMaster); } }
        [JsonIgnore]
        [Reporting]
        public InvWarehouseClient WarehouseRef { get { return ClientHelper.GetRefClient<InvWarehouseClient>(CompanyId, typeof(InvWarehouse), _Warehouse); } }
        [JsonIgnore]
        [Reporting]
        public InvLocationClient LocationRef { get { return InvLocationClient.Lookup(CompanyId, Warehouse, _Location); } }


        #region Extra from Item Master table

        /// <summary>
        /// Related records of the master item, held on the row and filled by code outside this
        /// class; they are not loaded here.
        /// </summary>
        public IEnumerable<InvItemTextClient> ItemNames { get; set; }
        public IEnumerable<InvPriceListLineClient> ItemPrices { get; set; }
        public IEnumerable<InvVariantCombiClient> ItemVariants { get; set; }
        public IEnumerable<InvItemStorageClient> ItemStorages { get; set; }
        public IEnumerable<InvBOMClient> BOMs { get; set; }
        #endregion

        /// <summary>
        /// Public backing field that callers assign; LocationSource exposes it read-only and keeps
        /// it out of the Json layout.
        /// </summary>
        public object locationSource;
        [JsonIgnore]
        public object LocationSource { get => locationSource; }

        #region Property Changes Notification
        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(String propertyName)
        {
            // Does nothing when no handler is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Returns the row itself, so calculated columns bind against the same object.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting]
        public Torlatec.ClientTools.DataModel.CompanyClient CompanyRef
        {
            get { return Global.CompanyRef(CompanyId); }
        }

        /// <summary>
        /// Tree numbering written by LoadInvBOMDeep: each child gets a fresh ID and its parent's ID
        /// as ParentID.
        /// </summary>
        public int ID { get; set; }
        public int ParentID { get; set; }
        /// <summary>
        /// True only when ID equals ParentID; children never match, because a child's ID is always
        /// a later counter value than its parent's ID.
        /// </summary>
        public bool IsParent { get { return ID == ParentID; } }
    }

    /// <summary>
    /// Unfolds a BOM into a flat list. Filters and Sorter apply to every level's query. The Id
    /// counter is instance state, so two loads running at once on one instance would share it.
    /// </summary>
    public class LoadInvBOMDeep
    {
        readonly CrudAPI api;
        public IEnumerable<PropValuePair> Filters { get; set; }
        public System.Collections.IComparer Sorter { get; set; }
        /// <summary>
        /// Item cache used to decide which parts are BOMs themselves; it may be null after
        /// construction and is then loaded on the first unfold.
        /// </summary>
        SQLCache invItemCache;

        public LoadInvBOMDeep(CrudAPI api)
        {
            this.api = api;
            invItemCache = api.GetCache(typeof(InvItem));
        }

        async System.Threading.Tasks.Task<List<InvBOMClient>> _load(InvBOMClient Bom)
        {
            // Loads the item cache lazily when the API had none in memory.
            if (invItemCache == null) invItemCache = await api.LoadCache(typeof(InvItem));

            var lst = new List<InvBOMClient>(25);
            // Resets numbering for each load; the root always gets ID 1 and is the first element
            // of the list.
            this.Id = 1;
            Bom.ID = 1;
            lst.Add(Bom);
            await CreateHierarichalInvBomStatement(lst, Bom, 1);
            return lst;
        }

        /// <summary>
        /// get items in bom with quantity, cost, salesprice
        /// </summary>
        /// <param name="Bom">the bom to unfold</param>
        /// <param name="Quantity">if not zero, the quantity used for the top bom</param>
        /// <returns>list of boms</returns>
        public System.Threading.Tasks.Task<List<InvBOMClient>> Load(InvBOMClient Bom, double Quantity = 0d)
        {
            // Works on a clone so the caller's BOM object is not changed by the quantity override
            // or by the ID and ParentID written to it.
            InvBOMClient bomcl = (InvBOMClient)StreamingManager.Clone(Bom);
            // A Quantity of 0 keeps the BOM's own quantity.
            if (Quantity != 0d)
                bomcl._Qty = Quantity;
            return _load(bomcl);
        }

        public System.Threading.Tasks.Task<List<InvBOMClient>> Load(InvItem Item, double Quantity = 1d)
        {
            // Item types at or above BOM can be unfolded; a new line is built with the item as its
            // part so the item's own components are queried.
            if (Item._ItemType >= (byte)ItemType.BOM)
            {
                var bom = api.CompanyEntity.CreateUserType<InvBOMClient>();
                bom.CompanyId = Item.CompanyId;
                bom._ItemPart = Item._Item;
                bom._Qty = Quantity;
                return _load(bom);
            }
            else
                return null;
        }

        int Id;

        /// <summary>
        /// Depth-first walk. The parent's quantity is read before the loop and, when it is not 1,
        /// scales each child through GetBOMQty. Since a child's scaled _Qty becomes the parent
        /// quantity one level down, scaling compounds along each branch.
        /// </summary>
        async System.Threading.Tasks.Task CreateHierarichalInvBomStatement(List<InvBOMClient> lst, InvBOMClient Bom, int level)
        {
            var Qty = Bom._Qty;
            var _ParentID = Bom.ID;
            // Queries the component lines of this BOM, with the Filters applied.
            var bomlist = await api.Query<InvBOMClient>(Bom, new InvBOMClient[] { Bom }, Filters);
            if (bomlist != null && bomlist.Length > 0)
            {
                if (Sorter != null)
                {
                    Array.Sort(bomlist, Sorter);
                }
                foreach (InvBOMClient l in bomlist)
                {
                    l.ParentID = _ParentID;
                    l.ID = ++Id;
                    l._Level = (byte)level;
                    // The child goes into the list before its own components, so every subtree
                    // follows its parent directly.
                    lst.Add(l);
                    if (Qty != 1)
                        l._Qty = l.GetBOMQty(Qty);
                    // Limits recursion to 25 levels, which also keeps the level within the byte
                    // stored in _Level.
                    if (level < 25) // 25 level is allowed
                    {
                        // Only parts that the cache marks as BOM or higher are expanded; a part
                        // missing from the cache is kept as a leaf.
                        var item = (InvItem)invItemCache.Get(l.ItemPart);
                        if (item != null && item._ItemType >= (byte)ItemType.BOM)
                        {
                            await CreateHierarichalInvBomStatement(lst, l, level + 1);
                        }
                    }
                }
            }
        }
    }
}
