/*
 * Client-side rows for posted inventory transactions viewed as invoice lines. Debtor, creditor and
 * production variants share InvTransInvoice, which derives invoice-facing quantities, prices, VAT,
 * measurements and display strings from the raw transaction fields. Each variant reports its
 * movement type through __DCType and resolves its header lazily through an IRowIdCache stored on
 * the Company object, so the first line that asks loads the cache and later lines of that company
 * reuse it. SetValues takes the item and header, copies item defaults onto the line and adds the
 * line's cartons, weight, volume and net weight into the header totals; afterwards the stored
 * values take priority over item lookups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Torlatec.ClientTools;
using Torlatec.ClientTools.Controls;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.User;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.GeneralLedger;
using ZenmeTor.Inventory;
using ZenmeTor.Service;
using ZenmeTor.System;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "DebtorInvoiceLines", CanDelete = false, CanUpdate = true, CanInsert = false, Backup = false)]
    public class DebtorInvoiceLines : InvTransInvoice, Torlatec.DataModel.ITableFieldData
    {
        /// <summary>
        /// Fixed debtor movement type, overriding the base version that passes _MovementType
        /// through.
        /// </summary>
        public override byte __DCType() { return (byte)DCType.Debtor; }
        public override Type BaseEntityType() { return typeof(DebtorInvTrans); }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "RevenueAccount", ResourceType = typeof(DCOrderText))]
        public string PostingAccount
        { get { return _PostingAccount; } set { _PostingAccount = value; NotifyPropertyChanged("PostingAccount"); } }

        [Display(Name = "NetAmount", ResourceType = typeof(InvTransText))]
        [NoSQL, JsonIgnore]
        public double NetAmountInv { get { return _Subtotal ? 0 : (-_NetAmount()); } }

        [Display(Name = "GrossAmount", ResourceType = typeof(InvTransText))]
        [NoSQL, JsonIgnore]
        public double GrossAmountInv { get { return _Subtotal ? 0 : (-_GrossAmount()); } }

        [JsonIgnore, Reporting]
        public DebtorInvoiceClient InvoiceRef
        {
            get
            {
                // The cache path runs only for a debtor movement with a header row id and no
                // attached header; otherwise the attached _InvHeader is returned, cast, which
                // yields null if it is missing or of another type.
                if (_InvoiceRowId != 0 && _MovementType == (byte)DCType.Debtor && _InvHeader == null)
                {
                    // A null company skips the cache and falls through to _InvHeader, which is
                    // null on this path.
                    var comp = Company.Get(_CompanyId);
                    if (comp != null)
                    {
                        // The invoice cache is created once per company and shared by every line
                        // of that company; without a global session nothing is created and null is
                        // returned, so a later call can still build it.
                        if (comp.DebtorInvoices == null)
                        {
                            if (Session.GlobalSession == null)
                                return null;

                            comp.DebtorInvoices = new IRowIdCache<DebtorInvoiceClient>();
                            // Loading is narrowed by a Date where-element built from the day 18
                            // months before today, and headers are looked up only among the
                            // invoices this load returns.
                            comp.DebtorInvoices.Load(new QueryAPI(Session.GlobalSession, comp),
                                new[] { PropValuePair.GenereteWhereElements(nameof(DebtorInvoiceClient.Date), typeof(DateTime), DateTime.Today.AddMonths(-18).ToShortDateString() + "..") });
                        }

                        return comp.DebtorInvoices.Get(_InvoiceRowId);
                    }
                }
                return _InvHeader as DebtorInvoiceClient;
            }
        }
    }

    [ClientTable(LabelKey = "CreditorInvoiceLines", CanDelete = false, CanUpdate = true, CanInsert = false, Backup = false)]
    public class CreditorInvoiceLines : InvTransInvoice, Torlatec.DataModel.ITableFieldData
    {
        public override byte __DCType() { return (byte)DCType.Creditor; }
        public override Type BaseEntityType() { return typeof(CreditorInvTrans); }

        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        [Display(Name = "CostAccount", ResourceType = typeof(DCOrderText))]
        public string PostingAccount
        { get { return _PostingAccount; } set { _PostingAccount = value; NotifyPropertyChanged("PostingAccount"); } }

        [Display(Name = "PurchaseCharges", ResourceType = typeof(InvTransText))]
        [NoSQL]
        public double PurchaseCharges
        {
            get
            {
                // Charges are reported only for a positive quantity, as the part of the cost value
                // above the net amount: cost 105 and net 100 give 5, while a difference of 0.01 or
                // less reports 0.
                if (_Qty > 0)
                {
                    var charg = _CostValue - _AmountNet;
                    return charg > 0.01 ? charg : 0;
                }
                return 0;
            }
        }

        [JsonIgnore, Reporting]
        public CreditorInvoiceClient InvoiceRef
        {
            get
            {
                // Same lazy header lookup as the debtor lines, but for creditor movements, and the
                // creditor cache is loaded with no where-elements.
                if (_InvoiceRowId != 0 && _MovementType == (byte)DCType.Creditor && _InvHeader == null)
                {
                    var comp = Company.Get(_CompanyId);
                    if (comp != null)
                    {
                        if (comp.CreditorInvoices == null)
                        {
                            if (Session.GlobalSession == null)
                                return null;

                            comp.CreditorInvoices = new IRowIdCache<CreditorInvoiceClient>();
                            comp.CreditorInvoices.Load(new QueryAPI(Session.GlobalSession, comp));
                        }
                        return comp.CreditorInvoices.Get(_InvoiceRowId);
                    }
                }
                return _InvHeader as CreditorInvoiceClient;
            }
        }
    }

    [ClientTable(LabelKey = "ProductionPostedLines", CanDelete = false, CanUpdate = true, CanInsert = false, Backup = false)]
    public class ProductionPostedTransClient : InvTransInvoice, Torlatec.DataModel.ITableFieldData
    {
        public override byte __DCType() { return (byte)DCType.Production; }
        public override Type BaseEntityType() { return typeof(ProductionPostedTrans); }

        [Display(Name = "NetAmount", ResourceType = typeof(InvTransText))]
        [NoSQL, JsonIgnore]
        public double NetAmountInv { get { return _Subtotal ? 0 : (-_NetAmount()); } }

        [JsonIgnore, Reporting]
        public ProductionPostedClient ProductionPostedRef
        {
            get
            {
                // There is no attached header to fall back on here, so anything other than a
                // production movement with a nonzero _JournalPostedId yields null.
                if (_JournalPostedId != 0 && _MovementType == (byte)DCType.Production)
                {
                    var comp = Company.Get(_CompanyId);
                    if (comp != null)
                    {
                        if (comp.ProductionsPosted == null)
                        {
                            if (Session.GlobalSession == null)
                                return null;

                            comp.ProductionsPosted = new IRowIdCache<ProductionPostedClient>();
                            // Records are loaded as an array so each one's _LineNumber can be
                            // overwritten with its _JournalPostedId before the array is placed in
                            // the cache; the lookup below then uses _JournalPostedId.
                            var recs = comp.ProductionsPosted.LoadArray(new QueryAPI(Session.GlobalSession, comp), null);
                            foreach (var rec in recs)
                                rec._LineNumber = rec._JournalPostedId;
                            comp.ProductionsPosted.SetCache(recs);
                        }
                        return comp.ProductionsPosted.Get(_JournalPostedId);
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// Shared base for the invoice-line views. Its public fields carry the header, VAT, formatting
    /// and measurement data that SetValues and the invoice-building code fill in, and the
    /// properties below prefer these stored values over item lookups.
    /// </summary>
    public class InvTransInvoice : InvTransClient
    {
        /// <summary>
        /// When set, the InvoiceRef properties return this header instead of consulting the company
        /// cache.
        /// </summary>
        public DCInvoiceClient _InvHeader;
        public double _VatPct;
        public byte _Decimals;
        public byte _SerialOrBatch;
        /// <summary>
        /// Optional; PhotoBuffer and PhotoUrl return null when it is not set.
        /// </summary>
        public DocumentHelper _docHelper;

        /// <summary>
        /// Stored per-line totals; zero means none is stored, so the getters fall back to the
        /// item's value times InvoiceQty.
        /// </summary>
        public double _Cartons;
        public double _Weight;
        public double _NetWeight;
        public double _Volume;

        public string _UnitStr;

        /// <summary>
        /// Two decimals apply to FormattedInvoiceQty until SetValues copies the item's own
        /// decimals.
        /// </summary>
        public InvTransInvoice() { _Decimals = 2; }

        /// <summary>
        /// Passes through only debtor, creditor and production movement types; any other movement
        /// reports 0.
        /// </summary>
        public override byte __DCType()
        {
            if (_MovementType == (byte)DCType.Debtor || _MovementType == (byte)DCType.Creditor || _MovementType == (byte)DCType.Production)
                return _MovementType;
            return 0;
        }

        [Display(Name = "Cartons", ResourceType = typeof(DCOrderText))]
        [DisplayFormat(DataFormatString = "{0:N3}", ApplyFormatInEditMode = true)]
        public double Cartons
        {
            get
            {
                // A stored nonzero value wins. Otherwise, for a nonzero quantity, an InvItem
                // supplies a per-unit value times InvoiceQty, and any other item object is read by
                // reflection on a property named Cartons, divided by 1000 and multiplied by
                // InvoiceQty. Example: InvItem _Cartons 0.5 on a debtor line with _Qty -4 gives
                // 0.5 * 4 = 2.
                if (_Cartons != 0)
                    return _Cartons;
                else if (Qty != 0)
                {
                    var ob = itm;
                    if (ob != null)
                    {
                        if (ob is InvItem item)
                            return item._Cartons * InvoiceQty;
                        var cartons = ClientHelper.GetProperty(ob, "Cartons");
                        if (cartons != null)
                            return Convert.ToDouble(cartons) / 1000 * InvoiceQty;
                    }
                }
                return 0;
            }
        }

        [Display(Name = "Weight", ResourceType = typeof(InventoryText))]
        [DisplayFormat(DataFormatString = "{0:N3}", ApplyFormatInEditMode = true)]
        public double Weight
        {
            get
            {
                // Same fallback order as Cartons: a reflected Weight of 2500 on a line with
                // InvoiceQty 3 gives 2500 / 1000 * 3 = 7.5.
                if (_Weight != 0)
                    return _Weight;
                else if (Qty != 0)
                {
                    var ob = itm;
                    if (ob != null)
                    {
                        if (ob is InvItem item)
                            return item._Weight * InvoiceQty;
                        var weight = ClientHelper.GetProperty(ob, "Weight");
                        if (weight != null)
                            return Convert.ToDouble(weight) / 1000 * InvoiceQty;
                    }
                }
                return 0;
            }
        }

        [Display(Name = "NetWeight", ResourceType = typeof(InventoryText))]
        [DisplayFormat(DataFormatString = "{0:N3}", ApplyFormatInEditMode = true)]
        public double NetWeight
        {
            get
            {
                // Same fallback as Weight, reading NetWeight; the reflected value is also divided
                // by 1000.
                if (_NetWeight != 0)
                    return _NetWeight;
                else if (Qty != 0)
                {
                    var ob = itm;
                    if (ob != null)
                    {
                        if (ob is InvItem item)
                            return item._NetWeight * InvoiceQty;
                        var nw = ClientHelper.GetProperty(ob, "NetWeight");
                        if (nw != null)
                            return Convert.ToDouble(nw) / 1000 * InvoiceQty;
                    }
                }
                return 0;
            }
        }

        [Display(Name = "Volume", ResourceType = typeof(InventoryText))]
        public double Volume
        {
            get
            {
                // Same fallback pattern, but a reflected Volume is divided by 100, not 1000: 250
                // with InvoiceQty 2 gives 5.
                if (_Volume != 0)
                    return _Volume;
                else if (Qty != 0)
                {
                    var ob = itm;
                    if (ob != null)
                    {
                        if (ob is InvItem item)
                            return item._Volume * InvoiceQty;
                        var vol = ClientHelper.GetProperty(ob, "Volume");
                        if (vol != null)
                            return Convert.ToDouble(vol) / 100 * InvoiceQty;
                    }
                }
                return 0;
            }
        }

        [Display(Name = "InvoiceUnit", ResourceType = typeof(InvTransText))]
        [NoSQL]
        public string UnitStr
        {
            get
            {
               // An explicitly set string wins; otherwise _Unit 0 falls back to the inherited Unit
               // property, and any other value is named through the ItemUnit app enum.
               if( _UnitStr == null)
                   return (_Unit == 0 ? Unit : AppEnums.ItemUnit.ToString((int)_Unit));
                return _UnitStr;
            }
            set
            {
                // Assigning null clears the override so the getter reverts to _Unit, and it raises
                // no change notification; a non-null name is also mapped to its enum index and
                // stored in _Unit.
                _UnitStr = value;
                if( value != null)
                {
                    _Unit = (Torlatec.DataModel.ItemUnit)(byte)AppEnums.ItemUnit.IndexOf(value);
                    NotifyPropertyChanged("UnitStr"); 
                }
            }
        }

        [Display(Name = "InvoiceQty", ResourceType = typeof(InvTransText))]
        [NoSQL]
        public double InvoiceQty { get { return _MovementType == (byte)DCType.Debtor ? -_Qty : _Qty; } }

        [Display(Name = "VatPct", ResourceType = typeof(DCInvoiceText))]
        [NoSQL, JsonIgnore]
        public double VatPct { get { return _VatPct; } }

        [Display(Name = "PhotoBuffer", ResourceType = typeof(InventoryText))]
        public byte[] PhotoBuffer
        {
            get
            {
                return _docHelper?.LoadDocument();
            }
        }

        [Display(Name = "PhotoUrl", ResourceType = typeof(InventoryText))]
        public string PhotoUrl
        {
            get
            {
                return _docHelper?.WebUrl;
            }
        }

        [Price]
        [Display(Name = "InvoicePrice", ResourceType = typeof(InvTransText))]
        [NoSQL]
        public double InvoicePrice
        {
            get
            {
                // A zero base price returns 0 even when a currency price exists. With a currency
                // set, the currency price is used; either way _PriceVatPart is added, so _PriceCur
                // 80 with a VAT part of 20 gives 100.
                if (_Price == 0)
                    return 0;
                if (_Currency != 0)
                    return _PriceCur + _PriceVatPart;
                else
                    return _Price + _PriceVatPart;
            }
        }

        [Display(Name = "InvoiceTotal", ResourceType = typeof(InvTransText))]
        [NoSQL]
        public double InvoiceTotal { get { return _InvoiceTotal(); } }

        [Display(Name = "InvoiceNetAmount", ResourceType = typeof(InvTransText))]
        [NoSQL]
        public double InvoiceNetAmount { get { if(_Subtotal) return 0; return _MovementType == (byte)DCType.Debtor ? -_InvoiceNetAmount() : _InvoiceNetAmount(); } }

        [Display(Name = "VatAmount", ResourceType = typeof(DCInvoiceText))]
        [NoSQL, JsonIgnore]
        public double VatAmount
        {
            get
            {
                // Without a VAT percentage the VAT is 0. When the price already carries a VAT
                // part, VAT is the invoice total minus the net amount; otherwise it is computed
                // from the total and rounded, so a total of 200 at 25 % gives 50. Bit 128 of
                // _Flags is passed to GLVat.Round as its second argument.
                if (_VatPct == 0d)
                    return 0d;
                if (_PriceVatPart != 0d)
                    return InvoiceTotal - InvoiceNetAmount;
                return GLVat.Round(InvoiceTotal * _VatPct / 100, (_Flags & 128) != 0);
            }
        }

        [Display(Name = "AmountInclVat", ResourceType = typeof(DCInvoiceText))]
        [NoSQL, JsonIgnore]
        public double AmountInclVat
        {
            get
            {
                // No VAT percentage, or a price that already includes VAT, leaves the total
                // unchanged; otherwise a total of 200 at 25 % gives 200 * 125 / 100 = 250, rounded
                // by GLVat.Round with the same _Flags bit as VatAmount.
                if (_VatPct == 0d || _PriceVatPart != 0d)
                    return InvoiceTotal;
                return GLVat.Round(InvoiceTotal * (_VatPct + 100d) / 100, (_Flags & 128) != 0);
            }
        }

        [Display(Name = "QtyStr", ResourceType = typeof(DCOrderText))]
        [NoSQL]
        public string FormattedInvoiceQty
        {
            get
            {
                string format;
                // Cases 0 to 10 use literal format strings, and the default builds the same "n"
                // plus count form for larger values; with 2 decimals, 1234.5 formats as 1,234.50
                // under a culture that groups with commas.
                switch (_Decimals)
                {
                    case 0: format = "n0"; break;
                    case 1: format = "n1"; break;
                    case 2: format = "n2"; break;
                    case 3: format = "n3"; break;
                    case 4: format = "n4"; break;
                    case 5: format = "n5"; break;
                    case 6: format = "n6"; break;
                    case 7: format = "n7"; break;
                    case 8: format = "n8"; break;
                    case 9: format = "n9"; break;
                    case 10: format = "n10"; break;
                    default: format = "n" + _Decimals.ToString(); break;
                }
                return InvoiceQty.ToString(format);
            }
        }

        /// <summary>
        /// With a non-null rec, InvHeader must be non-null unless the line is an invisible BOM
        /// line, because the header totals are dereferenced. Calling this twice for the same line
        /// adds the line's amounts into the header twice.
        /// </summary>
        public void SetValues(InvItem rec, DCInvoiceClient InvHeader)
        {
            if (rec != null)
            {
                // Existing unit, text and item on the line are kept and only empty ones are filled
                // from the item, while decimals and the serial/batch mode are overwritten whenever
                // rec is given.
                if (_Unit == (byte)0)
                    _Unit = rec._Unit;
                _Decimals = rec._Decimals;

                // Invisible BOM lines add nothing to the header totals and keep their stored
                // measurement fields.
                if (!_InvisibleBOM)
                {
                    // Measurements use InvoiceQty, so a debtor line with negative _Qty gets
                    // positive totals; storing them also makes the getters above return them
                    // instead of recalculating.
                    var invoiceQty = InvoiceQty;
                    _Cartons = rec._Cartons * invoiceQty;
                    InvHeader._Cartons += _Cartons;
                    _Weight = rec._Weight * invoiceQty;
                    InvHeader._Weight += _Weight;
                    _Volume = rec._Volume * invoiceQty;
                    InvHeader._Volume += _Volume;
                    _NetWeight = rec._NetWeight * invoiceQty;
                    InvHeader._NetWeight += _NetWeight;
                }

                _SerialOrBatch = (byte)rec._SerialOrBatch;
                if (_Text == null)
                    _Text = rec._Name;
                if (Item == null)
                    _Item = rec._Item;
            }
        }

        [Display(Name = "UseSerialBatch", ResourceType = typeof(InventoryText))]
        [JsonIgnore]
        public string FormattedSerieBatchNumbers { get; set; }

        [JsonIgnore, NoSQL]
        public bool HasNote { get { return !string.IsNullOrEmpty(_Note); } set { NotifyPropertyChanged("HasNote"); } }

        /// <summary>
        /// An empty list returns null, and a null list throws on Count. Otherwise the localized
        /// batch or serial label is followed by ": " and then each number on its own line, so [A1,
        /// A2] gives the label, ": ", then A1 and A2 on separate lines.
        /// </summary>
        public static string PrepareSerieBatchNumbers(List<string> serieBatchNumbers, Localization locOb, int serialOrBatch)
        {
            if (serieBatchNumbers.Count == 0)
                return null;
            var batchOrSerial = locOb.Lookup(serialOrBatch == (int)ItemBatchSerialNo.BatchNumber ? "BatchNumber" : "SerialNumber");
            var builder = StringBuilderReuse.Create();
            builder.Append(batchOrSerial).Append(": ");
            foreach (var serieBatch in serieBatchNumbers)
            {
                builder.AppendLine().Append(serieBatch);
            }
            return builder.ToStringAndRelease();
        }

        [Display(Name = "ExpectedDate", ResourceType = typeof(InvTransText))]
        public DateTime? ExpectedDate { get { return ClientHelper.DateTestNull(_ExpectedDate); } }
        [Display(Name = "Remaining", ResourceType = typeof(InvTransText))]
        public double? Remaining { get { return ClientHelper.DoubleTestNull(_Remaining); } }
        [Display(Name = "QtyOrdered", ResourceType = typeof(InvTransText))]
        public double? QtyOrdered { get { return ClientHelper.DoubleTestNull(_QtyOrdered); } }
        [Display(Name = "QtyInvoiced", ResourceType = typeof(InvTransText))]
        public double? QtyInvoiced { get { return ClientHelper.DoubleTestNull(_QtyInvoiced); } }

        [JsonIgnore, NoSQL]
        [Display(Name = "YourItemNumber", ResourceType = typeof(InvTransText))]
        public string YourItemNumber { get { return _UserItemNumber; } }

        [JsonIgnore, NoSQL]
        [Display(Name = "OurItemNumber", ResourceType = typeof(InvTransText))]
        public string OurItemNumber { get { return _Item; } }

        [ForeignKey(ForeignKeyTable = typeof(InvUnitGroup))]
        [Display(Name = "UnitConversion", ResourceType = typeof(InventoryText))]
        public string UnitGroup { get { return _UnitGroup; } set { _UnitGroup = value; NotifyPropertyChanged("UnitGroup"); } }

        /// <summary>
        /// Resolves the unit conversion group named by _UnitGroup within this line's company.
        /// </summary>
        [JsonIgnore, Reporting]
        public InvUnitGroupClient UnitGroupRef { get { return ClientHelper.GetRefClient<InvUnitGroupClient>(CompanyId, typeof(InvUnitGroup), _UnitGroup); } }
    }

}
