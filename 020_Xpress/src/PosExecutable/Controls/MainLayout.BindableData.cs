/*
 * Copies the loaded configuration, lookup lists, items and variants into the view model on the UI
 * thread, so bound controls see them. Pricing rules that have no price list yet get one built from
 * their product list or product group and their discount. The code then builds the item collection
 * views, leaving out items in the configured product groups, and clones the starting order onto
 * the configured debtor. It also sets the price lookup, the screen mode, and the quick categories
 * and items from branch JSON. In quick mode it opens the payment card, then focuses the employee
 * ID box.
 */
using System.Windows.Controls;
using PosExecutable.Models;
using System.Windows;
using System.Windows.Data;
using System.Linq;
using Torlatec.ClientTools.DataModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xpress.Models;
using Xpress.Controls.Base;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using Xpress.Util;
using ZenmeTor.Service;
using Torlatec.Common;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.GeneralLedger;
using ZenmeTor.System;
using Torlatec.DataModel;
using Newtonsoft.Json;

namespace PosExecutable.Controls
{
    /// <summary>
    /// Interaction logic for MainLayout.xaml
    /// </summary>
    public partial class MainLayout : UserControl
    {
        private void attachBindableData()
        {
            var currencyCalculator = ViewModel.CurrencyCalculator;
            // Debtors are read before the dispatcher call; a null record set leaves debtorArray
            // null.
            var debtorArray = debtors.GetRecords?.Cast<DebtorClient>();
            Dispatcher.Invoke(() =>
            {
                // Only the grid's selected order line is checked; a line missing either variant
                // source gets it filled by setVariant, with false for the first variant and true
                // for the second.
                var item = paymentCard.dgDebtorOrderLineGrid.SelectedItem as XpressOrderLine;
                if (item is not null)
                {

                    if (item.Variant1Source is null)
                    {
                        setVariant(item, false);
                    }
                    if (item.Variant2Source is null)
                    {
                        setVariant(item, true);
                    }
                }
                ViewModel.Config = Config;
                ViewModel.ComputerList = computerList;
                ViewModel.BranchConfig = branchConfig;
                ViewModel.ApiUser = api.session.User._Name;
                ViewModel.ExchangeRates = exchangeRates;
                ViewModel.CurrencyCalculator = currencyCalculator;
                ViewModel.CurrentCurrency = Currencies.ISK;

                ViewModel.Employees = employees.GetRecords?.Cast<EmployeeClient>();
                // Debtors are exposed sorted by name for binding.
                ViewModel.Debtors = debtorArray!.OrderBy<DebtorClient, string>(c => c.Name);
                ViewModel.AllItems = items.GetRecords?.Cast<InvItemClient>().ToList();
                ViewModel.AllVariantItems = variantitems?.GetRecords?.Cast<InvVariantDetailClient>();

                // Pricing rules
                if (ViewModel.PricingRules is not null)
                {
                    foreach (var pricingRule in ViewModel.PricingRules)
                    {
                        // A rule whose prods list is already set is skipped, so each rule's prices
                        // are built once and kept for later calls.
                        if (pricingRule.prods is null)
                        {
                            List<InvItemClient> prods;
                            // For the "Stakar vörur" rule type, xProducts is a ';'-separated list
                            // of item numbers, and matching items are taken from AllItems.
                            if (pricingRule.xRuleType == "Stakar vörur")
                            {
                                var strengir = pricingRule.xProducts.Split(';');
                                pricingRule.items = strengir;
                                prods = (from i in ViewModel.AllItems where strengir.Contains(i.Item) select i).ToList();
                            }
                            else
                            {
                                // Any other rule type selects items whose "xVolumeDiscountCat"
                                // user field equals the rule's xProductGroup.
                                prods = (from i in ViewModel.AllItems where i.GetUserFieldString("xVolumeDiscountCat") == pricingRule.xProductGroup select i).ToList();
                                pricingRule.items = (from i in prods select i.Item).ToArray();
                                pricingRule.prods = new List<invItemVolumePrices>();
                            }
                            pricingRule.prods = new List<invItemVolumePrices>();
                            // "Fastur afsláttur" subtracts a fixed amount from each sales price;
                            // for example, a price of 1000 with an xDiscountAmount of 150 gives
                            // 850.
                            if (pricingRule.xDiscountType == "Fastur afsláttur")
                            {
                                foreach (var i in prods)
                                {
                                    var prod = new invItemVolumePrices();
                                    prod.item = i.Item;
                                    prod.originalPrice = GetSalesPrice(i);
                                    prod.discPrice = prod.originalPrice - pricingRule.xDiscountAmount;
                                    pricingRule.prods.Add(prod);
                                }
                            }
                            else
                            {
                                // The percentage discount is turned into a multiplier on the sales
                                // price.
                                var discMultiplier = (100 - pricingRule.xDiscountPercentage) / 100;
                                foreach (var i in prods)
                                {
                                    var prod = new invItemVolumePrices();
                                    prod.item = i.Item;
                                    prod.originalPrice = GetSalesPrice(i);
                                    // Rounding is half away from zero before the int conversion,
                                    // so a computed 12.5 becomes 13.
                                    prod.discPrice = Convert.ToInt32(Math.Round(prod.originalPrice * discMultiplier, MidpointRounding.AwayFromZero));
                                    pricingRule.prods.Add(prod);
                                }
                            }
                        }
                    }
                }

                var tmpList = new List<Torlatec.Common.PropValuePair>();
                var filtrukassi = new CollectionViewSource();

                ICollectionView mainItemsView = filtrukassi.View;
                ICollectionView varItemsView = new CollectionViewSource().View;

                // When a product-group field is configured, items whose value in that user field
                // matches any ';'-separated entry of ProductGroupFilter are removed from the main
                // item view.
                if(!string.IsNullOrEmpty(ViewModel.Config.ProductGroupToFilter))
                {
                    string feldur = ViewModel.Config.ProductGroupToFilter;
                    var productGroupFilter = ViewModel.Config.ProductGroupFilter;
                    var strengir = productGroupFilter.Split(";");
                    var nyrFeldur = new List<InvItemClient>();

                    foreach (var invItem in ViewModel.AllItems)
                    {
                        var userField = invItem.GetUserField(feldur);
                        if(userField != null)
                        {
                            foreach(string s in strengir)
                            {
                                if(s == userField.ToString())
                                {
                                    nyrFeldur.Add(invItem);
                                }
                            }
                        }
                    }
                    // Except compares the item sets, so an item matched by more than one filter
                    // entry is still removed only once.
                    mainItemsView = new CollectionViewSource { Source = (ViewModel.AllItems.Except(nyrFeldur)).ToList() }.View;
                }
                else
                {
                    mainItemsView = new CollectionViewSource { Source = ViewModel.AllItems }.View;
                }
                varItemsView = new CollectionViewSource { 
                    Source = ViewModel.AllVariantItems
                }.View;

                ViewModel.MainItems = mainItemsView;
                ViewModel.MainVarItems = varItemsView;
                // This must run before the order is built, because the next steps read
                // ViewModel.Debtor as the order's master.
                SetDebtorFromConfig();
                // The view model works on a clone of initialOrder rather than on initialOrder
                // itself.
                ViewModel.Order = (DebtorOrderClient)Torlatec.Common.StreamingManager.Clone(initialOrder);
                ViewModel.Order.SetMaster(ViewModel.Debtor);
                ViewModel.PaymentTermCache = paymentTerms;

                if (ViewModel.Config != null)
                {
                    // UIType is compared without regard to case; only "quick" selects the
                    // quick-items look, and any other value selects the normal look.
                    if (ViewModel.Config.UIType.ToLower() == "quick")
                    {
                        ViewModel.IsQuickItemsLook = true;
                        ViewModel.IsNormalLook = false;
                    }
                    else
                    {
                        ViewModel.IsQuickItemsLook = false;
                        ViewModel.IsNormalLook = true;
                    }
                }

                if (ViewModel.Order is not null)
                {
                    // The price lookup is tied to the new order, and it is given the current
                    // debtor. Reading ExchangeTask starts or fetches the exchange task without
                    // waiting for it, and exchangeRate takes whatever ExchangeRate holds at this
                    // point.
                    PriceLookup = new FindPrices(ViewModel.Order, api);
                    if (PriceLookup is not null)
                    {
                        PriceLookup.debtor = ViewModel.Debtor;
                        var dontwait = PriceLookup.ExchangeTask;
                        exchangeRate = PriceLookup.ExchangeRate;
                    }
                }
                if (ViewModel.Config != null)
                {
                    if (ViewModel.Config.QuickJSON != null)
                    {
                        // The categories come from BranchConfig.QuickJson, with an empty list when
                        // the branch config or its JSON is null.
                        var categories = JsonConvert.DeserializeObject<List<Category>>(ViewModel.BranchConfig?.QuickJson ?? "[]");
                        var quickCategories = new ObservableCollection<Category>(categories);
                        foreach (var category in categories)
                        {
                            foreach (var quickItem in category.QuickItems)
                            {
                                // Each quick item is linked to its product by item number; with no
                                // match Product is null, and SingleOrDefault throws if more than
                                // one item has that number.
                                quickItem.Product = ViewModel.AllItems.SingleOrDefault(i => i.Item == quickItem.Item);
                            }
                        }
                        ViewModel.QuickCategories = quickCategories;
                    }

                    if (ViewModel.Config.QuickItems != null)
                    {
                        // Quick-bar items are read the same way from BranchConfig.QuickItems and
                        // linked to products by item number.
                        var quickItems = new ObservableCollection<QuickItem>(JsonConvert.DeserializeObject<List<QuickItem>>(ViewModel.BranchConfig?.QuickItems ?? "[]"));
                        foreach (var quickItem in quickItems)
                        {
                            quickItem.Product = ViewModel.AllItems.SingleOrDefault(i => i.Item == quickItem.Item);
                        }
                        ViewModel.QuickItemBarItems = quickItems;
                    }
                }
                // The payment panel is shown only in quick mode. There the toggle is checked and
                // the expand storyboard is started by hand, so the card opens.
                ViewModel.PaymentShow = ViewModel.IsQuickItemsLook;
                if (ViewModel.PaymentShow)
                {
                    var toggle = this.paymentCard.paymentCardToggleButton;
                    toggle.IsChecked = true;
                    this.paymentCard.OnClickToggleExpand.Storyboard.Begin();
                }
            });

            // Invoke is synchronous, so focus moves to the employee ID box only after all the
            // bindings above are set.
            Dispatcher.Invoke(() => EmployeeIdTextBox.Focus());
        }
    }
}
