/*
 * Loads the cached lookup data a point-of-sale screen needs and keeps it current. It also resolves
 * barcodes on order lines to items and variants, resets the screen for a new sale, and picks the
 * customer for the current order. LoadCache fills the shared cache fields and reads the POS,
 * computer and branch settings, closing the application if they cannot be read. It then builds the
 * currency calculator and calls PosScreen. resyncCache later reloads customers and items and
 * rebuilds the filtered item view, while FindOnEAN tries the item cache, then the text records
 * LoadCache loaded, then FindOnEANVariant. The debtor setters and ClearAllAndSetupNew read debtors
 * and Config, so they rely on LoadCache having run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Helpers;
using Newtonsoft.Json;
using PosExecutable.Controls.Base;
using PosExecutable.Controls.Payment;
using PosExecutable.Models;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.ClientTools.Util;
using Torlatec.Common;
using Torlatec.DataModel;
using Xpress.Controls.Base;
using Xpress.Models;
using Xpress.Util;

namespace PosExecutable.Controls
{
    /// <summary>
    /// Interaction logic for MainLayout.xaml
    /// </summary>
    public partial class MainLayout : UserControl
    {
        /// <summary>
        /// Fills the order line's item from its EAN and returns at once with no change when the EAN
        /// is blank or whitespace. A non-blocked match in Items sets the EAN and item. A miss
        /// searches InvItemEanRecord, and a remaining miss falls through to FindOnEANVariant.
        /// </summary>
        public async Task FindOnEAN(DCOrderLineClient rec, SQLCache Items, QueryAPI api, FindPrices PriceLookup)
        {
            string EAN = rec._EAN;
            if (string.IsNullOrWhiteSpace(EAN))
                return;
            // The match ignores case under the current culture, and when several items share the
            // EAN, the first in the cache wins.
            InvItem item = ((InvItem[])Items.GetNotNullArray).Where(item => string.Compare(item._EAN, EAN, StringComparison.CurrentCultureIgnoreCase) == 0).FirstOrDefault();

            // A blocked item leaves the line unchanged, and since item stays non-null it also
            // skips the variant fallback at the end.
            if (item != null && !item._Blocked)
            {
                rec._EAN = item._EAN;
                rec.Item = item._Item;
            }
            else if (item == null)
            {
                // Text records are compared with exact equality, unlike the case-insensitive match
                // above. A record counts only if it has a name group and at least one of the five
                // variants set.
                if (ViewModel.InvItemEanRecord.Count() > 0)
                {
                    var easyDescriptionItem = ViewModel.InvItemEanRecord.FirstOrDefault(i => i.EAN == EAN && i.ItemNameGroup != null && (i._Variant1 != null || i._Variant2 != null || i._Variant3 != null || i._Variant4 != null || i._Variant5 != null));
                    if (easyDescriptionItem != null)
                    {
                        rec._EAN = easyDescriptionItem.EAN;
                        rec.Item = easyDescriptionItem.Item;
                        // item takes the record's InvItem. If that is null, the fallback below
                        // still runs after the line's fields have been set here.
                        item = easyDescriptionItem.InvItem;
                        rec.Item = easyDescriptionItem._Item;
                        rec.Variant1 = easyDescriptionItem._Variant1;
                        rec.Variant2 = easyDescriptionItem._Variant2;
                        rec.Variant3 = easyDescriptionItem._Variant3;
                        rec.Variant4 = easyDescriptionItem._Variant4;
                        rec.Variant5 = easyDescriptionItem._Variant5;
                        rec._EAN = easyDescriptionItem._EAN;
                        // Cost price is copied only when nonzero, so a zero cost keeps whatever
                        // the line already had.
                        if (item != null && item._CostPrice != 0)
                            rec._CostPrice = item._CostPrice;
                    }
                }
            }

            if (item == null)
            {
                // A price finder is built from the current order only when the caller passed none;
                // api must also be a CrudAPI for this cast.
                PriceLookup ??= new FindPrices(ViewModel.Order, (CrudAPI)api);
                await FindOnEANVariant(rec, api, PriceLookup);
            }
        }

        /// <summary>
        /// Customer-specific prices take precedence: when customer prices are in use and
        /// GetCustomerPriceFromEAN returns true, the server variant lookup is skipped. Otherwise
        /// the variant detail for the EAN is fetched and its item, five variants, EAN and nonzero
        /// cost price are copied onto the line.
        /// </summary>
        private static async Task FindOnEANVariant(DCOrderLineClient rec, QueryAPI api, FindPrices PriceLookup)
        {
            if (PriceLookup != null && PriceLookup.UseCustomerPrices)
                if (await PriceLookup.GetCustomerPriceFromEAN(rec))
                    return;

            var grpApi = new ZenmeTor.Inventory.ReportAPI(api);
            var variantDet = await grpApi.GetInvVariantDetail(rec._EAN);
            if (variantDet != null)
            {
                rec.Item = variantDet._Item;
                rec.Variant1 = variantDet._Variant1;
                rec.Variant2 = variantDet._Variant2;
                rec.Variant3 = variantDet._Variant3;
                rec.Variant4 = variantDet._Variant4;
                rec.Variant5 = variantDet._Variant5;
                rec._EAN = variantDet._EAN;
                if (variantDet._CostPrice != 0)
                    rec._CostPrice = variantDet._CostPrice;
            }
        }

        /// <summary>
        /// Reloads customers and items at most once per 30 seconds, measured by the debtor cache
        /// age: an age of 12 seconds returns at once, and an age of 45 seconds reloads both.
        /// Debtors are exposed sorted by name.
        /// </summary>
        public async void resyncCache()
        {
            if (debtors.CacheAge < TimeSpan.FromSeconds(30))
                return;

            debtors = await api.LoadCache(typeof(Torlatec.DataModel.Debtor), true);
            ViewModel.Debtors = debtors.GetRecords.Cast<DebtorClient>().OrderBy(c => c.Name);
            items = await api.LoadCache(typeof(Torlatec.DataModel.InvItem), true);
            ViewModel.AllItems = items.GetRecords?.Cast<InvItemClient>().ToList();
            // This empty view is only a starting value; both branches below replace it.
            ICollectionView viewSource = new CollectionViewSource().View;

            // ProductGroupToFilter names an item user field, and ProductGroupFilter is a
            // semicolon-separated list of values to hide. With list "A;B", an item whose field
            // reads "B" is hidden, while one reading "C" or having no value stays.
            if (!string.IsNullOrEmpty(ViewModel.Config.ProductGroupToFilter))
            {
                String DimensionToFilter = ViewModel.Config.ProductGroupToFilter;
                String[] itemTypeFilter = ViewModel.Config.ProductGroupFilter.Split(";");
                List<InvItemClient> itemstofilter = new List<InvItemClient>();
                foreach (InvItemClient item in ViewModel.AllItems)
                {
                    Object? value = item.GetUserField(DimensionToFilter);

                    if (value != null)
                        foreach (string s in itemTypeFilter)
                        {
                            if (s == value.ToString())
                                itemstofilter.Add(item);
                        }
                }
                // Except yields each remaining item once, so an item added to itemstofilter more
                // than once is still removed only once.
                viewSource = new CollectionViewSource { Source = ViewModel.AllItems.Except(itemstofilter) }.View;

            }
            else
            {
                viewSource = new CollectionViewSource { Source = ViewModel.AllItems }.View;
            }

            if (viewSource != null)
                viewSource.Filter = (ViewModel.Filter);
            ViewModel.MainItems = viewSource;

        }

        /// <summary>
        /// Each ??= keeps a cache already held, and otherwise takes the company's cache before
        /// loading from the server. Because of ConfigureAwait(false), later steps may run off the
        /// UI thread, which is why UI work below goes through the Dispatcher.
        /// </summary>
        protected async Task LoadCache()
        {
            var Comp = api.CompanyEntity;

            employees ??= Comp.GetCache(typeof(Employee)) ?? await api.LoadCache(typeof(Employee)).ConfigureAwait(false);
            debtors ??= Comp.GetCache(typeof(Debtor)) ?? await api.LoadCache(typeof(Debtor)).ConfigureAwait(false);
            var debtorArray = debtors.GetRecords.Cast<DebtorClient>();
            itemGroups ??= Comp.GetCache(typeof(InvGroup)) ?? await api.LoadCache(typeof(InvGroup)).ConfigureAwait(false);
            items ??= Comp.GetCache(typeof(InvItem)) ?? await api.LoadCache(typeof(InvItem)).ConfigureAwait(false);


            // Unlike the ??= caches, the EAN text records are queried again on every call;
            // FindOnEAN reads them.
            ViewModel.InvItemEanRecord = new List<InvItemTextClient>(await api.Query<InvItemTextClient>());
            vats ??= Comp.GetCache(typeof(GLVat)) ?? await api.LoadCache(typeof(GLVat)).ConfigureAwait(false);
            debtorGroups ??= Comp.GetCache(typeof(DebtorGroup)) ?? await api.LoadCache(typeof(DebtorGroup)).ConfigureAwait(false);
            // Warehouses are loaded only for companies that use them, and straight from the server
            // without checking the company cache.
            if (Comp.Warehouse)
                warehouse ??= await api.LoadCache(typeof(InvWarehouse)).ConfigureAwait(false);

            paymentTerms ??= Comp.GetCache(typeof(PaymentTerm)) ?? await api.LoadCache(typeof(PaymentTerm)).ConfigureAwait(false);
            // Rates are queried for a date range from seven days before today through today,
            // written as a "start..end" string in short date format.
            exchangeRates ??= await api.Query<ExchangeRateClient>(new[] {
                PropValuePair.GenereteWhereElements("Date", typeof(DateTime), DateTime.Today.AddDays(-7).ToShortDateString() + ".." + DateTime.Today.ToShortDateString()) });
            // Keeps only rates whose first currency is EUR and, for each second currency, the
            // newest by date; three EUR-to-USD rows on different days reduce to the latest one.
            // This runs even when the rates were already loaded.
            exchangeRates = exchangeRates
                .Where(o => o.CCY1 == "EUR")
                .GroupBy(o => o.CCY2)
                .Select(o => o.OrderByDescending(d => d.Date).First())
                .ToArray();

            // Any exception while reading these settings shows a warning, ends the log session and
            // shuts the application down. Invoke blocks until the dialog is closed, and the method
            // then returns without finishing setup.
            try
            {
                Config = await GetPosConfig(api);
                computerList = await GetComputerList(api);
                branchConfig = await GetBranchSettings(api);
                // Volume pricing rules go straight onto the view model for price calculation
                // elsewhere.
                ViewModel.PricingRules = await GetVolumePricing(api); ;
            }
            catch (Exception)
            {
                Dispatcher.Invoke(() =>
                {
                    new DialogPrompt("XPressPOS er ekki uppsett í þessu fyrirtæki.", MessageType.Warning, MessageButtons.Ok).ShowDialog();

                    if (Globals.log4j != null)
                    {
                        Globals.log4j.Log("Log session ended.", 1, true);
                        Globals.log4j = null;
                    }

                    System.Windows.Application.Current.Shutdown();
                });
                return;
            }

            // Also covers the case where the reads succeed but return nothing. Shutdown is asked
            // for through Dispatcher.Invoke, and the method returns after the dialog
            // closes.
            if (branchConfig == null || Config == null || computerList == null)
            {
                Dispatcher.Invoke(() =>
                {
                    new DialogPrompt("XPressPOS er ekki uppsett í þessu fyrirtæki.", MessageType.Warning, MessageButtons.Ok).ShowDialog();

                    if (Globals.log4j != null)
                    {
                        Globals.log4j.Log("Log session ended.", 1, true);
                        Globals.log4j = null;
                    }

                    System.Windows.Application.Current.Shutdown();
                });
                return;
            }

            // LogoutTimer is in seconds and 0 turns the session timer off; the timer is created on
            // the UI thread.
            if (Config.LogoutTimer != 0)
                Dispatcher.Invoke(() => InitSessionTimer(TimeSpan.FromSeconds(Config.LogoutTimer)));

            // Variant caches are loaded only for companies with item variants. The variant details
            // use the company's LoadCache and are reassigned on each call rather than kept through
            // ??=.
            if (Comp.ItemVariants)
            {
                standardVariants ??= Comp.GetCache(typeof(InvStandardVariant)) ?? await api.LoadCache(typeof(InvStandardVariant)).ConfigureAwait(false);
                variants1 ??= Comp.GetCache(typeof(InvVariant1)) ?? await api.LoadCache(typeof(InvVariant1)).ConfigureAwait(false);
                variants2 ??= Comp.GetCache(typeof(InvVariant2)) ?? await api.LoadCache(typeof(InvVariant2)).ConfigureAwait(false);

                variantitems = Comp.GetCache(typeof(InvVariantDetailClient)) ?? await Comp.LoadCache(typeof(InvVariantDetailClient), api);
            }
            if (Comp.DeliveryAddress)
                installationCache = Comp.GetCache(typeof(WorkInstallation)) ?? await api.LoadCache(typeof(WorkInstallation)).ConfigureAwait(false);

            // The calculator uses ISK as base currency and applies both the configured percentage
            // and the fixed commission from the POS settings.
            var currencyCalculator = await CurrencyCalculator.CreateCurrencyCalculatorAsync(api, Config.CurrencyCommissionPercent,
               baseCurrency: Currencies.ISK, fixedCommission: Config.CurrencyCommissionFixed);

            // The calculator is set on the UI thread, and awaiting BeginInvoke makes sure it is in
            // place before data is bound.
            await Dispatcher.BeginInvoke(new Action(() =>
                {
                    ViewModel.CurrencyCalculator = currencyCalculator;
                }));

            // Binding, payment setup and the POS screen follow in this order, after every cache
            // and setting above is loaded; the item tab index is set last on the UI thread.
            attachBindableData();

            await ViewModel.PopulatePaymentConfigs();

            PosScreen();

            Dispatcher.Invoke(() => ViewModel.SelectedItemTabIndex = 4);
        }

        /// <summary>
        /// Uses the default account from the POS settings, which counts as a known customer, so it
        /// is marked verified and locked from editing.
        /// </summary>
        private void SetDebtorFromConfig()
        {
            ViewModel.Debtor = debtors.Get<DebtorClient>(Config.DefaultAccount);
            ViewModel.DebtorIsVerified = true;
            ViewModel.DebtorIsEditable = false;
        }

        /// <summary>
        /// Resets the view model for a new sale and shows the configured welcome texts on the line
        /// display when one is present.
        /// </summary>
        public void ClearAllAndSetupNew()
        {
            Globals.log4j.Log("Ný sala", 1, true);
            if (Config.LineDisplayPresent)
            {
                var display = LineDisplay.GetDisplay("LineDisplay");
                display.PrintStrings(LineDisplay.TextAlign.Left, Config.LineDisplay_WelcomeText1, Config.LineDisplay_WelcomeText2);

            }
            bHaldaAframOgKlaraSolu = true;
            beidnaNumer = "";
            ViewModel._DebtorNotEmpty = false;
            ViewModel.Order = null;
            ViewModel.Debtor = debtors.Get<DebtorClient>(Config.DefaultAccount);
            // The order is rebuilt from initialOrder through StreamingManager.Clone, then linked
            // to the company and to the default debtor set just above.
            ViewModel.Order = Torlatec.Common.StreamingManager.Clone(initialOrder) as DebtorOrderClient;
            ViewModel.Order?.SetMaster(api.CompanyEntity);
            ViewModel.Order?.SetMaster(ViewModel.Debtor);
            ViewModel.OrderLines.Clear();
            ViewModel.PaidAmount = 0;
            ViewModel.PaymentRecords.Clear();
            ViewModel.RemainingPayment = 0;
            ViewModel.ToPay = 0;
            ViewModel.CurrentCurrency = Currencies.ISK;
            ViewModel.email = "";
            ViewModel.SearchString = "";
            ViewModel.DebtorAccount = Config.DefaultAccount;
            ViewModel.GiftCards.Clear();
            ViewModel.G2WCards.Clear();
            ViewModel.IsCreditNote = null;
            ViewModel.IsSettingsDrawerOpen = false;
            ViewModel.PaidWithCurr = false;
            ViewModel.PPTransRefNum = null;



            // The payment card is closed only in the standard look. Focus then goes to the
            // categories in the quick-items look and to the back panel otherwise.
            if (!ViewModel.IsQuickItemsLook) { paymentCard.PaymentCard_Close(this, EventArgs.Empty); }

            ViewModel.Focused = paymentCard.toPayTextBox;

            if (ViewModel.IsQuickItemsLook)
            {
                Categories.Focus();
            }
            else
            {
                BackPanel.Focus();
            }
        }

        /// <summary>
        /// Picks a customer by part of the name. Nothing happens when there is no current debtor or
        /// the key equals the current account, and an empty key falls back to the default account.
        /// </summary>
        public void SetDebtorFromDebtorName(string debtorKey)
        {
            if (ViewModel.Debtor == null)
                return;

            if (ViewModel.Debtor.Account == debtorKey)
                return;

            if (string.IsNullOrEmpty(debtorKey))
            {

                SetDebtorFromConfig();
            }
            else
            {
                DebtorClient debtor = null;
                try
                {
                    // Takes the first debtor, in Debtors order, whose lowercased name contains the
                    // key; a key "street" matches a debtor named "Main Street Store". Any
                    // exception during the search is swallowed and treated as no match.
                    debtor = ViewModel.Debtors?.Where(s => !string.IsNullOrEmpty(s.Name) && ((s.Name).ToLower()).Contains(debtorKey)).FirstOrDefault();
                }
                catch (Exception) { }
                if (debtor != null)
                {
                    ViewModel.Debtor = debtor;
                    ViewModel.DebtorNameIsEditable = false;
                    ViewModel.DebtorIsVerified = true;
                }
                else
                {
                    // On a miss the name becomes editable and the method returns, so the order
                    // keeps its previous master.
                    ViewModel.DebtorNameIsEditable = true;
                    return;
                }
            }

            ViewModel.Order?.SetMaster(ViewModel.Debtor);
            ViewModel.Order?.SetMaster(ViewModel.ActiveEmployee);
        }

        /// <summary>
        /// Picks a customer by exact account. A known account is used as is, while an unknown key
        /// builds a new, editable debtor whose source depends on the key's length. A 10-character
        /// key goes to the company register, then to NatReg. A 7-character key is stored as the
        /// phone number, and any other length gives a bare debtor.
        /// </summary>
        public async Task SetDebtorFromDebtorCard(string debtorKey)
        {
            if (ViewModel.Debtor == null)
                return;

            if (ViewModel.Debtor.Account == debtorKey)
                return;

            if (string.IsNullOrEmpty(debtorKey))
            {

                SetDebtorFromConfig();
            }
            else
            {
                // SingleOrDefault throws InvalidOperationException if two debtors share the
                // account.
                var debtor = ViewModel.Debtors.SingleOrDefault(d => d.Account == debtorKey);
                if (debtor != null)
                {
                    ViewModel.Debtor = debtor;
                    ViewModel.DebtorIsEditable = false;
                    ViewModel.DebtorIsVerified = true;
                }
                else
                {
                    ViewModel.DebtorIsVerified = false;
                    if (debtorKey.Length == 10)
                    {
                        var comp = await CheckForCompanyReg(debtorKey);
                        // A company record counts only when it carries a cvrNumber. A debtor built
                        // from it stays unverified, since DebtorIsVerified was set false above and
                        // is not changed on this path.
                        if (comp != null && comp.cvrNumber != null)
                        {
                            {
                                Globals.log4j.Log("Kennitalan " + debtorKey + " fannst í fyrirtækjaskrá.", 1, true);
                                string Street = comp.Street;
                                string Address = "";
                                string PostalCode = "";
                                string City = "";

                                  if (Street != null)
                                {
                                    // Street is split on spaces, and Address1 gets its first two
                                    // words. Streets with this prefix hold a two-word place name,
                                    // so the city is the last two words and the postal code the
                                    // third from last; other streets use the last word and the one
                                    // before it.
                                    if (Street?.StartsWith("Borgarfjörður eystri") == true)
                                    {
                                        var split = Street.Split(" ");
                                        Address = split[0] + " " + split[1];
                                        PostalCode = split[split.Length - 3];
                                        City = split[split.Length - 2] + " " + split[split.Length - 1];
                                    }
                                    else
                                    {
                                        var split = Street.Split(" ");
                                        Address = split[0] + " " + split[1];
                                        PostalCode = split[split.Length - 2];
                                        City = split[split.Length - 1];
                                    }
                                }

                                ViewModel.Debtor = new DebtorClient()
                                {
                                    Account = comp.cvrNumber,
                                    _LegalIdent = comp.cvrNumber,
                                    Name = comp.Name,
                                    Address1 = Address,
                                    ZipCode = comp.Zipcode,
                                    City = comp.City,
                                };
                            }
                        }
                        else
                        {
                            ViewModel.DebtorIsVerified = false;
                            {
                                // The NatReg client is created once, on first use, from the
                                // company's "RegDetailKey" user field and reused afterwards.
                                _natReg ??= new NatReg(api.CompanyEntity.GetUserFieldString("RegDetailKey"));

                                var result = await _natReg.SearchAsync(debtorKey);

                                // Only a return code of "0" counts as found; any other result
                                // leaves a debtor that holds just the key as account and legal
                                // identifier.
                                if (result != null && result.Retkod == "0")
                                {
                                    Globals.log4j.Log("Kennitalan " + debtorKey + " fannst í þjóðskrá.", 1, true);
                                    ViewModel.Debtor = new DebtorClient()
                                    {
                                        Account = result.Kennitala,
                                        _LegalIdent = result.Kennitala,
                                        Name = result.Nafn,
                                        Address1 = result.Heimili,
                                        ZipCode = result.Postnr,
                                        City = result.Postfang
                                    };
                                    ViewModel.DebtorIsVerified = true;
                                }
                                else
                                {
                                    ViewModel.Debtor = new DebtorClient()
                                    {
                                        Account = debtorKey,
                                        _LegalIdent = debtorKey,
                                        Name = "",
                                    };
                                }
                            }
                        }
                    }
                    else if (debtorKey.Length == 7)
                    {
                        ViewModel.Debtor = new DebtorClient()
                        {
                            Account = debtorKey,
                            Name = "",
                            Phone = debtorKey
                        };
                    }
                    else
                    {
                        ViewModel.Debtor = new DebtorClient()
                        {
                            Account = debtorKey,
                            Name = "",
                            Phone = ""
                        };
                    }
                    ViewModel.DebtorIsEditable = true;
                }

            }
            // The order is linked to the chosen debtor and gets the active employee's key, or null
            // when there is no active employee.
            ViewModel.Order?.SetMaster(ViewModel.Debtor);
            if (ViewModel.Order != null)
                ViewModel.Order.Employee = ViewModel.ActiveEmployee?.KeyStr;
        }

        /// <summary>
        /// Sends the key as the cvrNumber query parameter and deserializes the response body. A
        /// body that fails to parse gives null, but errors from the request itself are not caught
        /// here and reach the caller.
        /// </summary>
        private async Task<companyData> CheckForCompanyReg(string debtorKey)
        {
            using (HttpClient client = new HttpClient())
            {
                client.BaseAddress = new Uri("https://company-lookup.example/api/getComp");
                var response = await client.GetAsync($"?cvrNumber={debtorKey}");
                var responseString = await response.Content.ReadAsStringAsync();

                try
                {
                    var company = JsonConvert.DeserializeObject<companyData>(responseString);
                    return company;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}
