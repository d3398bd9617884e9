/*
 * Handles order-line edits in the point-of-sale screen and adds special sale lines for gift cards,
 * G2W cards, volume-priced items and variable-price items. Grid edits arrive at
 * DebtorOrderLineGrid_PropertyChanged, which dispatches on the changed property name to item
 * lookup, variant lists, customer pricing or location cleanup. It then has the payment card
 * recalculate its totals. setVariant fills each line's variant pick lists from the shared item,
 * variant and standard-variant caches. The prompt-driven methods follow one sequence: parse the
 * entered price, build the line, resolve it by EAN, apply the customer discount, add it to
 * ViewModel.OrderLines, request a recalculation, then select and scroll to the new line.
 */
#region

using ZenmeTor.Service;
using System.Windows.Documents;

#endregion

#region

using global::PosExecutable.Controls.Base;
using global::PosExecutable.Controls.Settings;
using global::PosExecutable.Models;
using global::Xpress.Models;
using global::Xpress.Controls.Base;
using Elvelix.Data.Context;
using HtmlAgilityPack;
using PosExecutable.Controls.Payment;
using Elvelix.Controls.Base;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using ColorPicker;
using Torlatec.Common.User;
using System.Windows.Controls;
using System.Windows;
using System.Linq;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using System.ComponentModel;
using WPFLocalizeExtension.Engine;
#endregion

namespace PosExecutable.Controls
{
    public partial class MainLayout
    {
        /// <summary>
        /// Rebuilds the variant 1 list (SetVariant2 false) or the variant 2 list (SetVariant2 true)
        /// that a line may choose from, based on the item's standard variant. It is async void, so
        /// callers do not wait for it. Any work after LoadCombinations completes only after the
        /// caller has moved on.
        /// </summary>
        async void setVariant(XpressOrderLine rec, bool SetVariant2)
        {
            // The item and variant caches are required for every branch below, so nothing is
            // changed or notified until they are loaded.
            if (items == null || variants1 == null || variants2 == null) return;

            // A company with fewer than two variant levels has no variant 2 list, so the call
            // falls back to refreshing variant 1.
            if (api.CompanyEntity.NumberOfVariants < 2) SetVariant2 = false;

            var item = (InvItem)items.Get(rec._Item);
            if (item != null && item._StandardVariant != null)
            {
                // The standard variant is stored on the line so
                // DebtorOrderLineGrid_PropertyChanged can later detect an item change to a
                // different standard variant and clear the chosen variants.
                rec.standardVariant = item._StandardVariant;
                var sVariant = (InvStandardVariant)standardVariants?.Get(item._StandardVariant);
                // A missing standard-variant record leaves the sources untouched and raises no
                // change notification.
                if (sVariant == null) return;

                // When every combination is allowed, both lists are set to all cached variant
                // records and no filtering by the chosen variant 1 is done.
                if (sVariant._AllowAllCombinations)
                {
                    rec.Variant1Source = variants1?.GetKeyStrRecords as IEnumerable<InvVariant1>;
                    rec.Variant2Source = variants2?.GetKeyStrRecords as IEnumerable<InvVariant2>;
                }
                else
                {
                    // Combinations are taken from the record if already loaded, otherwise fetched
                    // through the API. A null result leaves the lists as they were.
                    var list = sVariant.Combinations ?? await sVariant.LoadCombinations(api);
                    if (list == null) return;

                    List<InvVariant1> items1 = null;
                    List<InvVariant2> items2 = null;
                    string _variant1 = null;

                    
                    // Only one of the two lists is allocated, matching the list being rebuilt. The
                    // other stays null and is never used in that pass.
                    if (SetVariant2)
                    {
                        _variant1= rec._Variant1;
                        items2 = new List<InvVariant2>();
                    }
                    else
                        items1 = new List<InvVariant1>();

                    string _lastVariant1 = null;
                    string _variant2 = rec._Variant2;
                    // A line with no variant 2 chosen counts as found, so it is never cleared
                    // below.
                    bool currentVariant2Found = (_variant2 == null);
                    
                    foreach (var rec1 in list)
                    {
                        if (SetVariant2)
                        {
                            // Example: combinations (A,1), (A,2), (B,1) with Variant1 = A give a
                            // variant 2 list of [1, 2]. If the line held variant 2 = 3,
                            // currentVariant2Found stays false and Variant2 is reset to null.
                            if (rec1._Variant1 == _variant1 && rec1._Variant2 != null)
                            {
                                var key = (InvVariant2)variants2.Get(rec1._Variant2);
                                items2.Add(key);
                                if (_variant2 == key._Variant)
                                    currentVariant2Found = true;
                            }
                        }
                        else if (_lastVariant1 != rec1._Variant1)
                        {
                            // A variant 1 is added only when it differs from the previous
                            // combination's, so duplicates are skipped only when they are
                            // adjacent. Example: (A,1), (A,2), (B,1) yields [A, B].
                            _lastVariant1 = rec1._Variant1;
                            var key = (InvVariant1)variants1.Get(rec1._Variant1);
                            items1.Add(key);
                        }
                    }

                    if (SetVariant2)
                    {
                        // Clearing Variant2 after the new list is set keeps the line from holding
                        // a value that the list no longer offers.
                        rec.variant2Source = items2;
                        if (!currentVariant2Found)
                            rec.Variant2 = null;
                    }
                    else
                        rec.variant1Source = items1;
                }
            }
            else
            {
                // Items without a standard variant get no variant lists at all.
                rec.variant1Source = null;
                rec.variant2Source = null;
            }

            // Only the source that was rebuilt is announced, so a bound combo box refreshes just
            // that list.
            if (SetVariant2)
                rec.NotifyPropertyChanged("Variant2Source");
            else
                rec.NotifyPropertyChanged("Variant1Source");
        }
        /// <summary>
        /// Handles an item picked from a combo box in the order-line grid. The combo's
        /// DisplayMemberPath serves as the property name, so the edit is processed as if that
        /// property had changed on the selected line.
        /// </summary>
        void GridDataSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var propertyName = ((ComboBox)sender).DisplayMemberPath;
            var selectedLine = (XpressOrderLine)paymentCard.dgDebtorOrderLineGrid.SelectedItem;
            // Uses the first InvItemClient among the newly selected entries, so the line must
            // already be selected in the grid.
            selectedLine.Item = e.AddedItems.OfType<InvItemClient>().First().Item;
            DebtorOrderLineGrid_PropertyChanged(selectedLine, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Central handler for property changes on an order line. Each case adjusts dependent
        /// values, and all cases except the alternative-item swap end with a payment-card
        /// recalculation.
        /// </summary>
        public void DebtorOrderLineGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            XpressOrderLine orderline = sender as XpressOrderLine;
            switch (e.PropertyName)
            {
                // Changing the item reloads quantity, item values, price, variants and user fields
                // from the cached item. An unknown item leaves the line unchanged apart from the
                // recalculation.
                case "Item":
                    var item = (InvItem)items?.Get(orderline._Item);
                    if (item == null)
                        break;

                    // If item has alternative item and "use alternative" attribute is checked on item
                    if(item._AlternativeItem != null && item._UseAlternative == UseAlternativeItem.YES)
                    {
                        // The swap is done only when the alternative has no alternative of its
                        // own, so at most one hop is followed and chains cannot loop.
                        var alterItem = (InvItem)items.Get(item._AlternativeItem);
                        
                        // If alternative item exists and doesnt have its own alternative item
                        if(alterItem != null && alterItem._AlternativeItem == null)
                        {
                            // Change orderline's item from item to item's alternative item 
                            // and quit the process
                            orderline.Item = item._AlternativeItem;
                            // Setting Item again is expected to re-enter this handler for the
                            // alternative item, which then does the full setup. Returning here
                            // skips the recalculation for the replaced item.
                            return;
                        }
                    }

                    // The item's sales quantity wins. Only when it is 0 does the company setting
                    // force a quantity of 1, and otherwise the quantity is left as it was.
                    if (item._SalesQty != 0)
                        orderline.Qty = item._SalesQty;
                    else if (api.CompanyEntity._OrderLineOne)
                        orderline.Qty = 1;

                    // Item values are set before the price lookup and variant handling, which then
                    // work on the updated line.
                    orderline.SetItemValues(item, api.CompanyEntity._OrderLineStorage);

                    PriceLookup?.SetPriceFromItem(orderline, item);

                    
                    // clear variants when the item's standard variant differs
                    if(orderline.standardVariant != item._StandardVariant)
                    {
                        // The chosen variants and the variant 2 list belong to the old standard
                        // variant, so they are cleared before the variant 1 list is rebuilt.
                        orderline.Variant1 = null;
                        orderline.Variant2 = null;
                        orderline.variant2Source = null;
                        orderline.NotifyPropertyChanged("Variant2Source");
                    }


                    // Rebuilds the variant 1 list for the new item. The variant 2 list is rebuilt
                    // later, when Variant1 changes.
                    setVariant(orderline, false);
                    TableField.SetUserFieldsFromRecord(item, orderline);
                    break;
                case "Qty":
                    // A quantity change affects the price only when customer-specific pricing is
                    // in use.
                    if (PriceLookup?.UseCustomerPrices != true)
                        break;

                    PriceLookup.GetCustomerPrice(orderline, false);
                    break;
                case "Total":
                    // Deferring the recalculation through the dispatcher runs it again after the
                    // current binding update has finished, in addition to the call at the end of
                    // this method.
                    Dispatcher.BeginInvoke(new Action(() => paymentCard.RecalculateAmount()));
                    break;
                case "Location":
                    // A location has no meaning without a warehouse, so it is cleared whenever the
                    // warehouse is empty.
                    if (string.IsNullOrEmpty(orderline._Warehouse))
                        orderline._Location = null;
                    break;
                case "EAN":
                    // The EAN lookup is started and not awaited, so the line's item and price
                    // change after this handler has returned.
                    _ = FindOnEAN(orderline, items, api, PriceLookup);
                    break;
                case "Variant1":
                    // A new variant 1 narrows the variant 2 choices to its combinations and may
                    // clear an incompatible variant 2, before the customer price is looked up
                    // again.
                    setVariant(orderline, true);
                    if (PriceLookup?.UseCustomerPrices != true)
                        break;

                    PriceLookup.GetCustomerPrice(orderline, false);
                    break;
                // Later variant levels only affect customer-specific prices, so they share one
                // case.
                case "Variant2":
                case "Variant3":
                case "Variant4":
                case "Variant5":

                    if (PriceLookup?.UseCustomerPrices == true)
                        PriceLookup.GetCustomerPrice(orderline, false);
                    break;
            }
            paymentCard.RecalculateAmount();
        }
        private void PaymentCard_OnGridDataChanged(object sender, SelectionChangedEventArgs e)
        {
            GridDataSelectionChanged(sender, e);
        }
        /// <summary>
        /// Shows the splash grid of the main layout.
        /// </summary>
        public void SplashScreen()
        {

            ViewModel.setMainLayoutVisibility(MainLayoutGrid.SplashGrid);
        }

        /// <summary>
        /// Shows the login grid of the main layout.
        /// </summary>
        public void PosScreen()
        {
            ViewModel.setMainLayoutVisibility(MainLayoutGrid.LoginGrid);
        }
        public void showDebtorMessage()
        {
            // The warning text is read from the localization dictionary for the current culture.
            new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("ForgotCreatingDebtorWarning", null, LocalizeDictionary.Instance.Culture).ToString(), MessageType.Info).ShowDialog();
        }
        /// <summary>
        /// Adds a gift card sale line. Config.GiftCardPromptVersion selects the mode: "withID" uses
        /// the number typed in the prompt, "withoutID" generates a gift card number, and any other
        /// value adds a plain line with no gift card record.
        /// </summary>
        public async void GiftCardItemSelcted(InvItemClient item)
        {
            string giftCardPromptVersion = Config.GiftCardPromptVersion;
            GiftCardSalePrompt dialog = new ("", MessageType.GiftCard, MessageButtons.OkCancel, giftCardPromptVersion);
            if (dialog.ShowDialog() == true)
            {
                string priceText = dialog.amountPrice;
                string number = dialog.giftCardNumber;
                double priceDouble = 0;
                try
                {
                    // The amount is parsed with the current culture's number format. A parse
                    // failure shows one warning for an empty amount and another for text that is
                    // not a number, then stops.
                    priceDouble = double.Parse(priceText);
                }
                catch (System.Exception)
                {
                    if (string.IsNullOrEmpty(priceText))
                    {
                        new DialogPrompt("Verð vantar", MessageType.Warning).ShowDialog();
                        return;
                    }
                    else
                    {
                        new DialogPrompt("Verð verður að vera tala", MessageType.Warning).ShowDialog();
                        return;
                    }
                }

                XpressOrderLine orderLine;

                if (giftCardPromptVersion == "withID")
                {
                    // An empty number is refused only after both duplicate checks, so the server
                    // query still runs with an empty ID.
                    bool validation = number.Length > 0 ? true : false;

                    // Checking if there is a gift card in the store with the same ID
                    var recordsQuery = new List<PropValuePair>();
                    // Builds a server-side filter on the ID field so only gift cards with the
                    // entered number are fetched.
                    var whereProp1 = PropValuePair.GenereteWhereElements("ID", typeof(string), number);
                    recordsQuery.Add(whereProp1);

                    var giftCardsRecords = await api.Query<GiftCard>(recordsQuery);

                    // A number already issued on the server is refused. The next check refuses a
                    // number already pending in the current sale.
                    if (giftCardsRecords.Any())
                    {
                        new DialogPrompt("Til er gjafabréf með þessu númeri", MessageType.Warning).ShowDialog();
                        return;
                    }

                    // Checking if there is a orderline in the store queue with the same gift card ID
                    if (ViewModel.GiftCards.Any(g => g.ID == number))
                    {
                        new DialogPrompt("Það er gjafabréf í vöruborðinu með þessu númeri", MessageType.Warning).ShowDialog();
                        return;
                    }

                    if (validation == true)
                    {
                        // The line's note carries the gift card number, which ties the line to the
                        // GiftCard record added below.
                        orderLine = Activator.CreateInstance(typeof(XpressOrderLine)) as XpressOrderLine;
                        SetOrderLineValues(orderLine, ViewModel.Debtor, ViewModel.Order, item);
                        orderLine.Qty = 1;
                        orderLine.Price = priceDouble;
                        orderLine.Note = number;
                        await FindOnEAN(orderLine, items, api);
                        await PriceLookup.GetCustomerPriceFromEAN(orderLine); // Get customer's discount from price/discount matrix
                        ViewModel.OrderLines.Add(orderLine);
                        ViewModel.RequestRecalculate();
                        // The amount is truncated to a whole number, so 1500.75 is stored as 1500.
                        // The card expires four years after issue.
                        GiftCard gift = new ()
                        {
                            IssuedDate = DateTime.Now,
                            Amount = (long)priceDouble,
                            ID = number,
                            ExpireDate = DateTime.Now.AddYears(4),
                            LastUpdate = DateTime.Now
                        };
                        ViewModel.GiftCards.Add(gift);
                        paymentCard.dgDebtorOrderLineGrid.SelectedItem = orderLine;
                        paymentCard.Autoscroll();
                    }
                    else
                    {
                        new DialogPrompt("Númer vantar", MessageType.Warning).ShowDialog();
                    }
                    
                }
                else if (giftCardPromptVersion == "withoutID")
                {
                    // The GUID becomes the line's note and is not used as the gift card ID.
                    Guid guid = Guid.NewGuid(); // For giftcards from API that dont require ID

                    // In this mode the line is added before the gift card ID is chosen.
                    orderLine = Activator.CreateInstance(typeof(XpressOrderLine)) as XpressOrderLine;
                    SetOrderLineValues(orderLine, ViewModel.Debtor, ViewModel.Order, item);
                    orderLine.Qty = 1;
                    orderLine.Price = priceDouble;
                    orderLine.Note = guid.ToString();
                    await FindOnEAN(orderLine, items, api);
                    await PriceLookup.GetCustomerPriceFromEAN(orderLine); // Get customer's discount from price/discount matrix
                    ViewModel.OrderLines.Add(orderLine);
                    ViewModel.RequestRecalculate();

                    // The upper bound is exclusive, so IDs are nine-digit numbers from 100000000
                    // to 999999998.
                    int giftcardId = RandomNumberGenerator.GetInt32(100000000, 999999999);

                    // All gift cards are fetched without a filter, so the loop below can test each
                    // new candidate against the full list without another query.
                    var recordsQuery = await api.Query<GiftCard>();

                    while (true)
                    {

                        // Draws again until the ID matches neither a server gift card nor one
                        // pending in this sale.
                        if (!recordsQuery.Any(g => g.ID == giftcardId.ToString()) && !ViewModel.GiftCards.Any(g => g.ID == giftcardId.ToString()))
                        {
                            break;
                        }
                        giftcardId = RandomNumberGenerator.GetInt32(100000000, 999999999);
                    }

                    GiftCard gift = new ()
                    {
                        IssuedDate = DateTime.Now,
                        Amount = (long)priceDouble,
                        ID = giftcardId.ToString(),
                        ExpireDate = DateTime.Now.AddYears(4),
                        LastUpdate = DateTime.Now
                    };
                    ViewModel.GiftCards.Add(gift);
                    paymentCard.dgDebtorOrderLineGrid.SelectedItem = orderLine;
                    paymentCard.Autoscroll();
                }
                else
                {
                    // Any other prompt version adds a priced line with no note and no gift card
                    // record.
                    orderLine = Activator.CreateInstance(typeof(XpressOrderLine)) as XpressOrderLine;
                    SetOrderLineValues(orderLine, ViewModel.Debtor, ViewModel.Order, item);
                    orderLine.Qty = 1;
                    orderLine.Price = priceDouble;
                    await FindOnEAN(orderLine, items, api);
                    await PriceLookup.GetCustomerPriceFromEAN(orderLine); // Get customer's discount from price/discount matrix
                    ViewModel.OrderLines.Add(orderLine);
                    ViewModel.RequestRecalculate();
                    paymentCard.dgDebtorOrderLineGrid.SelectedItem = orderLine;
                    paymentCard.Autoscroll();
                }

            }
        }

        public async void G2WItemSelected(InvItemClient item)
        {
            // Always uses the prompt that asks for a card number, whatever the configured gift
            // card prompt version is.
            GiftCardSalePrompt dialog = new GiftCardSalePrompt("", MessageType.GiftCard, MessageButtons.OkCancel, "withID");
            if (dialog.ShowDialog() == true)
            {
                string priceText = dialog.amountPrice;
                string number = dialog.giftCardNumber;
                double priceDouble = 0;
                try
                {
                    priceDouble = double.Parse(priceText);
                }
                catch (System.Exception)
                {
                    if (string.IsNullOrEmpty(priceText))
                    {
                        new DialogPrompt("Verð vantar", MessageType.Warning).ShowDialog();
                        return;
                    }
                    else
                    {
                        new DialogPrompt("Verð verður að vera tala", MessageType.Warning).ShowDialog();
                        return;
                    }
                }
                // Only pending G2W cards in the current sale are checked for duplicates. No server
                // query is made here.
                bool validation = number.Length > 0 ? true : false;

                // Checking if there is a orderline in the store queue with the same gift card ID
                if (ViewModel.G2WCards.Any(g => g.card_number == number))
                {
                    new DialogPrompt("Það er gjafabréf í vöruborðinu með þessu númeri", MessageType.Warning).ShowDialog();
                    return;
                }

                if (validation == true)
                {
                    XpressOrderLine orderLine = Activator.CreateInstance(typeof(XpressOrderLine)) as XpressOrderLine;

                    SetOrderLineValues(orderLine, ViewModel.Debtor, ViewModel.Order, item);
                    orderLine.Qty = 1;
                    orderLine.Price = priceDouble;
                    orderLine.Note = number;
                    await FindOnEAN(orderLine, items, api);
                    await PriceLookup.GetCustomerPriceFromEAN(orderLine); // Get customer's discount from price/discount matrix
                    ViewModel.OrderLines.Add(orderLine);
                    ViewModel.RequestRecalculate();
                    // The card is stored with its number, an expiry four years ahead and the
                    // amount truncated to a whole number.
                    ViewModel.G2WCards.Add(new G2WCard(number, DateTime.Now.AddYears(4), (long)priceDouble));
                    paymentCard.dgDebtorOrderLineGrid.SelectedItem = orderLine;
                    paymentCard.Autoscroll();
                }
                else
                {
                    new DialogPrompt("Númer vantar", MessageType.Warning).ShowDialog();
                }

            }
        }

        /// <summary>
        /// Applies volume discount prices to order lines. The first matching rule sets discounted
        /// prices, and if none matches, prices are reset to the original prices of the first rule.
        /// </summary>
        public void VolumePricingItemSelected(List<VolumePricing> rules)
        {
            // Rules covering more items are tried first, and among those with the same item count,
            // the lowest minimum volume comes first.
            rules = rules.OrderByDescending(i => i.items.Length).ThenBy(i => i.xVolumeMin).ToList();

            // An empty rule list leaves all prices unchanged.
            for (int j = 0; j < rules.Count; j++)
            {
                VolumePricing rule = rules[j];
                double volume = 0;

                // Volume is the total quantity of all lines whose item is in the rule. Example:
                // lines A×2 and B×3 give 5 for a rule on {A, B}.
                foreach (var line in ViewModel.OrderLines)
                {
                    volume += rule.items.Contains(line.Item) ? line.Qty : 0;
                }

                if (rule.xVolumeMin <= volume)
                {
                    // A maximum of 0 means the rule has no upper limit.
                    if (rule.xVolumeMax >= volume || rule.xVolumeMax == 0)
                    {
                        foreach (var line in ViewModel.OrderLines)
                        {
                            if (rule.items.Contains(line.Item))
                            {
                                // Each matching line takes the discounted price listed for its own
                                // item in the rule.
                                invItemVolumePrices volumePrice = rule.prods.SingleOrDefault(p => p.item == line.Item);
                                line.Price = volumePrice.discPrice;
                            }
                        }
                        // Stopping at the first match means a later rule never overrides it. The
                        // reset below is skipped as well.
                        break;
                    }
                }
                // Reached on the last rule only when no rule matched, because a match breaks out
                // of the loop first.
                if (j == rules.Count - 1)
                {
                    // Only lines whose items are in the first sorted rule (the one with the most
                    // items) get their original price back. Example: rules {A, B} min 5 and {A}
                    // min 3 with A×2, B×2 give volumes 4 and 2, so neither matches and A and B
                    // revert.
                    rule = rules.First();
                    foreach (var line in ViewModel.OrderLines)
                    {
                        if (rule.items.Contains(line.Item))
                        {
                            invItemVolumePrices volumePrice = rule.prods.SingleOrDefault(p => p.item == line.Item);
                            line.Price = volumePrice.originalPrice;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a line for an item whose price is typed in, with a required note.
        /// </summary>
        public async void VariablePriceItemSelected(InvItemClient item)
        {
            // The prompt is titled with the item's name.
            DefaultProductPrompt dialog = new (item.Name, MessageType.Product, MessageButtons.OkCancel, true);
            if (dialog.ShowDialog() == true)
            {
                string priceText = dialog.resultPrice;
                string note = dialog.resultNote;
                double priceDouble=0;
                try
                {
                    priceDouble = double.Parse(priceText);
                }
                catch
                {
                    if (string.IsNullOrEmpty(priceText))
                    {
                        new DialogPrompt("Verð vantar", MessageType.Warning).ShowDialog();
                        return;
                    }
                    else
                    {
                        new DialogPrompt("Verð verður að vera tala", MessageType.Warning).ShowDialog();
                        return;
                    }
                }
                // The line is added only when a note was entered. Otherwise a warning is shown and
                // nothing changes.
                if (note.Length > 0)
                {
                    XpressOrderLine orderLine = Activator.CreateInstance(typeof(XpressOrderLine)) as XpressOrderLine;
                    SetOrderLineValues(orderLine, ViewModel.Debtor, ViewModel.Order, item);
                    orderLine.Qty = 1;
                    orderLine.Price = priceDouble;
                    orderLine.Note = note;
                    await FindOnEAN(orderLine, items, api);
                    await PriceLookup.GetCustomerPriceFromEAN(orderLine); // Get customer's discount from price/discount matrix
                    ViewModel.OrderLines.Add(orderLine);
                    ViewModel.RequestRecalculate();
                    paymentCard.dgDebtorOrderLineGrid.SelectedItem = orderLine;
                    paymentCard.Autoscroll();
                }
                else
                {
                    new DialogPrompt("Athugasemd vantar", MessageType.Warning).ShowDialog();
                }
            }
        }
    }
}
