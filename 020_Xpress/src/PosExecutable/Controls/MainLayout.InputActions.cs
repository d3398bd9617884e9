/*
 * Handles the point-of-sale screen's input events. Picking an item or variant from the back panel
 * does one of four things: it raises the quantity of a matching order line, opens the variant
 * list, builds a new priced line, or hands a special item to its own dialog. New lines get prices
 * and defaults from SetOrderLineValues, which uses a fresh FindPrices lookup or falls back to
 * GetSalesPrice keyed on the configured price group. Saving writes the order header first and only
 * then sends the added, edited and deleted lines in one MultiCrud call before resetting the
 * screen. Other handlers attach a contact to the order, insert a new debtor and log an employee in
 * by number.
 */
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using Helpers;
using Torlatec.ClientTools.DataModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Torlatec.Common;
using ZenmeTor.DebtorCreditor;
using Xpress.Models;

namespace PosExecutable.Controls
{
    /// <summary>
    /// Interaction logic for MainLayout.xaml
    /// </summary>
    public partial class MainLayout : UserControl
    {
        #region Life cycle

        #region Event listeners

        #region Input Actions

        /// <summary>
        /// The sender is either a variant detail or a plain item. A variant supplies its parent
        /// through InvItem and is kept in fromVariant, so its variant fields and EAN can be copied
        /// onto a new line.
        /// </summary>
        public async void BackPanel_OnInvItemSelected(object sender, EventArgs e)
        {
            InvVariantDetailClient fromVariant = null;
            InvItemClient selectItem;
            if (sender is InvVariantDetailClient)
            {
                selectItem = (sender as InvVariantDetailClient).InvItem;
                fromVariant = (InvVariantDetailClient)sender;
            }
            else
            {
                selectItem = (InvItemClient)sender;
            }
            if (selectItem == null)
            {
                return;
            }
            string itemNumber = selectItem.Item;

            //Item uppstetning fyri afbrigdi
            if (Globals.ErMedVoruafbrigdi(selectItem) && sender is not InvVariantDetailClient)
            {
                // An item that passes Globals.ErMedVoruafbrigdi and was not sent as a variant gets
                // its variant list refilled and shown instead of a line. A variant sender skips
                // this branch and goes on to add a line.
                ViewModel.afbrigdivorunnar.Clear();
                await Globals.GetItemVariations(selectItem);
                ViewModel.MainVarItems = new CollectionViewSource { Source = ViewModel.afbrigdivorunnar }.View;

                ViewModel.IsNormalLook = false;
                ViewModel.IsNormalLookVar = true;
                return;
            }
            // Collects the active volume pricing rules whose item list includes this item number.
            // The later checks test only whether the first collected rule covers the item, which
            // is true whenever any rule was collected.
            List<VolumePricing> rules = new List<VolumePricing>();
            if (ViewModel.PricingRules != null)
            {
                foreach (var i in ViewModel.PricingRules)
                {

                    if (i.xActive && i.items.Contains(itemNumber))
                    {
                        rules.Add(i);
                    }
                }
            }

            // Merging into an existing line with the same item number happens only for ordinary
            // items. Variable-price and gift card items, variant picks and lines carrying a
            // serial/batch always get their own line. Example: picking an ordinary item already on
            // the order at qty 2 makes it qty 3 and adds nothing.
            var result = ViewModel.OrderLines.FirstOrDefault(o => o.Item == itemNumber);
            if (result != null &&
                !Config.VariablePriceItems.Contains(itemNumber) &&
                !Config.GiftCardItem.Contains(itemNumber) &&
                fromVariant == null &&
                string.IsNullOrWhiteSpace(result.SerieBatch))
            {
                result.Qty += 1;
                //if qty is changed and this item has volume pricing rules activated we start following checks
                if (rules.Count > 0 && rules.First().items.Contains(itemNumber))
                {
                    VolumePricingItemSelected(rules);
                }
                ViewModel.RequestRecalculate();
                // Selecting and scrolling to the merged line keeps the changed row visible in the
                // payment card grid.
                paymentCard.dgDebtorOrderLineGrid.SelectedItem = result;
                paymentCard.Autoscroll();
                return;
            }

            // The blocked and mandatory-variant checks run only after the merge step, so an item
            // already on the order can still have its quantity raised.
            if (selectItem.Blocked)
            {
                new DialogPrompt("Vara er læst", MessageType.Warning, MessageButtons.Ok).ShowDialog();
                return;
            }

            if (selectItem.MandatoryVariant && fromVariant == null)
            {
                new DialogPrompt("Vara er uppsett með áskilið afbrigði. Breyta þarf uppsetn-\ningu á vörunni eða skanna strikamerki til að fá rétt afbrigði.", MessageType.Warning, MessageButtons.Ok).ShowDialog();
                return;
            }

            // Only ordinary items are built here. Variable-price, gift card and gift-to-wallet
            // items skip this block and go to their dialogs below.
            if (!Config.VariablePriceItems.Contains(itemNumber) && !Config.GiftCardItem.Contains(itemNumber) && !Config.Gift2WalletItem.Contains(selectItem.Item))
            {
                var orderLine = Activator.CreateInstance(typeof(XpressOrderLine)) as XpressOrderLine;
                orderLine.Item = itemNumber;
                if (fromVariant != null)
                {
                    orderLine.Variant1 = fromVariant._Variant1;
                    orderLine.Variant2 = fromVariant._Variant2;
                    orderLine.Variant3 = fromVariant._Variant3;
                    orderLine.Variant4 = fromVariant._Variant4;
                    orderLine.Variant5 = fromVariant._Variant5;
                    orderLine._EAN = fromVariant._EAN;
                    // A zero cost price on the variant counts as not set and is not copied.
                    if (fromVariant._CostPrice != 0)
                    {
                        orderLine._CostPrice = fromVariant._CostPrice;
                    }
                }
                // Variant fields are copied before this call, which reads orderLine.Variant to
                // build the line text, sets Item from the item, and resets PriceLookup for the EAN
                // lookup below.
                SetOrderLineValues(orderLine, ViewModel.Debtor, ViewModel.Order, selectItem);
                orderLine.Qty = 1;
                // FindOnEAN runs only when the line still has no item number after the values were
                // set.
                if (string.IsNullOrEmpty(orderLine.Item))
                {
                    await FindOnEAN(orderLine, items, api);
                }
                await PriceLookup.GetCustomerPriceFromEAN(orderLine);


                // An item requiring a serial or batch is added only if the entered number matches
                // one of its serial records with open quantity above zero; otherwise a warning is
                // shown and nothing is added. If the item has no serial records at all, the line
                // is added without one. A cancelled prompt leaves the input empty, and the empty
                // input is checked like any other entry.
                if (selectItem.MandatorySerialBatch)
                {
                    List<PropValuePair> whereExp = new List<PropValuePair>();
                    whereExp.Add(PropValuePair.GenereteWhereElements("Item", typeof(string), itemNumber));

                    var serialsOnItem = await api.Query<InvSerieBatchClient>(whereExp);
                    if (serialsOnItem.Any())
                    {
                        string serialInput = "";
                        DialogPrompt inputTextPrompt = new DialogPrompt("", MessageType.AddSerialNumber, MessageButtons.OkCancel, true);
                        if (inputTextPrompt.ShowDialog() == true)
                        {
                            serialInput = inputTextPrompt.resultText;
                        }
                        if (serialsOnItem.Where(i => i.Number == serialInput && i.QtyOpen > 0).Any())
                        {
                            orderLine.SerieBatch = serialInput;
                        }
                        else
                        {
                            new DialogPrompt($"Raðnúmer fannst ekki, eða hefur ekki næga birgðarstöðu.", MessageType.Warning, MessageButtons.Ok).ShowDialog();
                            return;
                        }
                    }
                }



                ViewModel.OrderLines.Add(orderLine);
                paymentCard.dgDebtorOrderLineGrid.SelectedItem = orderLine;

                //if qty is changed and this item has volume pricing rules activated we start following checks
                if (rules.Count > 0 && rules.First().items.Contains(itemNumber))
                {

                    // Recalculation is requested on this path only when a volume rule applies to
                    // the item.
                    VolumePricingItemSelected(rules);

                    ViewModel.RequestRecalculate();

                }

                paymentCard.Autoscroll();
                return;
            }
            // Show dialog if selected item is a Variable price item -------------------------------------------------------

            if (Config.VariablePriceItems.Contains(itemNumber))
            {
                // These three checks are independent, so an item number listed in more than one
                // special list opens each matching dialog in turn.
                VariablePriceItemSelected(selectItem);
            }

            // Show dialog if selected item is a gift card item -------------------------------------------------------
            if (Config.GiftCardItem.Contains(itemNumber))
            {

                GiftCardItemSelcted(selectItem);
            }

            // Show dialog if selected item is a gift2wallet item -------------------------------------------------------
            if (Config.Gift2WalletItem.Contains(itemNumber))
            {
                G2WItemSelected(selectItem);
            }

        }
        
        public async void BackPanel_OnContactSelected(object sender, EventArgs e)
        {
            // A null sender casts to null and is ignored; any other non-contact sender makes the
            // cast throw. On success the order takes the contact's name and is linked to it as
            // master.
            var selected = (ContactClient)sender;
            if (selected == null)
            {
                return;
            }
            Globals.log4j.Log($"Selected contact: {selected.Name}");
            ViewModel.Order.ContactName = selected.Name;
            ViewModel.Order.SetMaster(selected);
        }

        #endregion

        /// <summary>
        /// Builds a new FindPrices for the current order on every call and stores it in
        /// PriceLookup. With customer prices enabled, the price list is loaded and the customer
        /// price applied; otherwise the price comes from GetSalesPrice. Quantity is set to 1 and
        /// the item's VAT, unit, employee and text are filled in.
        /// </summary>
        private void SetOrderLineValues(XpressOrderLine orderLine, DebtorClient viewModelDebtor, DebtorOrderClient viewModelOrder, InvItemClient item)
        {
            PriceLookup = new FindPrices(ViewModel.Order, api);
            if (PriceLookup != null && PriceLookup.UseCustomerPrices && orderLine.Item != null)
            {
                PriceLookup.loadPriceList();
            }
            PriceLookup.SetPriceFromItem(orderLine, item);
            if (PriceLookup != null && PriceLookup.UseCustomerPrices)
            {
                PriceLookup.GetCustomerPrice(orderLine, true);
            }
            else
            {
                orderLine.Price = GetSalesPrice(viewModelDebtor, viewModelOrder, item);
            }
            orderLine.Item = item.Item;
            if (viewModelDebtor != null)
            {
                // The debtor's end discount fills in only when the line has no discount yet.
                // Example: EndDiscountPct 5 with a line discount of 0 gives 5, while a line
                // discount of 10 stays 10.
                orderLine.DiscountPct = (orderLine.DiscountPct == 0) ? viewModelDebtor.EndDiscountPct : orderLine.DiscountPct;
            }
            orderLine.Qty = 1;
            // Keeps an EAN already copied from a variant and falls back to the item's EAN only
            // when none is set.
            if (orderLine.EAN == null)
            {
                orderLine.EAN = item.EAN;
            }
            orderLine.Vat = item.InventoryGroup.SalesVat;
            orderLine.Employee = viewModelOrder.Employee;
            orderLine.Unit = item.SalesUnit;
            orderLine.SetItemValues(item, 0, false);
            if (orderLine.Variant == null)
            {
                orderLine.Text = item.Name;
            }
            else
            {
                orderLine.Text = item.Name + " (" + orderLine.Variant + ")";
            }
            // Fixed warehouse and location values for specific company ids are written last, so
            // they override anything set earlier on the line.
            if (api.CompanyId == 56532 || api.CompanyId == 56623)
            {
                orderLine.Warehouse = "FSBÚÐ";
                orderLine.Location = "FSbúð-000";
            }
            if (api.CompanyId == 32994 || api.CompanyId == 93933)
            {
                orderLine.Warehouse = "Hafnartorg";
            }
        }
        /// <summary>
        /// Delegates to the item-only overload, so the debtor and order do not change the result.
        /// </summary>
        private double GetSalesPrice(DebtorClient debtor, DebtorOrderClient order, InvItemClient item)
        {
            return GetSalesPrice(item);
        }

        /// <summary>
        /// Chooses the price by Config.PriceGroup. Group 4 takes the lower of _SalesPrice2 and
        /// _SalesPrice3, ignoring _SalesPrice2 when it is zero: 100 and 80 give 80, 0 and 80 give
        /// 80, and 100 and 120 give 100. Groups 0 and 2 and any unlisted value use SalesPrice2.
        /// </summary>
        private double GetSalesPrice(InvItemClient item)
        {
            switch (Config.PriceGroup)
            {
                case 4:
                    if (item._SalesPrice2 != 0)
                    {
                        return item._SalesPrice3 < item._SalesPrice2 ? item._SalesPrice3 : item._SalesPrice2;
                    }
                    else
                        return item._SalesPrice3;
                case 3:
                    return item.SalesPrice3;
                case 2:
                    return item.SalesPrice2;
                case 1:
                    return item.SalesPrice1;
                case 0:
                    return item.SalesPrice2;
                default:
                    return item.SalesPrice2;
            }
        }

        private void PaymentCard_OnFindOrderBtnClicked(object sender, EventArgs e)
        {

        }

        private async void PaymentCard_OnSaveOrderBtnClicked(object sender, EventArgs e)
        {
            Globals.log4j.Log("Sala geymd.");

            // When Globals.ErMedSersmidi("Vaskur") holds, the entered reference is put before
            // YourRef, and the new YourRef is put before OurRef. Example: entering 12 with YourRef
            // A and OurRef B gives YourRef "12 A" and OurRef "12 A B".
            if (Globals.ErMedSersmidi("Vaskur"))
            {
                Xpress.Controls.Base.RequestNumberPrompt numberPrompt = new Xpress.Controls.Base.RequestNumberPrompt("Tilvísun");
                var result = numberPrompt.ShowDialog();
                if (result == true)
                {
                    var old = ViewModel.Order.YourRef;
                    ViewModel.Order.YourRef = numberPrompt.reqNumber + " " + old;
                    var oldVar = ViewModel.Order.OurRef;
                    ViewModel.Order.OurRef = ViewModel.Order.YourRef + " " + oldVar;
                }
            }
            else if (Globals.ErMedSersmidi("QuadeRel"))
            {
                // The prompt is prefilled with the current YourRef, and a confirmed entry replaces
                // both references.
                Xpress.Controls.Base.RequestNumberPrompt numberPrompt = new Xpress.Controls.Base.RequestNumberPrompt("Tilvísun");
                numberPrompt.reqNumber = ViewModel.order.YourRef;
                var result = numberPrompt.ShowDialog();
                if (result == true)
                {
                    ViewModel.Order.YourRef = numberPrompt.reqNumber;
                    ViewModel.Order.OurRef = ViewModel.Order.YourRef;
                }
            }

            var localOrderlines = ViewModel.OrderLines;
            var localOrder = ViewModel.Order;
            // A positive RowId marks an order already stored, so it is updated rather than
            // inserted. Lines with a positive RowId are likewise sent as edits.
            var wasEdit = localOrder.RowId > 0;
            var localDebtor = ViewModel.Debtor;
            localOrder.SetMaster(localDebtor);
            localOrder.Employee = ViewModel.ActiveEmployee.Number;

            // This query is deferred, so it is evaluated against the current lines when MultiCrud
            // enumerates it.
            var editedRecords = localOrderlines.Where(o => o.RowId > 0);
            var addedRecords = addedLines;
            var deletedRecords = deletedLines;


            // The header is written first so that, on success, new lines can be attached to it as
            // master. If the header write fails, the lines are not sent.
            var err = wasEdit ? await api.Update(localOrder) : await api.Insert(localOrder);
            if (err == ErrorCodes.Succeeded)
            {
                // A line both added and deleted in this session is dropped from both sets. Deleted
                // lines with no positive RowId are dropped because they were never stored.
                addedRecords = addedRecords.Except(deletedRecords).ToList();
                deletedRecords = deletedRecords.Where(l => l.RowId > 0).ToList();

                foreach (var line in addedRecords)
                {
                    line.SetMaster(localOrder);
                }

                err = await api.MultiCrud(addedRecords, editedRecords, deletedRecords);

                if (err == ErrorCodes.Succeeded)
                {
                    // After a successful save the screen is reset for a new sale; the Vaskur setup
                    // also returns to the login grid.
                    ClearAllAndSetupNew();

                    if (Globals.ErMedSersmidi("Vaskur"))
                    {
                        ViewModel.setMainLayoutVisibility(MainLayoutGrid.LoginGrid);
                        EmployeeIdTextBox.Focus();
                    }
                }
                else
                {
                    // Shows the returned error code when the line write fails; the order header
                    // has already been written at this point.
                    DialogPrompt alert = new DialogPrompt($"{err}", MessageType.Error, MessageButtons.Ok);
                    alert.ShowDialog();
                }
            }
        }

        private async void PaymentCard_OnInsertDebtorRequested(object sender, EventArgs e)
        {
            // On a successful insert the debtor is locked from editing, marked verified, read back
            // through the api, and appended to the debtor list, which is then re-sorted by name.
            var err = await api.Insert(ViewModel.Debtor);
            if (err == ErrorCodes.Succeeded)
            {
                ViewModel.DebtorIsEditable = false;
                ViewModel.DebtorIsVerified = true;
                await api.Read(ViewModel.Debtor);
                ViewModel.Debtors = ViewModel.Debtors.Append(ViewModel.Debtor).OrderBy(c => c.Name);
            }
        }

        private void EmployeeIdTextBox_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {

            if (Config.UseOnScrKeypad)
            {

            }

        }

        #endregion

        #endregion

        /// <summary>
        /// Looks up the employee whose number equals the typed text; SingleOrDefault throws if two
        /// employees share that number. A match becomes the active employee and brings up the POS
        /// grid. The text box is cleared in both outcomes.
        /// </summary>
        private void EmployeeSelected(object sender, RoutedEventArgs e)
        {
            _employee = ViewModel.Employees.Where(b => b.Number == EmployeeIdTextBox.Text).SingleOrDefault();
            if (_employee != null)
            {
                EmployeeIdTextBox.Text = "";
                ViewModel.ActiveEmployee = (EmployeeClient)_employee;
                ViewModel.setMainLayoutVisibility(MainLayoutGrid.PosGrid);
                Globals.log4j.Log("Innskráning starfsmanns: " + ViewModel.ActiveEmployee.Number + " " + ViewModel.ActiveEmployee.Name);
            }
            else
            {
                EmployeeIdTextBox.Text = "";
            }
        }
    }
}
