/*
 * A client-side line of a debtor offer. It finds its parent offer through either a stored offer
 * number (_OrderNumber) or a row id (OrderRowId), and from that offer it reads the offer's name
 * and debtor account. It works out sales value, cost, margin and margin ratio from the inherited
 * amount and cost fields, and hands margin edits to the inherited price setters. Setters raise
 * change notices for the dependent read-only properties too, so that bound views refresh them. The
 * class derives straight from DCOrderLineClient, so it declares its own copies of members that the
 * other line clients get from DebtorCommonOrderLineClient.
 */
using System;
using Torlatec.DataModel;
using Torlatec.Common;
using Newtonsoft.Json;
using Torlatec.ClientTools;
using System.ComponentModel.DataAnnotations;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common.Utility;
using ZenmeTor.DebtorCreditor;

namespace Torlatec.ClientTools.DataModel
{
    [ClientTable(LabelKey = "OfferLine")]
    public class DebtorOfferLineClient : DCOrderLineClient, TorlatecChildEntity, TorlatecBaseEntity, TorlatecStreamableEntity, IDefaultValues
    {
        [Display(Name = "OfferNumber", ResourceType = typeof(DCOrderText)), Key, ForeignKey(ForeignKeyTable = typeof(DebtorOffer))]
        public Int32 OrderNumber
        {
            get
            {
                // The stored number wins. Only when it is 0 is the offer key looked up by row id
                // and converted, for example _OrderNumber 0 with OrderRowId 57 gives the key of
                // row 57 as an int, and a null key converts to 0.
                if (_OrderNumber != 0)
                    return _OrderNumber;
                if (OrderRowId != 0)
                    return Convert.ToInt32(ClientHelper.GetKey(CompanyId, typeof(DebtorOffer), OrderRowId));
                return 0;
            }
            set
            {
                // The number is stored before the lookup, so the getter returns it even when no
                // offer with that number exists.
                _OrderNumber = value;
                // The offer is force-loaded by the number's string form, and the row id changes
                // only when it is found, so an unknown number leaves the previous row id in place.
                var R = ClientHelper.GetRefForceLoad(CompanyId, typeof(DebtorOffer), NumberConvert.ToString(value));
                if (R != null)
                    _OrderRowId = R.RowId;
                // The event names the property "OrderNumber", not the display label
                // "OfferNumber".
                NotifyPropertyChanged("OrderNumber");
                // Name is derived from the parent offer, so it is announced whenever the offer
                // reference changes.
                NotifyPropertyChanged("Name");
            }
        }

        [Display(Name = "SalesValue", ResourceType = typeof(DCOrderText)), NoSQL]
        public double SalesValue
        {
            get
            {
                var sValue = _SalesValue;    // store local for multi-thread
                // A zero sales value falls back to the line amount, for example _SalesValue 0 and
                // _Amount 250 give 250.
                if (sValue == 0d)
                    return _Amount;
                else
                    return sValue;
            }
        }

        [Display(Name = "CostValue", ResourceType = typeof(DCOrderText)), NoSQL]
        public double CostValue { get { return costvalue(); } }

        [Display(Name = "Margin", ResourceType = typeof(DCInvoiceText)), NoSQL]
        public double Margin
        {
            // Margin is the sales value less the inherited cost, for example 250 - 180 = 70.
            // Assigning a margin is passed to the inherited setPriceOnMargin rather than stored.
            get { return SalesValue - costvalue(); }
            set { setPriceOnMargin(value); }
        }

        [Display(Name = "MarginRatio", ResourceType = typeof(DCInvoiceText)), NoSQL]
        public double MarginRatio
        {
            get
            {
                var s = SalesValue;
                // A zero sales value would divide by zero, so the ratio is reported as 0.
                if (s == 0d)
                    return 0d;
                // Percent of sales, rounded to two decimals, for example (250 - 180) * 100 / 250 =
                // 28.
                return Math.Round(((s - CostValue) * 100d) / s, 2);
            }
            set { setPriceOnRatio(value); }
        }

        [Display(Name = "Name", ResourceType = typeof(GLTableText)), NoSQL]
        public String Name
        {
            get
            {
                // Unlike OrderNumber, this getter tries the row id first and the stored number
                // second, and returns null when neither is set.
                if (OrderRowId != 0)
                    return ClientHelper.GetName(CompanyId, typeof(DebtorOffer), OrderRowId);
                if (_OrderNumber != 0)
                    return ClientHelper.GetName(CompanyId, typeof(DebtorOffer), NumberConvert.ToString(_OrderNumber));
                return null;
            }
        }

        [Display(Name = "DAccount", ResourceType = typeof(DCOrderText)),ForeignKey(ForeignKeyTable = typeof(Debtor)), NoSQL]
        public string Account
        {
            get
            {
                IdKey idKey;
                // The offer is force-loaded, by row id when known and otherwise by number, so that
                // its debtor account can be read.
                if (OrderRowId != 0)
                    idKey = ClientHelper.GetRefForceLoad(CompanyId, typeof(DebtorOffer), OrderRowId);
                else if (_OrderNumber != 0)
                    idKey = ClientHelper.GetRefForceLoad(CompanyId, typeof(DebtorOffer), NumberConvert.ToString(_OrderNumber));
                else
                    return null;
                // Null when the lookup found nothing or the reference is not a DCOrder.
                return (idKey as DCOrder)?._DCAccount;
            }
        }

        [Display(Name = "RevenueAccount", ResourceType = typeof(DCOrderText))]
        [ForeignKey(ForeignKeyTable = typeof(GLAccount))]
        public string PostingAccount
        {
            set
            {
               _PostingAccount = value;
               NotifyPropertyChanged("PostingAccount");
            }
            get { return _PostingAccount; }
        }

        [Display(Name = "ItemNumber", ResourceType = typeof(DCOrderText))]
        [ForeignKey(ForeignKeyTable = typeof(InvItem), CacheFilter = typeof(InvItemSalesCacheFilter))]
        public override string Item
        {
            set
            {
                // Assigning the same item again does nothing and raises no notices.
                if (_Item == value)
                    return;
                _Item = value;
                NotifyPropertyChanged("Item");
                // Decimals is announced with Item so that bindings read it again after the item
                // changes.
                NotifyPropertyChanged("Decimals");
            }
            get { return _Item; }
        }

        [Display(Name = "PurchaseAccount", ResourceType = typeof(InventoryText))]
        [ForeignKey(ForeignKeyTable = typeof(Creditor))]
        public string PurchaseAccount
        {
            set
            {
                _PurchaseAccount = value;
                NotifyPropertyChanged("PurchaseAccount");
                // PurchaseName is looked up from _PurchaseAccount, so it is announced with it.
                NotifyPropertyChanged("PurchaseName");
            }
            get { return _PurchaseAccount; }
        }

        [Display(Name = "Purchaser", ResourceType = typeof(InventoryText)), NoSQL]
        public string PurchaseName { get { return ClientHelper.GetName(CompanyId, typeof(Creditor), _PurchaseAccount); } }

        [Display(Name = "Employee", ResourceType = typeof(ProjectTransClientText)), ForeignKey(ForeignKeyTable = typeof(Employee))]
        public string Employee
        {
            get { return _Employee; }
            set
            {
                // Keys that KeyEqual treats as equal are ignored, so no notices are raised for
                // them.
                if (ClientHelper.KeyEqual(_Employee, value))
                    return;
                _Employee = value;
                NotifyPropertyChanged("Employee");
                NotifyPropertyChanged("EmployeeName");
            }
        }

        [Display(Name = "EmployeeName", ResourceType = typeof(ProjectTransClientText)), NoSQL]
        public string EmployeeName { get { return ClientHelper.GetName(CompanyId, typeof(Employee), _Employee); } }

        /// <summary>
        /// Backing store for CustomerItemNumber. No other shown code reads it.
        /// </summary>
        private string customerItemNumber;

        [Display(Name = "Number", ResourceType = typeof(InvItemAccountNameText))]
        public string CustomerItemNumber
        {
            get { return customerItemNumber; }
            set
            {
                customerItemNumber = value;
                NotifyPropertyChanged("CustomerItemNumber");
            }
        }

        [JsonIgnore, Reporting]
        public CreditorClient PurchaseAccountRef { get {return _PurchaseAccountRef;} }

        [JsonIgnore, Reporting]
        public DebtorOfferClient Offer
        {
            get
            {
                // Same order as Name: row id first, then number, otherwise null.
                if (OrderRowId != 0)
                    return ClientHelper.GetRefClient<DebtorOfferClient>(CompanyId, typeof(DebtorOffer), OrderRowId);
                if (_OrderNumber != 0)                    
                    return ClientHelper.GetRefClient<DebtorOfferClient>(CompanyId, typeof(DebtorOffer), NumberConvert.ToString(_OrderNumber));
                return null;
            }
        }

        public override byte __DCType()
        {
            // Fixed type code for this line kind. The other line clients shown return 1, 5 and 6.
            return (byte)3;
        }

        public System.Type BaseEntityType()
        {
            // Server entity type that this client line maps to.
            return typeof(Torlatec.DataModel.DebtorOfferLine);
        }

        public System.Type GetMaster()
        {
            // Client type of the master record that owns these lines.
            return typeof(DebtorOfferClient);
        }

        public void OnInit(DefaultValuesFiller parm)
        {
            // No defaults are set on init.
            return;
        }

        public void PostImport(DefaultValuesFiller parm)
        {
            // After import only the inherited setImport runs. Unlike DebtorCommonOrderLineClient,
            // no storage default is taken from the company.
            setImport();
        }
    }

}
