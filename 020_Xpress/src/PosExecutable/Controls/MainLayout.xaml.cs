/*
 * Runs the point-of-sale main screen: it builds the view model, loads the company caches and a
 * blank debtor order, and watches the order-line collection. Keyboard events from the main window
 * go through HandleScanInput on key down and ProcessInputFromScanner on key up. Together these
 * turn barcode-scanner input into EAN strings, either through a prefix-opened popup or by key
 * timing. InsertEanValue looks up each EAN and adds a new line or raises the quantity of a
 * matching one. An inactivity timer sends an idle, empty sale back to the employee login, and a
 * completed payment raises the reset event to the host.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net.Http;
using System.Net.Http.Json;
using System.Linq;
using System.Printing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.TextFormatting;
using System.Windows.Threading;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Inventory;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Torlatec.DataModel;
using System.Linq.Expressions;

using Torlatec.ClientTools.Controls;
using PosExecutable.Models;
using TorlatecClient.Pages;
using Xpress.Models;
using Elvelix.Controls.Base;
using PosExecutable.Controls.Base;
using ZenmeTor.Service;
using System.Net.NetworkInformation;
using System.Collections.ObjectModel;
using Elvelix.Services.NatReg;

namespace PosExecutable.Controls
{
    /// <summary>
    /// Interaction logic for MainLayout.xaml
    /// </summary>
    public partial class MainLayout : UserControl
    {
        /// <summary>
        /// Raised by PaymentCard_OnPaymentCompleted once a payment finishes, so the host can start
        /// a new sale.
        /// </summary>
        public event EventHandler MainControl_OnReset;

        SQLCache installationCache;
        /// <summary>
        /// InitPage fills items, warehouse, variants1, variants2 and standardVariants from the
        /// company's caches; InsertEanValue and GetVatForLine read items, and GetVatForLine also
        /// reads vats.
        /// </summary>
        public SQLCache variantitems;
        public SQLCache items;
        public SQLCache itemGroups;
        public SQLCache warehouse;
        public SQLCache vats;
        public SQLCache debtors;
        public SQLCache debtorGroups;
        public SQLCache standardVariants;
        public SQLCache variants1;
        public SQLCache variants2;
        public SQLCache employees;
        public SQLCache elvelixPayment;
        public SQLCache elvelixTransactions;

        ExchangeRateClient[] exchangeRates;

        /// <summary>
        /// Cleared together with ViewModel.ActiveEmployee when the inactivity timer fires on an
        /// empty order.
        /// </summary>
        Employee _employee;
        FindPrices PriceLookup;
        /// <summary>
        /// Mouse position when the inactivity timer last fired; OnActivity ignores button-free
        /// mouse events at this exact spot, so the pointer sitting still does not restart the
        /// timer.
        /// </summary>
        private Point _inactiveMousePosition = new(0, 0);

        private DispatcherTimer _activityTimer;
        private DispatcherTimer _refreshCacheTimer;
        private NatReg _natReg;

        public PosExecutable.Models.MainControlViewModel ViewModel { get; set; }

        public DebtorOrderClient initialOrder; //required by elvelixPayment
        private double exchangeRate;

        /// <summary>
        /// Points at the most recently constructed MainLayout, because the constructor overwrites
        /// it.
        /// </summary>
        internal static MainLayout _singleton;

        public MainLayout(CrudAPI crudApi)
        {
            _singleton = this;

            ViewModel = new PosExecutable.Models.MainControlViewModel();
            this.DataContext = ViewModel;

            // The api field is static, so this assignment also changes what GetApi returns for
            // every caller.
            api = crudApi;
            ViewModel.apinn = api;
            
            Helpers.Globals.VM = ViewModel;
            // Registers the code-pages provider so that encodings beyond the .NET Core defaults
            // can be created by code-page number.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

            // Key handlers are attached to the main window rather than to this control, so scanner
            // keystrokes are seen whatever element has focus; with no main window yet, no scanner
            // input is handled.
            if (System.Windows.Application.Current.MainWindow != null)
            {
                System.Windows.Application.Current.MainWindow.KeyDown += PosControl_KeyDown;
                System.Windows.Application.Current.MainWindow.KeyUp += PosControl_KeyUp;
            }

            InitializeComponent();
            // Runs SplashScreen on this control's dispatcher after InitializeComponent, so the
            // named XAML elements already exist.
            this.Dispatcher.Invoke(() => SplashScreen());
        }

        //Order data, initialize orderpayment page and initialize order lines grid
        internal async Task InitPage(TorlatecBaseEntity master = null, XpressOrderLine[] orderLines = null)
        {
            // Needs the constructor to have set api; every later step reads the company entity
            // taken here.
            var Comp = api.CompanyEntity;

            // Creates the company's user type for DebtorOrderClient, so company-specific
            // subclasses are used, and casts it back to the base order type.
            initialOrder = Activator.CreateInstance(Comp.GetUserTypeNotNull(typeof(DebtorOrderClient))) as DebtorOrderClient;
            initialOrder._DeliveryCountry = Comp._CountryId;

            initialOrder.PricesInclVat = true;
            // Caches are loaded before the master is applied and before the item caches are read
            // below.
            await LoadCache();

            if (master != null)
            {
                // A DebtorOrder master is copied field by field into initialOrder; any other
                // master, such as a Project, is only set as the order's master.
                if (master is DebtorOrder o)
                   StreamingManager.Copy(o, initialOrder);
                else
                {
                    initialOrder.SetMaster(master);
                    if(master is Project p)
                    {
                        // SetPrCategory is async void and is not awaited, so InitPage can return
                        // before the category is set.
                        this.SetPrCategory();
                    } 
                }
            }
            else
                initialOrder.SetMaster(Comp);

            // Each InitPage call attaches this handler again, so the grid's selection drives
            // PropertyChanged wiring on the selected line.
            paymentCard.dgDebtorOrderLineGrid.SelectionChanged += this.DataControl_CurrentItemChanged;
            paymentCard.dgDebtorOrderLineGrid.Visibility = Visibility.Visible;

            ClearFields();
            ViewModel.PaymentRecords = new ObservableCollection<PaymentRecord>();
            items = Comp.GetCache(typeof(InvItem));
            warehouse = Comp.GetCache(typeof(InvWarehouse));
            variants1 = Comp.GetCache(typeof(InvVariant1));
            variants2 = Comp.GetCache(typeof(InvVariant2));
            standardVariants = Comp.GetCache(typeof(InvStandardVariant));

            // The collection and its change handler are created only once; later calls keep the
            // existing lines and subscription.
            if (ViewModel.OrderLines == null)
            {
                ViewModel.OrderLines = new ObservableCollection<XpressOrderLine>();
                ViewModel.OrderLines.CollectionChanged += OrderLinesOnCollectionChanged;
            }
        }

        public bool bHaldaAframOgKlaraSolu = true;
        public string beidnaNumer = "";
        
        /// <summary>
        /// Timer tick handler: logs the employee out only when the sale has no lines, so a sale in
        /// progress is never abandoned by a timeout.
        /// </summary>
        private void OnInactivity(object sender, EventArgs e)
        {
            // Stores the pointer position so OnActivity can tell real movement from idle mouse
            // events at the same spot.
            this._inactiveMousePosition = Mouse.GetPosition(this);

            if (ViewModel.OrderLines.Count == 0)
            {
                this._employee = null;
                ViewModel.ActiveEmployee = null;
                ViewModel.setMainLayoutVisibility(MainLayoutGrid.LoginGrid);
                this.EmployeeIdTextBox.Focus();
            }
        }

        private void OnActivity(object sender, PreProcessInputEventArgs e)
        {
            InputEventArgs inputEventArgs = e.StagingItem.Input;
            // Only mouse and keyboard input counts as activity; other input such as stylus or
            // touch does not restart the timer.
            if (inputEventArgs is MouseEventArgs || inputEventArgs is KeyboardEventArgs)
            {
                if (e.StagingItem.Input is MouseEventArgs mouseEventArgs)
                {
                    // A mouse event with every button released and the pointer where it was at the
                    // last timeout is not user activity, so it returns without restarting the
                    // timer.
                    if (mouseEventArgs.LeftButton == MouseButtonState.Released &&
                        mouseEventArgs.RightButton == MouseButtonState.Released &&
                        mouseEventArgs.MiddleButton == MouseButtonState.Released &&
                        mouseEventArgs.XButton1 == MouseButtonState.Released &&
                        mouseEventArgs.XButton2 == MouseButtonState.Released &&
                        this._inactiveMousePosition == mouseEventArgs.GetPosition(this))
                        return;
                }
                // Stop then Start resets the countdown to the full interval.
                _activityTimer.Stop();
                _activityTimer.Start();
            }
        }

        /// <summary>
        /// Starts the inactivity timer: any input restarts it (OnActivity), and when it runs out
        /// OnInactivity returns an idle, empty sale to the employee login.
        /// </summary>
        private void InitSessionTimer(TimeSpan timeout)
        {
            _activityTimer = new DispatcherTimer { Interval = timeout };
            _activityTimer.Tick += OnInactivity;
            // PreProcessInput is application-wide, so input to any window restarts the countdown.
            InputManager.Current.PreProcessInput += OnActivity;
            _activityTimer.Start();
        }

        /// <summary>
        /// Key from the last key down, written by HandleScanInput in no-prefix mode and compared on
        /// key up by ProcessInputFromScanner.
        /// </summary>
        private Key lastKeyDown = Key.None;
        public PosConfig Config {
            get;
            set;
        }
        public ComputerList computerList { get; set; }

        /// <summary>
        /// Lines removed from and newly added to the current sale since the last collection reset.
        /// </summary>
        List<XpressOrderLine> deletedLines = new List<XpressOrderLine>();
        List<XpressOrderLine> addedLines = new List<XpressOrderLine>();

        /// <summary>
        /// Keeps addedLines and deletedLines in step with ViewModel.OrderLines; a Reset action,
        /// such as Clear, empties both lists.
        /// </summary>
        private void OrderLinesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewItems != null)
            {
                foreach (XpressOrderLine item in e.NewItems)
                {
                    // A RowId of zero or less marks a line not yet saved, so only such lines count
                    // as added and are echoed on the line display.
                    if(item.RowId <= 0)
                    {
                        addedLines = addedLines.Append(item).ToList();
                        // Only writes to the customer line display when the config exists and says
                        // one is present.
                        if (Config?.LineDisplayPresent ?? false)
                        {
                            LineDisplay.GetDisplay("LineDisplay")
                                .PrintPcsWithPrice(item.Text, item.Qty, item.Unit.ToString(), item.Price);
                        }
                    }
                }
            }

            // Every removed line is recorded, whether or not it was saved before.
            if (e.Action == NotifyCollectionChangedAction.Remove && e.OldItems != null)
            {
                foreach (XpressOrderLine item in e.OldItems)
                {
                    deletedLines = deletedLines.Append(item).ToList();
                }
            }

            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                deletedLines = new List<XpressOrderLine>();
                addedLines = new List<XpressOrderLine>();
            }
        }

        /// <summary>
        /// Returns the VAT amount in a line's Total using the rate of the item's inventory group.
        /// For example, rate 25 and prices including VAT with Total 125 gives factor 1.25 and 125 -
        /// 100 = 25; excluding VAT with Total 100 gives 100 × 0.25 = 25.
        /// </summary>
        internal double GetVatForLine(XpressOrderLine orderLine)
        {
            bool pricesInclVat = ViewModel.Order.PricesInclVat;

            // Any missing link in item, inventory group or sales VAT code yields null here, which
            // the next line turns into a zero rate.
            string salesVat = (items.Get(orderLine.Item) as InvItemClient)?.InventoryGroup?.SalesVat;
            var vat = salesVat == null ? new GLVatClient() { Rate =  0} : vats.Get(salesVat) as GLVatClient;
            // A VAT code that is not found in the vats cache also counts as rate 0, so the method
            // returns 0 rather than failing.
            double taxNumber = vat == null ? 0 : vat.Rate;

            var vatFactor = (taxNumber + 100) / 100;
            if (!pricesInclVat)
                return orderLine.Total * (vatFactor - 1);
            else
                return orderLine.Total - orderLine.Total / vatFactor;
        }
        /// <summary>
        /// Picks the incoming-payments project category: the first one flagged as default, or the
        /// last incoming-payments category if none is default; with none at all, initialOrder keeps
        /// its category.
        /// </summary>
        private async void SetPrCategory()
        {
            // Uses the company cache if it is already loaded, otherwise loads it first.
            var salesCategorys = api.GetCache(typeof(PrCategory)) ?? (await api.LoadCache(typeof(PrCategory)));
            foreach (PrCategory pc in salesCategorys.GetNotNullArray)
            {
                if (pc._CatType == CategoryType.IncomingPayments)
                {
                    initialOrder.PrCategory = pc._Number;
                    if (pc._Default)
                        break;
                }
            }
        }

        /// <summary>
        /// Convenience overload that passes null as the fourth argument to the four-argument
        /// FindOnEAN.
        /// </summary>
        public async Task FindOnEAN(DCOrderLineClient rec, SQLCache Items, QueryAPI api) 
        {
            await FindOnEAN(rec, Items, api, null);
        }

        public void ClearFields()
        {
        }
        
        /// <summary>
        /// Moves the PropertyChanged subscription from the deselected line to the newly selected
        /// one, so only the current line's edits reach DebtorOrderLineGrid_PropertyChanged.
        /// </summary>
        private void DataControl_CurrentItemChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems.Count == 0 && e.AddedItems.Count == 0)
                return;

            XpressOrderLine removedLine = e.RemovedItems.OfType<XpressOrderLine>().FirstOrDefault();
            // Small hack to avoid nullpointer when removing all lines apart from one
            if (removedLine != null) removedLine.PropertyChanged -= DebtorOrderLineGrid_PropertyChanged;
            XpressOrderLine currentLine = e.AddedItems.OfType<XpressOrderLine>().FirstOrDefault();
            if (currentLine != null)
            {
                currentLine.PropertyChanged += DebtorOrderLineGrid_PropertyChanged;
                // Quick hack to avoid null check
                if (currentLine.Variant1Source == null) setVariant(currentLine, false);
                // Variant sources are filled lazily, when a line is first selected, through
                // setVariant with false for variant 1 and true for variant 2.
                if (currentLine.Variant2Source == null) setVariant(currentLine, true);
            }
        }

        /// <summary>
        /// Wraps all XpressSettings records returned by the query in a PosConfig.
        /// </summary>
        private static async Task<PosConfig> GetPosConfig(CrudAPI api)
        {
            Helpers.Globals.log4j.Log("GetPosConfig", 1, true);
            return new PosConfig(await api.Query<XpressSettings>());
        }

        /// <summary>
        /// Builds the computer list from all XpressPOS records, then runs getComputerSettings
        /// before returning it.
        /// </summary>
        private static async Task<ComputerList> GetComputerList(CrudAPI api)
        {
            Helpers.Globals.log4j.Log("GetComputerList", 1, true);
            ComputerList computerList = new ComputerList(await api.Query<XpressPOS>());
            computerList.getComputerSettings();
            return computerList;
        }


        public BranchConfig branchConfig { get; set; }

        private void BtnKeyb_OnClick(object sender, RoutedEventArgs e)
        {
            // Reading Result blocks the UI thread until ShowReliable completes.
            _ = Helpers.OnScreenKeyboard.ShowReliable().Result;
        }

        /// <summary>
        /// Returns the branch whose ServerUser equals the logged-in user's name, or null if there
        /// is none; SingleOrDefault throws if more than one branch matches.
        /// </summary>
        private static async Task<BranchConfig> GetBranchSettings(CrudAPI api)
        {
            Helpers.Globals.log4j.Log("GetBranchSettings", 1, true);
            BranchConfig[] branches = await api.Query<BranchConfig>();
            return branches.SingleOrDefault(b => b.ServerUser == api.session.User._Name);
        }

        /// <summary>
        /// Passes a null query result through as null instead of an empty list.
        /// </summary>
        private static async Task<List<VolumePricing>> GetVolumePricing(CrudAPI api)
        {
            var result = await api.Query<VolumePricing>();

            if (result == null)
                return null;
            return result.ToList();
        }

      




        private void InvView_OnClosed(object sender, RoutedEventArgs e)
        {
        }

        private void DebtorButton_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void RemoveGridItemButton_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void PlusButton_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void MinusButton_OnClick(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Static access to the api passed to the most recent constructor.
        /// </summary>
        public static CrudAPI GetApi { get { return api; } }

        private void PaymentOptionsButton_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void OrderViewButton_OnClick(object sender, RoutedEventArgs e)
        {
        }

        #region payment card handlers

        bool paymentsShow;

        /// <summary>
        /// Flips the flag on each request; the flag is only written here.
        /// </summary>
        public void PaymentCard_OnPaymentOptionsToggleRequested(object sender, RoutedEventArgs e)
        {
            this.paymentsShow = !this.paymentsShow;
        }

        /// <summary>
        /// Payment completion is forwarded as MainControl_OnReset with empty event args.
        /// </summary>
        private void PaymentCard_OnPaymentCompleted(object sender, EventArgs e)
        {
            MainControl_OnReset?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        private static CrudAPI api;
        InvItemClientWithSift[] itemsArray;

        SQLCache paymentTerms;
        #region scanner
        /// <summary>
        /// Scanning state is the EAN popup's open state. Opening it clears and focuses the text
        /// box; closing it sends the typed text to InsertEanValue.
        /// </summary>
        public bool IsScanning
        {
            get { return popupEan.IsOpen; }
            set
            {
                // Returns early when the state is unchanged, so closing twice cannot insert the
                // same EAN twice.
                if (popupEan.IsOpen == value)
                {
                    return;
                }
                popupEan.IsOpen = value;

                if (value)
                {
                    popupTextBox.Text = "";
                    Keyboard.Focus(popupTextBox);
                    this.popupTextBox.LostKeyboardFocus += OnPopupTextBoxOnLostFocus;
                }
                else
                {
                    // The lost-focus handler is removed before inserting, so focus changes caused
                    // by the insert cannot close the popup again.
                    this.popupTextBox.LostKeyboardFocus -= OnPopupTextBoxOnLostFocus;
                    InsertEanValue(popupTextBox.Text);
                }
            }
        }

        /// <summary>
        /// Losing focus ends scanning, which runs the setter and inserts whatever text the popup
        /// holds.
        /// </summary>
        private void OnPopupTextBoxOnLostFocus(object sender, RoutedEventArgs args)
        {
            var eventSource = args.Source;
            IsScanning = false;
        }

        /// <summary>
        /// Environment.TickCount value in milliseconds at the last scanner key, used by
        /// ProcessInputFromScanner to measure the gap between keys.
        /// </summary>
        private int _lastKeystroke = 0;

        /// <summary>
        /// Digits collected so far in no-prefix scanning mode.
        /// </summary>
        private string _barcode = "";
        #endregion

        /// <summary>
        /// Runs on key down. In prefix mode it opens the popup on the header key and closes it on
        /// the terminator key; in no-prefix mode, when SearchHeaderKey is F24, it only records the
        /// key and time.
        /// </summary>
        private void HandleScanInput(object sender, KeyEventArgs e)
        {
            // No scanner handling before the POS config has been loaded.
            if(Config == null) return;

            if (Config.SearchHeaderKey != Key.F24)
            {
                // In Windows PC, the scanner sends the prefix key and the MODIFIERS that are defined in the branchCenter
                // for the scanner. If everything matches, we are in the scanning business.
                Helpers.Globals.log4j.Log("e.Key=" + e.Key.ToString(), 33333, true);

                if (e.Key == Config.SearchHeaderKey &&
                    IsScanning == false                  &&
                        MatchKeyboardModifiers(Config.HeaderModifiers ?? "")    )
           
                {
                        if (MatchKeyboardModifiers(Config.HeaderModifiers ?? ""))
                        {
                            Helpers.Globals.log4j.Log("Er að lesa skanna..." + e.Key.ToString(), 3333, true);
                            IsScanning = true;
                            e.Handled = true;
                        }
                        // A header key always ends processing here, even when scanning is already
                        // open.
                        return;
                }

                // Closing the popup through IsScanning inserts the collected EAN, and marking the
                // key handled keeps it from reaching other controls.
                if (e.Key == Config.SearchTerminatorKey &&
                    IsScanning == true                       )
                {
                    if (MatchKeyboardModifiers(Config.TerminatorModifiers ?? ""))
                    {

                        IsScanning = false;
                        e.Handled = true;
                    }
                }
            }
            else {
                // This is the special case where we do not have any prefixes, and e.g. the MODIFIERS has to be empty.
                // In this case we try to intercept any keystrokes that come within the period of Config.KeyElapsed 
                // and if the keystrokes are consequtive.
                _lastKeystroke = Environment.TickCount;
                // The tick count and key stored here are checked by ProcessInputFromScanner on the
                // matching key up.
                Helpers.Globals.log4j.Log("1: _lastKeystroke=" + _lastKeystroke.ToString(), 3333, true);
                lastKeyDown = e.Key;
                Helpers.Globals.log4j.Log("Er að lesa skanna án prefix..." + e.Key.ToString(), 3333, true);
            }
        }


        /// <summary>
        /// Runs on key up and only acts in no-prefix mode. A key counts as scanner input when it
        /// comes within Config.KeyElapsed ms of the previous one and matches the key recorded on
        /// key down.
        /// </summary>
        private void ProcessInputFromScanner(object sender, KeyEventArgs e)
        {
            // The branch is skipped when the last key down was a numpad digit; such keys are
            // treated as typed by hand, and the check at the end clears lastKeyDown.
            if (Config?.SearchHeaderKey == Key.F24  )
            {
                // This is the special case where we have no prefixes and check if the elapsed time
                // since the last keystroke is within the limit. (Config.KeyElapsed)
                if ((!(lastKeyDown >= Key.NumPad0 && lastKeyDown <= Key.NumPad9)))
                {
                    Helpers.Globals.log4j.Log("_barcode=" + _barcode, 3333, true);

                    // We check the timing against the key sequences
                    // Log the time between keys
                    Helpers.Globals.log4j.Log("2: _lastKeystroke=" + _lastKeystroke.ToString(), 3333, true);
                    var elapsed = Environment.TickCount - _lastKeystroke;
                    Helpers.Globals.log4j.Log("elapsed=" + elapsed.ToString(), 3333, true);


                    // A gap longer than KeyElapsed means a person typed this, so the partial
                    // barcode is discarded.
                    if (elapsed > Config.KeyElapsed)
                    {
                        Helpers.Globals.log4j.Log("1", 3333, true);
                        _barcode = "";
                        return;
                    }


                    Helpers.Globals.log4j.Log("e.Key=" + e.Key.ToString(), 3333, true);
                    Helpers.Globals.log4j.Log("codeforKeyDown=" + lastKeyDown.ToString(), 3333, true);

                    // This resets the whole process if the key sequence doesn't match
                    if (lastKeyDown != e.Key || lastKeyDown == Key.None)
                    {
                        // Enter or Return may complete a barcode even when it does not match the
                        // recorded key down.
                        if (e.Key != Key.Enter && e.Key != Key.Return)
                        {
                            Helpers.Globals.log4j.Log("2", 3333, true);

                            lastKeyDown = Key.None;
                            _barcode = "";
                            return;
                        }
                    }

                    Helpers.Globals.log4j.Log("e.Key=" + e.Key.ToString(), 3333, true);
                    if (
                        e.Key != Key.Enter &&
                        e.Key != Key.Return &&
                        _barcode.Length <= this.Config.BarcodeLength
                       )
                    {
                        // We just add the bunch of keys to make up a barcode. 
                        Helpers.Globals.log4j.Log("3", 3333, true);

                        // Example: Key.D7 has the name "D7", and dropping the first character
                        // appends "7".
                        Helpers.Globals.log4j.Log("31: " + e.Key.ToString(), 3333, true);

                        // Strip the first character of the key name
                        _barcode = _barcode + e.Key.ToString().Substring(1);

                    }
                    Helpers.Globals.log4j.Log("33: " + e.Key.ToString(), 3333, true);
                    Helpers.Globals.log4j.Log("e.Key=" + e.Key.ToString(), 3333, true);
                    Helpers.Globals.log4j.Log("_barcode=" + _barcode, 3333, true);

                    // We check the barcode length and start the insert in the OrderLines Grid
                    if ((e.Key == Key.Enter)
                        || e.Key == Key.Return
                        || (_barcode.Length == this.Config.BarcodeLength))
                    {
                        Helpers.Globals.log4j.Log("4", 3333, true);
                        Helpers.Globals.log4j.Log(_barcode, 3333, true);
                        // An empty buffer, such as a lone Enter, inserts nothing but still marks
                        // the key handled.
                        if (_barcode.Length != 0)
                        {
                            InsertEanValue(_barcode);
                        }
                        _barcode = "";
                        e.Handled = true;
                    }

                    // Updates the time so the next key's gap is measured from this key up.
                    _lastKeystroke = Environment.TickCount;
                    return;
                }
            }
            
            if (lastKeyDown >= Key.NumPad0 && lastKeyDown <= Key.NumPad9)
            {
                // If there is an error in the sequence, we start over.
                lastKeyDown = Key.None;
            }
            
        }

        /// <summary>
        /// Returns true only when Ctrl, Shift and Alt are each held exactly when the config string
        /// names them, case-insensitively. For "Ctrl+Shift" with only Ctrl and Shift held, all
        /// three comparisons agree and the result is true.
        /// </summary>
        private bool MatchKeyboardModifiers(string configHeaderModifiers = "")
        {
            // The presence of the modifiers has to match confguration for the the app to know that
            // the barcode scanner is sending data to us. This method checks this. 
            var activeModifiers = Keyboard.Modifiers;
            Helpers.Globals.log4j.Log("activeModifiers=" + activeModifiers.ToString(), 33333, true);

            // Each flag is true on a mismatch: a released key compares true with a config that
            // names it, and a held key compares false with a config that omits it.
            bool matchControlState = ((activeModifiers & ModifierKeys.Control) == 0) ==
                                         configHeaderModifiers.ToLower().Contains("ctrl");
            bool matchShiftState = ((activeModifiers & ModifierKeys.Shift) == 0) ==
                                       configHeaderModifiers.ToLower().Contains("shift");
            bool matchAltState = ((activeModifiers & ModifierKeys.Alt) == 0) ==
                                     configHeaderModifiers.ToLower().Contains("alt");

            return !(matchControlState || matchShiftState || matchAltState);
        }


        /// <summary>
        /// Forwards main-window key down to the scanner prefix and timing logic.
        /// </summary>
        private void PosControl_KeyDown(object sender, KeyEventArgs e)
        {

            HandleScanInput(sender, e);
        }

        /// <summary>
        /// Forwards main-window key up to the no-prefix barcode assembly.
        /// </summary>
        private void PosControl_KeyUp(object sender, KeyEventArgs e)
        {
            ProcessInputFromScanner(sender, e);
        }

        /// <summary>
        /// Returns keyboard focus to this control after the popup closes.
        /// </summary>
        private void PopupEan_OnClosed(object sender, EventArgs e)
        {
            Focus();
        }

        /// <summary>
        /// Looks up the scanned EAN and updates the sale. A known, unblocked item either raises the
        /// quantity of a matching line or is added as a new line; a blocked item shows a warning;
        /// an unknown EAN beeps and shows a warning.
        /// </summary>
        private async void InsertEanValue(string eanString)
        {
            Helpers.Globals.log4j.Log("eanString=" + eanString + ":", 1, true);
            // New line with the trimmed EAN and quantity 1; FindOnEAN is expected to fill Item
            // when the EAN is known.
            DCOrderLineClient OrderLine= new XpressOrderLine()
                {
                    EAN = eanString.Trim(),
                    Qty = 1
                };

            await FindOnEAN(OrderLine, items, api);
            //Here we should have the item relevant to the EAN or barcode
            if (OrderLine.Item != null && !((items.Get(OrderLine.Item) as InvItemClient)?._Blocked ?? false))
            {
                var item = items.Get(OrderLine.Item) as InvItemClient;
                // A match needs the same item and the same EAN, so one item scanned under two EANs
                // gives two lines.
                XpressOrderLine existing = ViewModel.OrderLines?.FirstOrDefault(o => o.Item == OrderLine.Item && o.EAN == OrderLine.EAN);
                // Items requiring a serial or batch number always get a new line, so each line
                // carries its own number.
                if (existing != null && existing.Item != null && !item.MandatorySerialBatch)
                {
                    existing.Qty += 1;
                    // Prices are recalculated after the quantity change, and the updated line is
                    // selected and scrolled into view.
                    paymentCard.UpdatePriceSimple();
                    paymentCard.dgDebtorOrderLineGrid.SelectedItem = existing;
                    paymentCard.Autoscroll();
                }
                else
                {

                    string itm = item.Item;
                    // Fills the line from the current debtor, order and item before it is added.
                    SetOrderLineValues((XpressOrderLine)OrderLine, ViewModel.Debtor, ViewModel.Order, item);
                    if (item.MandatorySerialBatch)
                    {
                        var filterSerie = new List<PropValuePair>();
                        filterSerie.Add(PropValuePair.GenereteWhereElements("Item", typeof(string), itm));
                        // Serial or batch records are queried by item number; when there are none,
                        // the line is added without a serial number.
                        var serieBatches = await api.Query<InvSerieBatchClient>(filterSerie);
                        if (serieBatches.Any())
                        {
                            string serialInput = "";
                            DialogPrompt dialogPrompt = new DialogPrompt("", MessageType.AddSerialNumber,
                                        MessageButtons.OkCancel, true);
                            // A cancelled dialog leaves the input empty, which then fails the
                            // check below.
                            if (dialogPrompt.ShowDialog() ?? false)
                            {
                                serialInput = dialogPrompt.resultText;
                            }
                            // The entered number must match a record with an open quantity above
                            // zero; otherwise a warning is shown and nothing is added.
                            if (!serieBatches.Where(i => i.Number == serialInput && i.QtyOpen > 0).Any())
                            {
                                //not found
                                DialogPrompt notFoundDialogPrompt = new DialogPrompt("Raðnúmer fannst ekki, eða hefur ekki næga birgðarstöðu.", MessageType.Warning, MessageButtons.Ok, false);
                                notFoundDialogPrompt.ShowDialog();
                                return;
                            }
                            else
                            {
                                //found
                                OrderLine.SerieBatch = serialInput;
                            }
                        }
                    }
                    // Adding the line fires OrderLinesOnCollectionChanged, which records it in
                    // addedLines because a new line has no RowId yet.
                    ViewModel.OrderLines.Add((XpressOrderLine)OrderLine);
                    paymentCard.dgDebtorOrderLineGrid.SelectedItem = ((XpressOrderLine)OrderLine);
                    paymentCard.Autoscroll();
                }
            }
            else if (OrderLine.Item != null && ((items.Get(OrderLine.Item) as InvItemClient)?._Blocked ?? false))
            {
                // A blocked item is reported and no line is changed.
                DialogPrompt notFoundDialogPrompt = new DialogPrompt("Vara er læst", MessageType.Warning, MessageButtons.Ok, false);
                notFoundDialogPrompt.ShowDialog();
            }
            else
            {
                // Unknown EAN: plays the system Hand sound, then shows a warning prompt.
                System.Media.SystemSounds.Hand.Play();
                DialogPrompt dialogPrompt = new DialogPrompt("Strikamerki finnst ekki.", MessageType.Warning, MessageButtons.Ok);
                dialogPrompt.ShowDialog();
            }
        }
    }
}
