/*
 * Handles the main point-of-sale layout's toolbar and quick-item actions: ending the session,
 * closing side panels, switching user and adding a tapped inventory item to the current order.
 * Both quick-item handlers follow the same path. A blocked item is refused. An item already on an
 * order line has that line's quantity raised. Any other ordinary item gets a new priced line.
 * Variable-price, gift card and Gift2Wallet items go to their own handlers. All of these work on
 * ViewModel.OrderLines and keep paymentCard's order grid selected and scrolled to the touched
 * line.
 */
using MaterialDesignThemes.Wpf;
using PdfiumViewer;
using PosExecutable.Controls.Base;
using PosExecutable.Controls.Settings;
using PosExecutable.Models;
using PrinterApiLibary;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.Common.Enums;
using Torlatec.Common.User;
using Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Http;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Xpress.Controls.Base;
using Xpress.Models;
using Xpress.Util;
using Path = System.IO.Path;
using Velopack;
using Velopack.Sources;
using System.Threading.Channels;
using Exception = System.Exception;
using Newtonsoft.Json.Linq;
using System.Runtime.Caching;
using System.Runtime.Caching.Configuration;


namespace PosExecutable.Controls
{
    /// <summary>
    /// Interaction logic for MainLayout.xaml
    /// </summary>
    public partial class MainLayout : UserControl
    {
        /// <summary>
        /// Built once with default Options and shared by every MainLayout instance, because the
        /// field is static.
        /// </summary>
        internal static Xpress.Util.Sift4 sifter = new Xpress.Util.Sift4(new Xpress.Util.Sift4.Options());

        /// <summary>
        /// The log is sent and cleared before shutdown is requested, so the final "session ended"
        /// entry has been handed to SendaOgNulla first. The log is skipped entirely when no logger
        /// is active.
        /// </summary>
        async void btnExit_Click(object sender, RoutedEventArgs e)
        {
            if (Globals.log4j != null)
            {
                Globals.log4j.Log("Log session ended", 1, true);
                await Globals.log4j.SendaOgNulla();
                Globals.log4j = null;
            }
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Closes both right-hand panels of the payment card, the debtor panel and the payment
        /// panel, in that order.
        /// </summary>
        void SettingsCard_OnCloseRightBar(object sender, EventArgs e)
        {
            paymentCard.DebtorCard_Close(sender, e);
            paymentCard.PaymentCard_Close(sender, e);
        }

        /// <summary>
        /// Closing side panels from the back panel reuses the right-bar close, so both events leave
        /// the same panels shut.
        /// </summary>
        void BackPanel_OnCloseSidePanels(object sender, EventArgs e)
        {
            SettingsCard_OnCloseRightBar(sender, e);
        }

        async void QuickItems_OnClick(object sender, RoutedEventArgs e)
        {
            // The tapped element's DataContext must be an InvItemClient, otherwise the click is
            // ignored.
            if (!(((FrameworkElement)e.OriginalSource).DataContext is InvItemClient)) return;
            InvItemClient item = ((FrameworkElement)e.OriginalSource).DataContext as InvItemClient;
            if (item == null) return;

            if (item.Blocked)
            {
                DialogPrompt lockedItemPrompt = new DialogPrompt("Vara er læst", MessageType.Warning);
                lockedItemPrompt.ShowDialog();
                return;
            }

            // The line is merged only when the item already has an order line and is not a
            // variable-price, gift card or Gift2Wallet item. Those special items always get
            // separate handling, even if repeated.
            if (ViewModel.OrderLines.Any(o => o.Item == item.Item) && !Config.VariablePriceItems.Contains(item.Item) &&
                !Config.GiftCardItem.Contains(item.Item) && !Config.Gift2WalletItem.Contains(item.Item))
            {
                var orderLine = ViewModel.OrderLines.First(o => o.Item == item.Item);
                // Example: tapping the same item three times gives one line with Qty 3, not three
                // lines.
                ViewModel.OrderLines.First(o => o.Item == item.Item).Qty += 1;
                paymentCard.dgDebtorOrderLineGrid.SelectedItem = orderLine;
                ViewModel.RequestRecalculate();
                paymentCard.Autoscroll();
            }
            else if(!Config.VariablePriceItems.Contains(item.Item) && !Config.GiftCardItem.Contains(item.Item) && !Config.Gift2WalletItem.Contains(item.Item))
            {
                var orderLine = Activator.CreateInstance(typeof(XpressOrderLine)) as XpressOrderLine;
                SetOrderLineValues(orderLine, ViewModel.Debtor, ViewModel.Order, item);
                orderLine.Qty = 1;
                orderLine.QtyNow = orderLine.Qty;
                // The item-number check runs after SetOrderLineValues. If that leaves the line
                // with no item number, the line is resolved by EAN through the shared items cache
                // and api.
                if (string.IsNullOrEmpty(orderLine.Item))
                    await FindOnEAN(orderLine, items, api);
                // The customer-specific price is fetched before the line is added, so the grid
                // shows the priced line.
                await PriceLookup.GetCustomerPriceFromEAN(orderLine);
                ViewModel.OrderLines.Add(orderLine);

                paymentCard.dgDebtorOrderLineGrid.SelectedItem = orderLine;
                paymentCard.Autoscroll();
            }
            else
            {
                // Each list is checked on its own, so an item listed in more than one list
                // triggers each matching handler.
                if (Config.VariablePriceItems.Contains(item.Item))
                    VariablePriceItemSelected(item);
                if (Config.GiftCardItem.Contains(item.Item))
                    GiftCardItemSelcted(item);
                if (Config.Gift2WalletItem.Contains(item.Item))
                    G2WItemSelected(item);
            }
        }
        /// <summary>
        /// The sender itself is the InvItemClient; any other sender type makes the cast throw.
        /// </summary>
        async void BackPanel_OnQuickItemSelected(object sender, EventArgs e)
        {
            InvItemClient item = (InvItemClient)sender;
            if (item == null) return;
            if (item.Blocked)
            {
                DialogPrompt lockedItemPrompt = new DialogPrompt("Vara er læst", MessageType.Warning);
                lockedItemPrompt.ShowDialog();
                return;
            }

            // Collects every active volume-pricing rule that names this item, keeping the order of
            // ViewModel.PricingRules.
            var arrayOfRules = new List<VolumePricing>();

            if (ViewModel.PricingRules != null)
            {
                foreach (VolumePricing rule in ViewModel.PricingRules)
                {
                    if (rule.xActive)
                    {
                        if (rule.items.Contains(item.Item))
                        {
                            arrayOfRules.Add(rule);
                        }
                    }
                }
            }

            if (ViewModel.OrderLines.Any(o => o.Item == item.Item) && !Config.VariablePriceItems.Contains(item.Item) &&
                !Config.GiftCardItem.Contains(item.Item) && !Config.Gift2WalletItem.Contains(item.Item))
            {
                var orderLine = ViewModel.OrderLines.First(o => o.Item == item.Item);
                ViewModel.OrderLines.First(o => o.Item == item.Item).Qty += 1;
                paymentCard.dgDebtorOrderLineGrid.SelectedItem = orderLine;
                paymentCard.Autoscroll();

                // Only the first collected rule is tested for the item, but the whole list is
                // passed to VolumePricingItemSelected.
                if (arrayOfRules.Count != 0)
                {
                    if (arrayOfRules.First().items.Contains(item.Item))
                    {
                        VolumePricingItemSelected(arrayOfRules);
                    }
                }
                // On the merge path the recalculation runs whether or not a volume rule applied.
                ViewModel.RequestRecalculate();
            }
            else if(!Config.VariablePriceItems.Contains(item.Item) && !Config.GiftCardItem.Contains(item.Item) && !Config.Gift2WalletItem.Contains(item.Item))
            {
                var orderLine = Activator.CreateInstance(typeof(XpressOrderLine)) as XpressOrderLine;
                // The item number is set before SetOrderLineValues, unlike the click handler.
                orderLine.Item = item.Item;
                SetOrderLineValues(orderLine, ViewModel.Debtor, ViewModel.Order, item);
                orderLine.Qty = 1;
                orderLine.QtyNow = orderLine.Qty;
                if (string.IsNullOrEmpty(orderLine.Item))
                    await FindOnEAN(orderLine, items, api);
                await PriceLookup.GetCustomerPriceFromEAN(orderLine);

                // For items needing a serial or batch, the entered number must match a batch of
                // this item with QtyOpen above zero, or the line is never added. If the item has
                // no batches at all, the line is added without one.
                if (item.MandatorySerialBatch)
                {
                    var filter = new List<PropValuePair>()
                    {
                        PropValuePair.GenereteWhereElements("Item",
                            typeof(string), item.Item)
                    };
                    var serialBatches = await api.Query<InvSerieBatchClient>(filter);

                    if (serialBatches.Any())
                    {
                        var serialInput = "";
                        DialogPrompt addSerialNumberWindow = new DialogPrompt("", MessageType.AddSerialNumber, MessageButtons.OkCancel, true);
                        
                        // A cancelled or closed dialog leaves the input empty, and that empty
                        // value still goes through the match below.
                        if (addSerialNumberWindow.ShowDialog() ?? false)
                        {
                            serialInput = addSerialNumberWindow.resultText;
                        }

                        if (serialBatches.Where(i => i.Number == serialInput && i.QtyOpen > 0).Any())
                        {
                            orderLine.SerieBatch = serialInput;
                        }
                        else
                        {
                            DialogPrompt serialNotFoundPrompt = new DialogPrompt("Raðnúmer fannst ekki, eða hefur ekki næga birgðarstöðu.", MessageType.Warning, MessageButtons.Ok, false, null);
                            serialNotFoundPrompt.ShowDialog();
                            return;
                        }
                    }
                }

                ViewModel.OrderLines.Add(orderLine);

                paymentCard.dgDebtorOrderLineGrid.SelectedItem = orderLine;
                paymentCard.Autoscroll();

                // On a new line, recalculation is requested only when a volume rule applies.
                if (arrayOfRules.Count != 0)
                {
                    if (arrayOfRules.First().items.Contains(item.Item))
                    {
                        VolumePricingItemSelected(arrayOfRules);
                        ViewModel.RequestRecalculate();
                    }
                }
            }
            else
            {
                if (Config.VariablePriceItems.Contains(item.Item)) 
                    VariablePriceItemSelected(item);
                if (Config.GiftCardItem.Contains(item.Item))
                    GiftCardItemSelcted(item);
                if (Config.Gift2WalletItem.Contains(item.Item))
                    G2WItemSelected(item);
            }
        }

        /// <summary>
        /// Raised by changeUserClick after the saved login and key handlers have been removed.
        /// </summary>
        public event EventHandler ChangeUserEvent;

        /// <summary>
        /// A remembered login is cleared and saved first, so the next start asks for credentials
        /// again.
        /// </summary>
        void changeUserClick(object sender, RoutedEventArgs e)
        {
            if (Xpress.Properties.Settings.Default.keepMeLoggedIn)
            {
                Xpress.Properties.Settings.Default.keepMeLoggedIn = false;
                Xpress.Properties.Settings.Default.key = string.Empty;
                Xpress.Properties.Settings.Default.val = string.Empty;
                Xpress.Properties.Settings.Default.Save();
            }
            // The key handlers are unhooked from the main window before handing off. Without this,
            // this control would keep receiving key presses after the user changes.
            Application.Current.MainWindow.KeyDown -= PosControl_KeyDown;
            Application.Current.MainWindow.KeyUp -= PosControl_KeyUp;
            ChangeUserEvent?.Invoke(sender, e);
        }

        /// <summary>
        /// Holds company details as plain strings, with no validation or formatting.
        /// </summary>
        class companyData
        {
            public string cvrNumber { get; set; }
            public string Name { get; set; }
            public string Street { get; set; }
            public string Zipcode { get; set; }
            public string City { get; set; }
            public string VAT { get; set; }
            public string UniMsg { get; set; }
        }

        internal class DebtorOfferLines
        {
            /// <summary>
            /// Returns three zeros for any order, lines and exchange rate.
            /// </summary>
            public static (double, double, double) RecalculateLineSum(DebtorOrderClient order, IEnumerable<DCOrderLineClient> source, double exchangeRate)
            {
                return (0.0, 0.0, 0.0);
            }

            /// <summary>
            /// Has an empty body; this overload and the next do nothing with the line, cache or
            /// api.
            /// </summary>
            public static void FindOnEAN(XpressOrderLine rec, SQLCache items, CrudAPI api, FindPrices priceLookup)
            {
            }

            public static void FindOnEAN(XpressOrderLine instance, SQLCache items, CrudAPI api)
            {
            }
        }
    }
}
