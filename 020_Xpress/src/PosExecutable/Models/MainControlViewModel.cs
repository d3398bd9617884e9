/*
 * Holds the whole state of the point-of-sale screen as one bindable view model: the current debtor
 * and order, the cart lines, payment records and the totals derived from them, item search and
 * ranking, the quick-item bar, which main grid is visible, theme and UI language, and the card
 * terminal adapters. Most properties raise PropertyChanged only when the value really changes, so
 * WPF bindings refresh only then. Assigning OrderLines routes both collection changes and the
 * RecalculateRequested event to one handler, which recomputes totals, switches the card terminal
 * on or off and rechecks the debtor's credit limit. The item grid is filtered and sorted through
 * SearchRank, which runs again on each SearchString change. PaymentRecords must be assigned before
 * order lines change, because that recalculation reads it without a null check.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Torlatec.ClientTools.DataModel;
using System.Runtime.CompilerServices;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Torlatec.Common;
using Xpress.Models;
using System.Windows;
using System.Collections.Specialized;
using Xpress.Util;
using System.Windows.Data;
using Torlatec.DataModel;
using Elvelix.Interfaces.Payment;
using MaterialDesignThemes.Wpf;
using Xpress.Controls.Payment;
using System.Threading;
using System.Net.Http.Json;
using System.Globalization;
using Ixdara.Psdk.Core;
using PosExecutable.Controls;
using Xpress.Config;
using PrinterApiLibary;

namespace PosExecutable.Models
{


    /// <summary>
    /// Aðalkubbur af forritinu. Inniheldur property fyrir allar þær upplýsingar sem forritið þarf til að virka.
    /// </summary>
    public class MainControlViewModel : INotifyPropertyChanged
    {

        /// <summary>
        /// Static, so one instance is shared by every view model; PopulatePaymentConfigs creates it
        /// once and skips creation while it is non-null.
        /// </summary>
        public static TerminalViewModel? PsdkTerminal { get; set; }
        public Xpress.Controls.Payment.GiftToWallet? MyGiftToWallet { get; set; }
        private List<GiftCard> _giftCards = new List<GiftCard>();
        private List<G2WCard> _g2WCards = new List<G2WCard>();
        private IEnumerable<EmployeeClient> _employees;
        private EmployeeClient _activeEmployee;
        private IEnumerable<DebtorClient> _debtors;
        private DebtorClient _debtor;
        public DCOrder order { get { return _order; } }
        private ICollectionView mainItems;
        private ICollectionView mainVarItems;
        private ObservableCollection<XpressOrderLine> _orderLines;
        private ObservableCollection<PaymentRecord> _paymentRecords;
        private DebtorOrderClient _order;
        private bool _isSalesLogOpen;
        private bool _IsLoading;
        private bool _CleanSlate;
        private bool _paymentOrdersIsOpen;
        private IEnumerable<ContactClient> _contacts;
        private ICollectionView mainContacts;
        private bool splashGridVisible = true;
        /// <summary>
        /// Payment services by key. GetCurrentTerminal reads only the "CardTerminal" entry, and
        /// PopulatePaymentConfigs fills that entry only for the older Verifone Android terminal
        /// type.
        /// </summary>
        public Dictionary<string, IPaymentService> PaymentAdapters { get; } = new Dictionary<string, IPaymentService>();
        /// <summary>
        /// Result of the last credit-limit check in RecalculateDebtorBalance; the public
        /// IsDebtorBalanceOK property wraps it and notifies bindings.
        /// </summary>
        public bool _isDebtorBalanceOK;
        /// <summary>
        /// Set to true once a debtor is assigned while an order exists. RecalculateDebtorBalance
        /// shows the over-limit message only when this flag and _DebtorNotEmpty are both true.
        /// </summary>
        public bool _NotInStartup = false;
        /// <summary>
        /// Set to true alongside _NotInStartup when a debtor is attached to an order, and cleared
        /// by RecalculateDebtorBalance when the debtor is null.
        /// </summary>
        public bool _DebtorNotEmpty = false;
        private bool _isUserActive;
        /// <summary>
        /// Used by KontaktarOgKumpanar to read the Contact cache, or to load that cache when it is
        /// not yet present.
        /// </summary>
        public ZenmeTor.System.CrudAPI apinn;
        private PayCommand payCommand;
        private List<VolumePricing> _PricingRules;
        /// <summary>
        /// Rank that Filter treats as "hide". Because it is int.MaxValue, any row that still
        /// reaches the comparer with this rank sorts after every real match.
        /// </summary>
        private const int NoMatch = int.MaxValue;
        public ReceiptType receiptType;
        public string email;
        private TextBox focused;
        private bool _isDarkTheme;
        /// <summary>
        /// Search text that SearchRank reads on every call, so filtering and sorting always use the
        /// current value.
        /// </summary>
        private string searchString;
        private double _orderLineTotal;
        private double _remainingPayment;
        private double _orderVatTotal;
        private int _toPay;
        private double _totalPaid;
        private bool _PaidWithCurr;
        private IEnumerable<Torlatec.ClientTools.DataModel.ExchangeRateClient> exchangeRates;
        private ObservableCollection<OrderWithLines> _savedOrders;
        private ObservableCollection<SaleWithLines> _savedInvoices;
        private double _orderDiscountTotal;
        private double _orderLineTotalNoDisc;
        private bool _debtorIsEditable;
        private bool _debtorNameIsEditable;
        private bool _debtorIsVerified;
        private string _debtorAccount;
        private double _paidAmount;
        private List<QuickItem> _currQuickItems = new List<QuickItem>();
        private ObservableCollection<QuickItem> _quickItemBarItems = new ObservableCollection<QuickItem>();
        private ObservableCollection<Category> _quickCategories = new ObservableCollection<Category>();
        /// <summary>
        /// Read by the commission math in OnOrderLineCollectionChanged and by the default-account
        /// check in RecalculateDebtorBalance.
        /// </summary>
        private PosConfig config;
        private ComputerList computerList;
        private BranchConfig branchConfig;
        private Currencies currentCurrency;
        private bool isSettingsDrawerOpen;
        private bool editGridVisible;
        private bool posGridVisible;
        private bool loginGridVisible;
        private string activeSettingsPanel;
        private bool _paymentCardIsExtended = false;
        private double amountOverLimit;
        private string debtorMessage;
        private int _advancedSettlementTotal;
        private bool _isNormalLook;
        private bool _isNormalLookVar = false;
        private bool _isQuickItemsLook = false;
        private bool _language = false;
        private CreditNote _isCreditNote;
        private Category _currCategory;
        private bool _quickItemsIsEdited = false;
        private bool _paymentShow;
        private bool _debShow;
        private string _apiUser;
        private string _PPTransRefNum;
        public IEnumerable<ContactClient> AllContacts { get; set; }
        public List<Torlatec.ClientTools.DataModel.InvItemClient> AllItems { get; set; }
        public IEnumerable<InvVariantDetailClient> AllVariantItems { get; set; }
        public List<Torlatec.ClientTools.DataModel.InvItemClient> FilteredItems { get; set; }
        /// <summary>
        /// Reused list. KontaktarOgKumpanar clears and refills it, and LoadContacts then wraps it
        /// as the source of MainContacts.
        /// </summary>
        private List<Torlatec.DataModel.Contact> kontaktar = new List<Torlatec.DataModel.Contact>();
        public List<Torlatec.DataModel.InvVariantDetail> afbrigdivorunnar = new List<Torlatec.DataModel.InvVariantDetail>();

        /// <summary>
        /// Creates the pay command with a back-reference to this model, plus empty saved-order and
        /// saved-invoice collections. OrderLines and PaymentRecords are not created here and stay
        /// null until they are assigned.
        /// </summary>
        public MainControlViewModel()
        {
            this.PayCommand = new PayCommand(this);
            this.SavedInvoices = new ObservableCollection<SaleWithLines>();
            this.SavedOrders = new ObservableCollection<OrderWithLines>();
        }

        public Currencies CurrentCurrency
        {
            get
            {
                return this.currentCurrency;
            }
            set
            {
                if (value == this.currentCurrency)
                    return;
                this.currentCurrency = value;
                this.OnPropertyChanged(nameof(CurrentCurrency));
            }
        }

        /// <summary>
        /// Skuldari
        /// </summary>
        /// 
        public DebtorClient Debtor
        {
            get
            {
                return this._debtor;
            }
            set
            {
                // The credit check runs first with the new debtor. It runs before _NotInStartup
                // and _DebtorNotEmpty are set below, so a debtor assigned on an order for the
                // first time gets any over-limit message only at the next recalculation.
                if (Equals(value, this._debtor))
                    return;
                this._debtor = value;
                this.RecalculateDebtorBalance();
                this.DebtorIsEditable = false;

                // Only with an open order is the debtor made the order's master and the active
                // employee's key written onto the order, so ActiveEmployee must be set by then.
                if (this._order != null)
                {
                    this._order.SetMaster((TorlatecBaseEntity)this._debtor);
                    this._order.Employee = this.ActiveEmployee.KeyStr;

                    this.DebtorAccount = this._debtor?.Account;
                    _NotInStartup = true;
                    _DebtorNotEmpty = true;
                }
                // Contacts load only for debtors with a positive RowId. The load is asynchronous,
                // so MainContacts updates after this setter has already returned.
                if (_debtor != null && _debtor.RowId > 0)
                {
                    LoadContacts(_debtor);
                }
                this.OnPropertyChanged(nameof(Debtor));

            }
        }

        /// <summary>
        /// Captures the debtor before the possible await of LoadCache. If Debtor changes while the
        /// cache loads, it returns without touching kontaktar; otherwise it refills kontaktar with
        /// the cached contacts whose _DCAccount equals the debtor's account. Callers read kontaktar
        /// rather than the returned value, which is null on both paths.
        /// </summary>
        private async Task<IEnumerable<Contact>> KontaktarOgKumpanar()
        {
            var debtor = _debtor;
            var Cache = apinn.GetCache((typeof(Contact)));
            if (Cache == null)
                Cache = await apinn.LoadCache(typeof(Contact));
            if (!ReferenceEquals(debtor, _debtor))
                return null;

            kontaktar.Clear();
            foreach (Contact ct in Cache.GetNotNullArray)
            {
                if (ct._DCAccount == debtor.Account)
                    kontaktar.Add(ct);
            }
            return null;
        }

        /// <summary>
        /// Being async void, it must catch its own exceptions; any failure is logged and nothing
        /// else happens. After the await it checks again that the debtor is still current, so a
        /// slow load for an earlier debtor cannot replace the contacts of a newer one. Each
        /// successful run builds a fresh collection view over kontaktar.
        /// </summary>
        private async void LoadContacts(DebtorClient debtor)
        {
            try
            {
                await KontaktarOgKumpanar();
                if (ReferenceEquals(debtor, _debtor))
                    MainContacts = new CollectionViewSource() { Source = kontaktar }.View;
            }
            catch (Exception err)
            {
                Helpers.Globals.log4j?.Log("KontaktarOgKumpanar: " + err.Message, 100, true);
            }
        }
        public bool IsDebtorBalanceOK
        {
            get
            {
                return this._isDebtorBalanceOK;
            }
            set
            {
                if (Equals(value, this._isDebtorBalanceOK))
                    return;
                this._isDebtorBalanceOK = value;
                this.OnPropertyChanged(nameof(IsDebtorBalanceOK));
            }
        }
        /// <summary>
        /// Sets IsDebtorBalanceOK and DebtorMessage. With no debtor the balance counts as not OK
        /// and the message is left unchanged. Otherwise the message is set only when all of these
        /// hold: the check failed, both startup flags are set, the debtor is not the configured
        /// default account, the order total is positive, and the payment term is missing or has a
        /// non-default _PaymentMethod. In every other case the message is cleared.
        /// </summary>
        private void RecalculateDebtorBalance()
        {
            if (this.Debtor == null)
            {
                this.IsDebtorBalanceOK = false;
                _DebtorNotEmpty = false;
                return;
            }

            // Worked example: Balance 10000, OrderLineTotal 5000, PaidAmount 0 and CreditMax 12000
            // give 15000, which is more than 12000, so the check fails. The same figures with
            // PaidAmount 4000 give 11000 and pass.
            this.IsDebtorBalanceOK = this.Debtor.Balance + this.OrderLineTotal - this.PaidAmount <= this.Debtor.CreditMax;

            // If PaymentTermCache is null, or the debtor's Payment key is not found, the term is
            // null, and a null term counts as a case that shows the message.
            var PayTermClient = (PaymentTermClient)PaymentTermCache?.Get(Debtor.Payment);

            if (this.IsDebtorBalanceOK == false && _NotInStartup && _DebtorNotEmpty && this.Debtor.Account != this.config.DefaultAccount && this.OrderLineTotal > 0)
            {
                if (PayTermClient == null || PayTermClient._PaymentMethod != default)
                {
                    // The amount shown is Balance + OrderLineTotal − CreditMax. With the example
                    // figures that is 10000 + 5000 − 12000 = 3000, which appears as "Upphæð er
                    // 3000kr yfir lánamarki.".
                    DebtorMessage = "Upphæð er " + (this.Debtor.Balance + this.OrderLineTotal - this.Debtor.CreditMax).ToString() + "kr yfir lánamarki.";
                    return;
                }
            }

            DebtorMessage = "";
        }





        public string DebtorMessage
        {
            get
            {
                return this.debtorMessage;
            }
            set
            {
                if (value == this.debtorMessage)
                    return;
                this.debtorMessage = value;
                this.OnPropertyChanged(nameof(DebtorMessage));
            }
        }

        public int AdvancedSettlementTotal
        {
            get
            {
                return this._advancedSettlementTotal;
            }
            set
            {
                if (value == this._advancedSettlementTotal)
                    return;
                this._advancedSettlementTotal = value;
                this.OnPropertyChanged(nameof(AdvancedSettlementTotal));
            }
        }

        public double AmountOverLimit
        {
            get
            {
                return this.amountOverLimit;
            }
            set
            {
                if (value.Equals(this.amountOverLimit))
                    return;
                this.amountOverLimit = value;
                this.OnPropertyChanged(nameof(AmountOverLimit));
            }
        }

        public ObservableCollection<OrderWithLines> SavedOrders
        {
            get
            {
                return this._savedOrders;
            }
            set
            {
                if (Equals(value, this._savedOrders))
                    return;
                this._savedOrders = value;
                this.OnPropertyChanged(nameof(SavedOrders));
            }
        }

        public ObservableCollection<SaleWithLines> SavedInvoices
        {
            get
            {
                return this._savedInvoices;
            }
            set
            {
                if (Equals(value, this._savedInvoices))
                    return;
                this._savedInvoices = value;
                this.OnPropertyChanged(nameof(SavedInvoices));
            }
        }

        /// <summary>
        /// "verið að eiga við pöntunina"
        /// </summary>
        public DebtorOrderClient? Order
        {
            get
            {
                return this._order;
            }
            set
            {
                if (Equals(value, this._order))
                    return;
                this._order = value;
                this.OnPropertyChanged(nameof(Order));
            }
        }

        public bool PaymentOrdersIsOpen
        {
            get
            {
                return this._paymentOrdersIsOpen;
            }
            set
            {
                if (value == this._paymentOrdersIsOpen)
                    return;
                this._paymentOrdersIsOpen = value;
                this.OnPropertyChanged(nameof(PaymentOrdersIsOpen));
            }
        }

        /// <summary>
        /// Reglurnar fyrir magnánsafsláttinn.
        /// </summary>
        public List<VolumePricing> PricingRules
        {
            get
            {
                return this._PricingRules;
            }
            set
            {
                if (Equals(value, this._PricingRules))
                    return;
                this._PricingRules = value;
                this.OnPropertyChanged(nameof(PricingRules));
            }
        }

        public bool PaymentCardIsExtended
        {
            get
            {
                return this._paymentCardIsExtended;
            }
            set
            {
                if (value == this._paymentCardIsExtended)
                    return;
                this._paymentCardIsExtended = value;
                this.OnPropertyChanged(nameof(PaymentCardIsExtended));
            }
        }

        /// <summary>
        /// Færsluskrá
        /// </summary>
        public ObservableCollection<PaymentRecord> PaymentRecords
        {
            get
            {
                return this._paymentRecords;
            }
            set
            {
                if (Equals(value, this._paymentRecords))
                    return;
                this._paymentRecords = value;
                this.OnPropertyChanged(nameof(PaymentRecords));
            }
        }

        /// <summary>
        /// Vörulínur í körfu
        /// </summary>
        public ObservableCollection<XpressOrderLine> OrderLines
        {
            get
            {
                return this._orderLines;
            }
            set
            {
                if (Equals(value, this._orderLines))
                    return;
                // The handlers are removed from the old collection before the swap, so at any time
                // only one collection and one RecalculateRequested subscription drive the handler.
                // Setting null leaves both unsubscribed.
                if (this._orderLines != null)
                {
                    this._orderLines.CollectionChanged -= new NotifyCollectionChangedEventHandler(this.OnOrderLineCollectionChanged);
                    this.RecalculateRequested -= new EventHandler(this.OnOrderLineCollectionChanged);
                }
                this._orderLines = value;
                if (this._orderLines != null)
                {
                    this.OrderLines.CollectionChanged += new NotifyCollectionChangedEventHandler(this.OnOrderLineCollectionChanged);
                    this.RecalculateRequested += new EventHandler(this.OnOrderLineCollectionChanged);
                }
                // Forces an immediate recalculation for the new lines. When the value is null
                // there is no subscriber, so only the debtor balance check runs.
                this.RequestRecalculate();
                this.OnPropertyChanged(nameof(OrderLines));
            }
        }

        /// <summary>
        /// Rebuilds every derived total from OrderLines and PaymentRecords, in this order: the
        /// undiscounted sum, the rounded order total plus any currency commission, VAT, the amount
        /// paid converted to ISK, the discount, and the remainder still owed. It then turns the
        /// card terminal on or off and rechecks the debtor's credit.
        /// </summary>
        private void OnOrderLineCollectionChanged(object? sender, EventArgs e)
        {
            // Without a config the defaults are no fixed fee and a multiplier of 1, so a currency
            // payment leaves the total unchanged.
            double CurrencyCommissionFixed = 0;
            double CurrencyCommissionPercent = 1;
            if (this.config != null)
            {
                CurrencyCommissionFixed = this.Config.CurrencyCommissionFixed;
                CurrencyCommissionPercent = (100 + this.Config.CurrencyCommissionPercent) / 100;
            }
            // Price × Qty for each line, before any discount.
            this.OrderLineTotalNoDisc = this.OrderLines.Sum(o => o.Price * o.Qty);
            // Starts from zero and adds each line's Total rounded half away from zero to a whole
            // amount. For example, lines of 99.5 and 100.4 give 100 + 100 = 200. Each assignment
            // passes through the setter, which also sets RemainingPayment to the running total.
            this.OrderLineTotal = 0;
            foreach (XpressOrderLine orderLine in this.OrderLines )
            {
                this.OrderLineTotal = this.OrderLineTotal + System.Convert.ToInt32(Math.Round(orderLine.Total, MidpointRounding.AwayFromZero));
            }

            // The fixed fee is added first and the sum is then scaled. For example, a total of
            // 10000, a fixed fee of 500 and a multiplier of 1.03 give (500 + 10000) × 1.03 =
            // 10815.
            if (PaidWithCurr)
                this.OrderLineTotal = (CurrencyCommissionFixed + this.OrderLineTotal) * (CurrencyCommissionPercent);
            // Uses the VAT calculation on MainLayout._singleton, so the main layout must already
            // exist before lines change.
            this.OrderVatTotal = this.OrderLines.Sum<XpressOrderLine>(new Func<XpressOrderLine, double>(MainLayout._singleton.GetVatForLine));
            // Non-ISK records are converted through CurrencyCalculator and then cut to whole
            // amounts by Convert.ToInt32, which rounds halves to even. ISK records are added as
            // they are. When every record is in ISK, a plain sum is used.
            if (this.PaymentRecords.Any<PaymentRecord>(o => o.Currency != Currencies.ISK))
            {
                this.TotalPaid = 0;
                foreach (PaymentRecord paymentRecord in this.PaymentRecords)
                {
                    if (paymentRecord.Currency != Currencies.ISK)
                        this.TotalPaid += System.Convert.ToInt32(this.CurrencyCalculator.GetIsk(paymentRecord.Currency, paymentRecord.Amount));
                    else
                        this.TotalPaid += paymentRecord.Amount;
                }
            }
            else
                this.TotalPaid = this.PaymentRecords.Sum<PaymentRecord>(o => o.Amount);
            // With a currency commission the total includes the fee, so this can be negative. With
            // no discount, a base of 10000 and a commission total of 10815 give 10000 − 10815 =
            // −815.
            this.OrderDiscountTotal = this.OrderLineTotalNoDisc - this.OrderLineTotal;
            // The OrderLineTotal setter has just set RemainingPayment to the new total, so
            // subtracting the amount paid leaves what is still owed. A total of 200 with 50 paid
            // gives 150, and ToPay becomes 150.
            this.RemainingPayment -= this.TotalPaid;
            this.ToPay = System.Convert.ToInt32(Math.Round(this.RemainingPayment, MidpointRounding.AwayFromZero));
            //Deactivating card terminal.
            if (this.OrderLines.Count > 0)
            {
                this.GetCurrentTerminal()?.ActivateTerminal();
            }
            else
            {
                this.GetCurrentTerminal()?.DeactivateTerminal();
            }
            this.RecalculateDebtorBalance();
        }

        public double OrderDiscountTotal
        {
            get
            {
                return this._orderDiscountTotal;
            }
            set
            {
                if (value.Equals(this._orderDiscountTotal))
                    return;
                this._orderDiscountTotal = value;
                this.OnPropertyChanged(nameof(OrderDiscountTotal));
            }
        }

        public double OrderLineTotal
        {
            get
            {
                return this._orderLineTotal;
            }
            set
            {
                // The incoming raw value is compared with the stored value, which is already
                // rounded. Both the stored total and RemainingPayment receive the total rounded
                // half away from zero, so 10815.5 becomes 10816.
                if (value.Equals(this._orderLineTotal))
                    return;
                this._orderLineTotal = Math.Round(value, MidpointRounding.AwayFromZero);
                this.RemainingPayment = Math.Round(value, MidpointRounding.AwayFromZero);
                this.OnPropertyChanged(nameof(OrderLineTotal));
            }
        }

        public double getStartingAmount()
        {
            double CurrencyCommissionFixed = this.Config.CurrencyCommissionFixed;
            double CurrencyCommissionPercent = (100 + this.Config.CurrencyCommissionPercent) / 100;
            // This rebuilds the total from the undiscounted sum minus discounts. When PaidWithCurr
            // is set the discount total already reflects the commission. Convert.ToInt32 rounds
            // halves to even.
            if (PaidWithCurr)
                return System.Convert.ToInt32(this.OrderLineTotalNoDisc - this.OrderDiscountTotal);
            // Example: an undiscounted sum of 1000 with a discount total of 150 returns 850.
            return System.Convert.ToInt32(this.OrderLineTotalNoDisc - this.OrderDiscountTotal);
        }

        /// <summary>
        /// RecalculateDebtorBalance subtracts this amount from the debtor's balance plus the order
        /// total when it checks the credit limit.
        /// </summary>
        public double PaidAmount
        {
            get
            {
                return this._paidAmount;
            }
            set
            {
                if (value.Equals(this._paidAmount))
                    return;
                this._paidAmount = value;
                // On each change, the current GetToPay() value is subtracted from
                // RemainingPayment.
                this.RemainingPayment -= (double)this.GetToPay();
                this.OnPropertyChanged(nameof(PaidAmount));
            }
        }

        /// <summary>
        /// When ToPay is zero, falls back to RemainingPayment rounded half away from zero. For
        /// example, ToPay 0 with RemainingPayment 149.5 returns 150.
        /// </summary>
        public int GetToPay()
        {
            if (ToPay == 0) return System.Convert.ToInt32(Math.Round(RemainingPayment, MidpointRounding.AwayFromZero));
            return ToPay;
        }

        public double OrderVatTotal
        {
            get
            {
                return this._orderVatTotal;
            }
            set
            {
                if (value.Equals(this._orderVatTotal))
                    return;
                this._orderVatTotal = value;
                this.OnPropertyChanged(nameof(OrderVatTotal));
            }
        }

        public double TotalPaid
        {
            get
            {
                return this._totalPaid;
            }
            set
            {
                if (value.Equals(this._totalPaid))
                    return;
                this._totalPaid = value;
                this.OnPropertyChanged(nameof(TotalPaid));
            }
        }

        public int ToPay
        {
            get
            {
                return this._toPay;
            }
            // There is no equality check, so setting the same value again still notifies bindings.
            set
            {
                this._toPay = value;
                this.OnPropertyChanged(nameof(ToPay));
            }
        }

        /// <summary>
        /// Get-only and always the same list instance. Callers add to it directly, and those
        /// changes raise no notification.
        /// </summary>
        public List<GiftCard> GiftCards
        {
            get
            {
                return this._giftCards;
            }
        }
        public List<G2WCard> G2WCards
        {
            get
            {
                return this._g2WCards;
            }
        }

        /// <summary>
        /// Gjaldmiðlar
        /// </summary>
        public IEnumerable<Torlatec.ClientTools.DataModel.ExchangeRateClient> ExchangeRates
        {
            get
            {
                return this.exchangeRates;
            }
            set
            {
                if (Equals(value, this.exchangeRates))
                    return;
                this.exchangeRates = value;
                this.OnPropertyChanged(nameof(ExchangeRates));
            }
        }

        /// <summary>
        /// Starfsmenn
        /// </summary>
        public IEnumerable<EmployeeClient> Employees
        {
            get
            {
                return this._employees;
            }
            set
            {
                if (Equals(value, this._employees))
                    return;
                this._employees = value;
                this.OnPropertyChanged(nameof(Employees));
            }
        }

        /// <summary>
        /// Starfsmaðurinn sem er að afgreiða vörurnar
        /// </summary>
        public EmployeeClient ActiveEmployee
        {
            get
            {
                return this._activeEmployee;
            }
            set
            {
                if (Equals(value, this._activeEmployee))
                    return;
                this._activeEmployee = value;
                this.OnPropertyChanged(nameof(ActiveEmployee));
            }
        }

        /// <summary>
        /// Skuldarar
        /// </summary>
        public IEnumerable<Torlatec.ClientTools.DataModel.DebtorClient> Debtors
        {
            get
            {
                return this._debtors;
            }
            set
            {
                if (Equals(value, this._debtors))
                    return;
                this._debtors = value;
                this.OnPropertyChanged(nameof(Debtors));
            }
        }

        public IEnumerable<ContactClient> Contacts
        {
            get
            {
                return this._contacts;
            }
            set
            {
                if (Equals(value, this._contacts))
                    return;
                this._contacts = value;
                this.OnPropertyChanged(nameof(Contacts));
            }
        }
        public ICollectionView MainContacts
        {
            get
            {
                return this.mainContacts;
            }
            set
            {
                // A filter is attached only to the first view ever assigned, when the field is
                // still null. Later views built by LoadContacts get no filter from here.
                // contactsFilter returns true for every row.
                if (value != null && this.mainContacts == null)
                    value.Filter = value.Filter + new Predicate<object>(contactsFilter);
                if (Equals(value, this.mainContacts))
                    return;
                this.mainContacts = value;
                this.OnPropertyChanged(nameof(MainContacts));
            }
        }
        private bool contactsFilter(object obj)
        {
            _ = (ContactClient)obj;
            return true;
        }

        public TextBox Focused
        {
            get
            {
                return this.focused;
            }
            set
            {
                if (Equals(value, this.focused))
                    return;
                this.focused = value;
                this.OnPropertyChanged(nameof(Focused));
            }
        }

        public bool PaidWithCurr
        {
            get
            {
                return this._PaidWithCurr;
            }
            set
            {
                if (Equals(value, this._PaidWithCurr))
                    return;
                this._PaidWithCurr = value;
                this.OnPropertyChanged(nameof(PaidWithCurr));
            }
        }

        public PayCommand PayCommand
        {
            get
            {
                return this.payCommand;
            }
            set
            {
                if (Equals(value, this.payCommand))
                    return;
                this.payCommand = value;
                this.OnPropertyChanged(nameof(PayCommand));
            }
        }

        /// <summary>
        /// Vörurnar í gridinu
        /// </summary>
        public ICollectionView MainItems
        {
            get
            {
                return this.mainItems;
            }
            set
            {
                // As with contacts, only the first view assigned receives the Filter predicate.
                if (value != null && this.mainItems == null)
                    value.Filter = new Predicate<object>(this.Filter);

                // Runs before the equality check, so any ListCollectionView passed in, even the
                // current one, gets ranking-based sorting unless it already has a
                // SearchRankComparer.
                if (value is ListCollectionView listView
                    && !(listView.CustomSort is SearchRankComparer))
                {
                    listView.CustomSort = new SearchRankComparer(this.SearchRank);
                }



                if (Equals(value, this.mainItems))
                    return;
                this.mainItems = value;
                this.OnPropertyChanged(nameof(MainItems));
                // Bindings on the quick-item bar and categories are told to refresh along with the
                // item view.
                this.OnPropertyChanged(nameof(QuickItemBarItems));
                this.OnPropertyChanged(nameof(QuickCategories));
            }
        }

        public ICollectionView MainVarItems
        {
            get
            {
                return this.mainVarItems;
            }
            set
            {
                if (Equals(value, this.mainVarItems))
                    return;
                this.mainVarItems = value;
                this.OnPropertyChanged(nameof(MainVarItems));
            }
        }

        /// <summary>
        /// A null or empty haystack never matches. Tokens are never empty, because SearchRank
        /// splits with RemoveEmptyEntries.
        /// </summary>
        private static bool ContainsCI(string? haystack, string token)
        {
            return !string.IsNullOrEmpty(haystack)
                && haystack.IndexOf(token, StringComparison.InvariantCultureIgnoreCase) >= 0;
        }

        private static bool StartsWithCI(string? haystack, string token)
        {
            return !string.IsNullOrEmpty(haystack)
                && haystack.StartsWith(token, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Keeps only the digit characters: "12-34 5" becomes "12345". Input with no digits, or
        /// null input, gives "".
        /// </summary>
        private static string DigitsOnly(string? s)
        {
            if (string.IsNullOrEmpty(s)) return "";
            var digits = s.Where(char.IsDigit).ToArray();
            return digits.Length == 0 ? "" : new string(digits);
        }

        /// <summary>
        /// Compares the EAN with its separators removed against a digits-only search term. An empty
        /// or null EAN never matches.
        /// </summary>
        private static bool EanEquals(string? ean, string termDigits)
        {
            if (string.IsNullOrEmpty(ean)) return false;
            return DigitsOnly(ean) == termDigits;
        }

        // Lower rank = better. NoMatch means "hide".
        private int SearchRank(InvItemClient item)
        {
            var q = (searchString ?? "").Trim();
            if (q.Length == 0) return 0;

            var tokens = q.Split(' ', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (tokens.Length == 0) return 0;

            // Example for "ab": item number "AB100" ranks 1, "XAB" ranks 4, an item whose only
            // match is in the name ranks 5, and anything else ranks 6 but stays visible.
            if (tokens.Length == 1 && tokens[0].Length <= 2)
            {
                var k = tokens[0];
                if (StartsWithCI(item.Item, k)) return 1;
                if (ContainsCI(item.Item, k)) return 4;
                if (ContainsCI(item.Name, k)) return 5;
                return 6;
            }

            if (tokens.Length == 1)
            {
                // The digits of the single token are checked against the main EAN and then against
                // every InvItemEanRecord entry for the same item number. For example, "5690-123"
                // is compared as "5690123". InvItemEanRecord must be non-null whenever the token
                // contains a digit.
                var termDigits = DigitsOnly(tokens[0]);
                if (termDigits.Length > 0)
                {
                    if (EanEquals(item.EAN, termDigits)) return 0;   //  main EAN
                    var textHits = this.InvItemEanRecord.FindAll(j => j.Item == item.Item);
                    foreach (var eanText in textHits)
                        if (EanEquals(eanText.EAN, termDigits)) return 0; // additional EAN
                }
            }
            // This user field is used only by the rank-4 test below.
            string? yfirFlokkar2 = item.GetUserField("xVoruflokkar2")?.ToString();

            if (tokens.All(t => StartsWithCI(item.Item, t))) return 1;
            if (tokens.All(t => ContainsCI(item.Group, t))) return 2;
            if (tokens.All(t => ContainsCI(item.Name, t))) return 3;
            // Example for "red shirt": the name "Red shirt XL" contains both tokens and ranks 3.
            // If "red" is found only in the group and "shirt" only in the name, no single field
            // holds both tokens, so the item ranks 4.
            if (tokens.All(t =>
                    StartsWithCI(item.Item, t)
                    || ContainsCI(item.Group, t)
                    || ContainsCI(item.Name, t)
                    || ContainsCI(yfirFlokkar2, t)
                    || ContainsCI(item.Item, t)
                )) return 4;
            return NoMatch;
        }

        /// <summary>
        /// Objects that are not InvItemClient are always hidden. Items are hidden only when their
        /// rank is NoMatch.
        /// </summary>
        public bool Filter(object obj)
        {
            if (!(obj is InvItemClient item)) return false;
            return SearchRank(item) != NoMatch;
        }

        public bool IsSalesLogOpen
        {
            get
            {
                return this._isSalesLogOpen;
            }
            set
            {
                if (value == this._isSalesLogOpen)
                    return;
                this._isSalesLogOpen = value;
                this.OnPropertyChanged(nameof(IsSalesLogOpen));
            }
        }
        public bool CleanSlate
        {
            get
            {
                return this._CleanSlate;
            }
            set
            {
                if (value == this._CleanSlate)
                    return;
                this._CleanSlate = value;
                this.OnPropertyChanged(nameof(CleanSlate));
            }
        }
        public bool IsUserActive
        {
            get
            {
                // Reports the user as active while a request is pending, even when the stored flag
                // is false.
                return this._isUserActive || IsRequestPending;
            }
            private set
            {
                if (value == this._isUserActive)
                    return;
                this._isUserActive = value;
                this.OnPropertyChanged(nameof(IsUserActive));
            }
        }

        private bool _isRequestPending;
        public bool IsRequestPending
        {
            get => _isRequestPending;
            set
            {
                if (value == _isRequestPending)
                    return;
                _isRequestPending = value;
                OnPropertyChanged(nameof(IsRequestPending));
                // IsUserActive is also announced, because its getter depends on this value.
                OnPropertyChanged(nameof(IsUserActive));
            }
        }

        /// <summary>
        /// The user counts as active below 20 idle seconds or while a request is pending: 19 gives
        /// true, 20 gives false.
        /// </summary>
        public void SetUserInactiveFor(int seconds)
        {
            IsUserActive = IsRequestPending || seconds < 20;
        }
        public string PPTransRefNum
        {
            get
            {
                return this._PPTransRefNum;
            }
            set
            {
                if (value == this._PPTransRefNum)
                    return;
                this._PPTransRefNum = value;
                this.OnPropertyChanged(nameof(PPTransRefNum));
            }
        }

        public bool IsDarkTheme
        {
            get
            {
                return this._isDarkTheme;
            }
            set
            {
                // The palette is changed only when MutateVerbose returns true. The lambda forwards
                // its event arguments to this class's PropertyChanged subscribers.
                if (!this.MutateVerbose<bool>(ref this._isDarkTheme, value, e =>
                {
                    PropertyChangedEventHandler? propertyChanged = this.PropertyChanged;
                    if (propertyChanged == null)
                        return;
                    propertyChanged(this, e);
                }, nameof(IsDarkTheme)))
                    return;
                MainControlViewModel.ModifyTheme(theme =>
                {
                    theme.SetBaseTheme(value ? Theme.Dark : Theme.Light);
                });
            }
        }

        public bool IsNormalLook
        {
            get
            {
                return this._isNormalLook;
            }
            set
            {
                if (value == this._isNormalLook)
                    return;
                // Thetta setur platform mode i normal
                this._isNormalLook = value;
                this.OnPropertyChanged(nameof(IsNormalLook));
            }
        }

        public bool IsNormalLookVar
        {
            get
            {
                return _isNormalLookVar;
            }
            set
            {
                if (value == this._isNormalLookVar)
                    return;
                //Tess setur platformin i mode. 
                this._isNormalLookVar = value;
                this.OnPropertyChanged(nameof(IsNormalLookVar));
            }
        }
        public bool IsQuickItemsLook
        {
            get
            {
                return this._isQuickItemsLook;
            }
            set
            {
                if (value == this._isQuickItemsLook)
                    return;
                this._isQuickItemsLook = value;
                // Quick-items mode and normal mode are kept opposite. The payment panel opens
                // together with quick-items mode and closes when it ends.
                this.IsNormalLook = !value;
                this.PaymentShow = value;
                // Sets the toggle button and plays the expand or retract animation on the payment
                // card, so MainLayout._singleton and its paymentCard must exist.
                if (this.PaymentShow) { MainLayout._singleton.paymentCard.paymentCardToggleButton.IsChecked = true; MainLayout._singleton.paymentCard.OnClickToggleExpand.Storyboard.Begin(); } else { MainLayout._singleton.paymentCard.paymentCardToggleButton.IsChecked = false; MainLayout._singleton.paymentCard.OnClickToggleRetract.Storyboard.Begin(); }
                this.OnPropertyChanged(nameof(IsQuickItemsLook));
            }
        }
        public bool Language
        {
            get
            {
                return this._language;
            }
            set
            {
                if (value == this._language)
                    return;
                this._language = value;

                // true switches the UI culture to "en" and false to "is-IS". Only the current
                // thread's UI culture changes.
                if (_language == true) // enskt skjáviðmót
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en");
                }
                else // íslenskt skjáviðmót
                {
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("is-IS");
                }


                this.OnPropertyChanged(nameof(Language));
            }
        }
        public string DebtorAccount
        {
            get
            {
                return this._debtorAccount;
            }
            set
            {
                if (value == this._debtorAccount)
                    return;
                this._debtorAccount = value;
                this.OnPropertyChanged(nameof(DebtorAccount));
            }
        }

        public bool DebtorIsEditable
        {
            get
            {
                return this._debtorIsEditable;
            }
            set
            {
                if (value == this._debtorIsEditable)
                    return;
                this._debtorIsEditable = value;
                this.OnPropertyChanged(nameof(DebtorIsEditable));
            }
        }
        public bool DebtorNameIsEditable
        {
            get
            {
                return this._debtorNameIsEditable;
            }
            set
            {
                if (value == this._debtorNameIsEditable)
                    return;
                this._debtorNameIsEditable = value;
                this.OnPropertyChanged(nameof(DebtorNameIsEditable));
            }
        }

        public bool DebtorIsVerified
        {
            get
            {
                return this._debtorIsVerified;
            }
            set
            {
                if (value == this._debtorIsVerified)
                    return;
                this._debtorIsVerified = value;
                this.OnPropertyChanged(nameof(DebtorIsVerified));
            }
        }

        public string SearchString
        {
            get
            {
                // Replaces a null field with "" as a side effect, so readers never see null.
                return this.searchString = this.searchString ?? "";
            }
            set
            {
                if (value == this.searchString)
                    return;
                this.searchString = value;
                this.OnPropertyChanged(nameof(SearchString));
                // Refresh runs Filter and the SearchRank comparer again with the new text.
                this.MainItems?.Refresh();
            }
        }

        /// <summary>
        /// Hversu mikið er eftir til að borga
        /// </summary>
        public double RemainingPayment
        {
            get
            {
                return this._remainingPayment;
            }
            set
            {
                if (value.Equals(this._remainingPayment))
                    return;
                this._remainingPayment = value;
                this.OnPropertyChanged(nameof(RemainingPayment));
            }
        }

        public double OrderLineTotalNoDisc
        {
            get
            {
                return this._orderLineTotalNoDisc;
            }
            set
            {
                if (Equals(value, this._orderLineTotalNoDisc))
                    return;
                this._orderLineTotalNoDisc = value;
                this.OnPropertyChanged(nameof(OrderLineTotalNoDisc));
            }
        }

        public PosConfig Config
        {
            get
            {
                return this.config;
            }
            set
            {
                if (Equals(value, this.config))
                    return;
                this.config = value;
                this.OnPropertyChanged(nameof(Config));
            }
        }

        public ComputerList ComputerList
        {
            get
            {
                return this.computerList;
            }
            set
            {
                if (Equals(value, this.computerList))
                    return;
                this.computerList = value;
                this.OnPropertyChanged(nameof(ComputerList));
            }
        }

        public BranchConfig BranchConfig
        {
            get
            {
                // A default BranchConfig is created and kept on first read when none is set. No
                // notification is raised for it.
                return this.branchConfig = branchConfig ?? new BranchConfig();
            }
            set
            {
                if (Equals(value, this.branchConfig))
                    return;
                this.branchConfig = value;
                this.OnPropertyChanged(nameof(BranchConfig));
            }
        }
        /// <summary>
        /// Skuldaramyndin
        /// </summary>
        public bool IsSettingsDrawerOpen
        {
            get
            {
                return this.isSettingsDrawerOpen;
            }
            set
            {
                if (value == this.isSettingsDrawerOpen)
                    return;
                // Closing is blocked while the debtor is unverified: the debtor message is shown
                // and the value stays as it was. Opening, and closing once the debtor is verified,
                // both go through.
                if (!value && !this.DebtorIsVerified)
                    MainLayout._singleton.showDebtorMessage();
                else
                {
                    this.isSettingsDrawerOpen = value;
                    this.OnPropertyChanged(nameof(IsSettingsDrawerOpen));
                }
            }
        }

        public bool EditGridVisible
        {
            get
            {
                return this.editGridVisible;
            }
            set
            {
                if (value == this.editGridVisible)
                    return;
                this.editGridVisible = value;
                this.OnPropertyChanged(nameof(EditGridVisible));
            }
        }

        public bool PosGridVisible
        {
            get
            {
                return this.posGridVisible;
            }
            set
            {
                if (value == this.posGridVisible)
                    return;
                this.posGridVisible = value;
                this.OnPropertyChanged(nameof(PosGridVisible));
            }
        }

        public bool LoginGridVisible
        {
            get
            {
                return this.loginGridVisible;
            }
            set
            {
                if (value == this.loginGridVisible)
                    return;
                this.loginGridVisible = value;
                this.OnPropertyChanged(nameof(LoginGridVisible));
            }
        }
        public bool SplashGridVisible
        {
            get
            {
                return this.splashGridVisible;
            }
            set
            {
                if (value == this.splashGridVisible)
                    return;
                this.splashGridVisible = value;
                this.OnPropertyChanged(nameof(SplashGridVisible));
            }
        }

        /// <summary>
        /// Exactly one of the four grid flags ends up true for each handled value; any other value
        /// leaves the flags unchanged.
        /// </summary>
        public void setMainLayoutVisibility(MainLayoutGrid VisibleGrid)
        {
            switch (VisibleGrid)
            {
                case MainLayoutGrid.SplashGrid:
                    this.SplashGridVisible = true;
                    this.PosGridVisible = false;
                    this.EditGridVisible = false;
                    this.LoginGridVisible = false;
                    break;
                case MainLayoutGrid.PosGrid:
                    this.SplashGridVisible = false;
                    this.PosGridVisible = true;
                    this.EditGridVisible = false;
                    this.LoginGridVisible = false;
                    break;
                case MainLayoutGrid.EditGrid:
                    this.SplashGridVisible = false;
                    this.PosGridVisible = false;
                    this.EditGridVisible = true;
                    this.LoginGridVisible = false;
                    break;
                case MainLayoutGrid.LoginGrid:
                    // When a customer line display is configured, its two welcome texts are
                    // written centered before the login grid is shown.
                    if (this.Config.LineDisplayPresent)
                    {
                        LineDisplay lineDisplay = LineDisplay.GetDisplay();
                        string[] objArray = new string[2]
                    {
            this.Config.LineDisplay_WelcomeText1,
            this.Config.LineDisplay_WelcomeText2
                    };
                        lineDisplay.PrintStrings(LineDisplay.TextAlign.Center, objArray);
                    }
                    this.SplashGridVisible = false;
                    this.PosGridVisible = false;
                    this.EditGridVisible = false;
                    this.LoginGridVisible = true;
                    break;
            }
        }

        /// <summary>
        /// Reads the current palette theme, applies the change to it and writes it back. A null
        /// action writes back the same theme.
        /// </summary>
        private static void ModifyTheme(Action<ITheme> modificationAction)
        {
            PaletteHelper paletteHelper = new PaletteHelper();
            ITheme theme = paletteHelper.GetTheme();
            if (modificationAction != null)
            {
                modificationAction(theme);
            }
            paletteHelper.SetTheme(theme);
        }

        public void ChangeValue(bool value)
        {
            this._IsLoading = value;
            bool isLoading = this._IsLoading;
        }

        /// <summary>
        /// NotifyPropertyChanged virkar ekki þegar Item er sótt úr vörugrid-inu. Lausnin er að kalla á þessa aðferð með <br/>
        /// <code>
        /// MainControlViewModel.RecalculateRequested += OnRecalculateRequested;
        /// </code>
        /// Og gera þessa aðferð:
        /// <code>
        /// "private void OnRecalculateRequested(object sender, EventArgs e)
        ///    {
        ///       Recalculate();
        ///    }"
        /// </code>
        /// </summary>
        public void RequestRecalculate()
        {
            // The event is raised with a null sender. While OrderLines is set, this runs
            // OnOrderLineCollectionChanged, which already ends with a balance check, so the
            // balance check then runs twice.
            this.RecalculateRequested?.Invoke((object?)null, EventArgs.Empty);
            this.RecalculateDebtorBalance();
        }

        public event EventHandler? RecalculateRequested;

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            try
            {
                // Exceptions thrown by binding handlers are caught here and logged with the
                // property name. For ComputerList, a "POS unknown" warning dialog is also shown
                // and the application shuts down. For every other property the exception is
                // swallowed.
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            catch
            {
                Helpers.Globals.log4j.Log("propertyName=" + propertyName, 100, true);
                if (propertyName == "ComputerList")
                {
                    new Controls.Base.DialogPrompt("POS unknown", Controls.Base.MessageType.Warning, Controls.Base.MessageButtons.Ok, false).ShowDialog();
                    Application.Current.Shutdown();
                }
            }
        }

        /// <summary>
        /// Converts non-ISK payment records to ISK during recalculation, so it must be set before
        /// any foreign-currency record is added.
        /// </summary>
        public CurrencyCalculator CurrencyCalculator { get; set; }
        public int SelectedItemTabIndex { get; set; }

        public string ActiveSettingsPanel
        {
            get
            {
                return this.activeSettingsPanel;
            }
            set
            {
                if (value == this.activeSettingsPanel)
                    return;
                // Any panel other than "Debtor" can be chosen only once the debtor is verified.
                // Otherwise the debtor message is shown and the panel stays unchanged.
                if (value != "Debtor" && !this.DebtorIsVerified)
                {
                    MainLayout._singleton.showDebtorMessage();
                }
                else
                {
                    this.activeSettingsPanel = value;
                    this.OnPropertyChanged(nameof(ActiveSettingsPanel));
                }
            }
        }

        /// <summary>
        /// Credit note for item returns.
        /// </summary>
        public CreditNote IsCreditNote
        {
            get
            {
                return this._isCreditNote;
            }
            set
            {
                if (Equals(value, this._isCreditNote))
                    return;
                this._isCreditNote = value;
                this.OnPropertyChanged(nameof(IsCreditNote));
            }
        }

        /// <summary>
        /// Extra EAN entries per item, searched by SearchRank after the main EAN.
        /// </summary>
        public List<Torlatec.ClientTools.DataModel.InvItemTextClient> InvItemEanRecord { get; set; }

        /// <summary>
        /// Looked up with the debtor's Payment key in RecalculateDebtorBalance.
        /// </summary>
        public SQLCache PaymentTermCache { get; set; }

        /// <summary>
        /// Quickitems bar definition
        /// </summary>
        public ObservableCollection<QuickItem> QuickItemBarItems
        {
            get
            {
                return _quickItemBarItems;
            }
            set
            {
                if (Equals(value, _quickItemBarItems))
                    return;
                _quickItemBarItems = value;
                // The bar is shown when at least one entry has a Product. The new collection must
                // not be null.
                this.ShowQuickItemBar = _quickItemBarItems.Count(o => o.Product != null) > 0;
                this.OnPropertyChanged(nameof(QuickItemBarItems));
            }
        }

        /// <summary>
        /// Quickitems bar definition
        /// </summary>
        private bool _showQuickItemBar;
        public bool ShowQuickItemBar
        {
            get
            {
                return _showQuickItemBar;
            }
            set
            {
                if (value == _showQuickItemBar)
                    return;

                _showQuickItemBar = value;

                this.OnPropertyChanged(nameof(ShowQuickItemBar));
            }
        }

        /// <summary>
        /// Quickitems bar definition
        /// </summary>
        public ObservableCollection<Category> QuickCategories
        {
            get
            {
                return _quickCategories;
            }
            set
            {
                if (Equals(value, _quickCategories))
                    return;
                _quickCategories = value;
                // SingleOrDefault gives null when no category is chosen and throws when more than
                // one has ChosenCategory set.
                this.CurrentCategory = this._quickCategories.SingleOrDefault(c => c.ChosenCategory);
                this.OnPropertyChanged(nameof(QuickCategories));
            }
        }

        /// <summary>
        /// Quickitems bar definition - current sub cat is always the first sub category of the current cat. As of right now, category management only has two layers anyway. But this is here for future proofing.
        /// </summary>
        public Category CurrentCategory
        {
            get
            {
                return this._currCategory;
            }
            set
            {
                if (Equals(value, this._currCategory))
                    return;
                this._currCategory = value;
                // A null category gives an empty list. Otherwise its QuickItems must be a
                // List<QuickItem>, or the cast throws.
                this.CurrentQuickItems = this.CurrentCategory?.QuickItems ?? new List<QuickItem>();
                this.OnPropertyChanged(nameof(CurrentCategory));
            }
        }
        public List<QuickItem> CurrentQuickItems
        {
            get
            {
                return this._currQuickItems;
            }
            set
            {
                if (Equals(value, this._currQuickItems))
                    return;
                this._currQuickItems = value;
                this.OnPropertyChanged(nameof(CurrentQuickItems));
            }
        }

        // Needed by quickItem edit functionality
        public bool QuickItemsIsEdited
        {
            get
            {
                return this._quickItemsIsEdited;
            }
            set
            {
                if (value == this._quickItemsIsEdited)
                    return;

                this._quickItemsIsEdited = value;
                this.OnPropertyChanged(nameof(QuickItemsIsEdited));

            }
        }

        /// <summary>
        /// Er op greiðslu gluggi opinn?
        /// </summary>
        public bool PaymentShow
        {
            get
            {
                return this._paymentShow;
            }
            set
            {
                if (value == this._paymentShow)
                    return;

                this._paymentShow = value;
                this.OnPropertyChanged(nameof(PaymentShow));

            }
        }
        public bool DebShow
        {
            get
            {
                return this._debShow;
            }
            set
            {
                if (value == this._debShow)
                    return;

                this._debShow = value;
                this.OnPropertyChanged(nameof(DebShow));

            }
        }
        public class SettingsWindowItemVariation
        {
            public string yfirskrift { get; set; }
        }

        /// <summary>
        /// Sorts by SearchRank ascending, then by item number, then by name, both compared
        /// ordinally without case. Ranks are recomputed on every comparison, so the sort follows
        /// the current search text. For "ab", items "AB2", "AB1" and "XAB" sort as AB1, AB2 (both
        /// rank 1) and then XAB (rank 4).
        /// </summary>
        private sealed class SearchRankComparer : IComparer
        {
            private readonly Func<InvItemClient, int> _rank;
            public SearchRankComparer(Func<InvItemClient, int> rank) => _rank = rank;

            public int Compare(object? x, object? y)
            {
                // A pair in which either object is not an InvItemClient counts as equal.
                if (x is not InvItemClient a || y is not InvItemClient b) return 0;
                var ra = _rank(a);
                var rb = _rank(b);
                var c = ra.CompareTo(rb);
                if (c != 0) return c;

                c = string.Compare(a.Item, b.Item, StringComparison.OrdinalIgnoreCase);
                if (c != 0) return c;
                return string.Compare(a.Name, b.Name, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// API PSDK
        /// </summary>
        public string ApiUser
        {
            get
            {
                return this._apiUser;
            }
            set
            {
                if (value == this._apiUser)
                    return;

                this._apiUser = value;
                this.OnPropertyChanged(nameof(ApiUser));
            }
        }

        /// <summary>
        /// Keyra uppfærslu á teya token-um
        /// </summary>
        /// 
        public async Task UpdateTeyaTokens(string token1, string token2)
        {
            await Hjalparhellur.UpdateTokens(token1, token2);
        }

        /// <summary>
        /// Yfirskift á popup glugganum
        /// </summary>
        public XpressPOS posinfo { get => ComputerList.getComputerSettings(); set { } }

        /// <summary>
        /// Villumeðhöndlun
        /// </summary>
        /// <param name="ordsending"></param>
        public void Bleh(string ordsending)
        {
            // The message is passed through the helper with a width of 50 and shown as a modal
            // error dialog, which blocks until it is closed.
            var rofl = new Controls.Base.DialogPrompt(Helpers.Globals.SetjaLinubilIStrenginn(ordsending, 50), PosExecutable.Controls.Base.MessageType.Error, PosExecutable.Controls.Base.MessageButtons.Ok, false);
            rofl.ShowDialog();
        }


        public string TalaTungum(string nafnAObjakki)
        {
            // Looks up the key in the localization dictionary's current culture and returns the
            // result's string form.
            var tt = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject(nafnAObjakki,null,WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture);
            return tt.ToString();
        }
        public object promptgluggi;
        public void LokaPromptGlugga(string hvada)
        {
            // Only "Teya" has an action: it closes promptgluggi when that is a TeyaCardPrompt.
            // Every other key does nothing.
            switch (hvada) {
                case ("Teya"):
                    (promptgluggi as Xpress.Controls.Base.TeyaCardPrompt)?.Close();
                    break;
                default:
                    break; // Engar adgerdir núna
            }
        }
        /// <summary>
        /// Hleð öllum posum config-um inn í terminalsservice
        /// </summary>
        /// 
        public async Task PopulatePaymentConfigs()
        {
            try
            {

                // Only these two terminal types are handled; for any other type the method does
                // nothing.
                if (posinfo.TerminalType == "VerifoneAndroidOld" || posinfo.TerminalType == "VerifoneAndroid")
                {
                    switch (posinfo.TerminalType)
                    {
                        case "VerifoneAndroid":
                            // The PSDK terminal is created once per process and only when a
                            // terminal address is configured. This path sets PsdkTerminal and does
                            // not add a "CardTerminal" adapter, so GetCurrentTerminal returns null
                            // for it unless an adapter was registered some other way.
                            if (PsdkTerminal != null)
                                Helpers.Globals.log4j?.Log("PSDK: Already initialized - skipping", 1, true);
                            else if (string.IsNullOrEmpty(posinfo.VAIP))
                                Helpers.Globals.log4j?.Log("PSDK: Terminal address (VAIP) not configured - skipping init", 1, true);
                            else
                            {
                                var service = new VerifoneTerminalService(new XpressPsdkConfig(posinfo));

                                // The default Windows printer name is captured once here. Card
                                // receipts are then printed to that printer as ESC/POS in
                                // ISO-8859-15 at 42 columns, with null HTML content printed as an
                                // empty string.
                                var defaultPrinterName = new System.Drawing.Printing.PrinterSettings().PrinterName;
                                PsdkTerminal = new TerminalViewModel(
                                    service,
                                    (req) =>
                                    {
                                        CardReceiptPrinter.PrintReceipt(new UsbEscPosPrinter(defaultPrinterName, "ISO-8859-15"), req.HtmlContent ?? "", 42);
                                    });

                                Helpers.Globals.log4j?.Log("PSDK: Terminal VM initialized (connection will be established on first payment)", 1, true);
                            }
                            break;
                        default:
                            VerifoneAndroidApi.Implementations.VerifoneAndroidPaymentTerminalAdapter verifoneAndroidterminalAdapter =
                                new VerifoneAndroidApi.Implementations.VerifoneAndroidPaymentTerminalAdapter();
                            Dictionary<string, string>
                               configDecoded = new Dictionary<string, string>();

                            var VerifoneAndroidDefaultTerminalResult = await verifoneAndroidterminalAdapter.InstantiateTerminal(this.posinfo.ToDictionary<string>());
                            // Replaces any adapter already registered under "CardTerminal".
                            PaymentAdapters["CardTerminal"] = verifoneAndroidterminalAdapter;
                            break;
                    }
                }
            }
            catch (Exception err)
            {
                // Any failure while setting up a terminal is rethrown as a CriticalException
                // marked Warn, with the original exception passed along.
                throw new Xpress472.CriticalException(err, Xpress472.CriticalExceptionHandling.Warn);
            }
        }


        /// <summary>
        /// Returns null when no "CardTerminal" entry exists or when that entry does not implement
        /// IPaymentTerminalService, so callers use ?. on the result.
        /// </summary>
        public IPaymentTerminalService? GetCurrentTerminal()
        {
            if (!this.PaymentAdapters.TryGetValue("CardTerminal", out IPaymentService paymentService))
                return (IPaymentTerminalService)null;
            IPaymentTerminalService currentTerminal = paymentService as IPaymentTerminalService;
            if (currentTerminal == null)
                return (IPaymentTerminalService)null;
            return currentTerminal;
        }
    }
}
