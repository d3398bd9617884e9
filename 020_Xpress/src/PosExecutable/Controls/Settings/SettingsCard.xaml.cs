/*
 * Code-behind for the point-of-sale side card that opens and closes the settings drawer, switches
 * its panel, handles log-out and loads saved invoices and open orders into the shared view model.
 * Each panel button either opens the drawer on its panel or closes it when that panel is already
 * showing. Invoices are fetched incrementally and prepended, so repeated calls only add invoices
 * newer than those already held. Orders are re-read in full on each call: stale entries are
 * removed, changed ones are replaced in place and new ones are added at the top.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using System.Threading.Tasks;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using WPFLocalizeExtension.Engine;
using Xpress.Controls.Base;
using Xpress.Models;
using DialogPrompt = PosExecutable.Controls.Base.DialogPrompt;

namespace PosExecutable.Controls.Settings;

/// <summary>
/// Interaction logic for SettingsCard
/// </summary>
public partial class SettingsCard : UserControl
{
    /// <summary>
    /// API client taken from MainLayout at construction and used by both loaders.
    /// </summary>
    private CrudAPI api;
    public SettingsCard()
    {
        InitializeComponent();
        api = MainLayout.GetApi;
    }

    private void LogOutBtnSettings_OnClick(object sender, RoutedEventArgs e)
    {
        // Only an order with lines needs confirmation; an empty order logs out at once.
        if (vm.OrderLines.Count != 0)
        {
            // ShowDialog returns a nullable bool, and .Value reads it as the user's yes or no.
            if (!new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("LogOutWarning", null, LocalizeDictionary.Instance.Culture).ToString(),MessageType.Warning,MessageButtons.YesNo).ShowDialog().Value)
            {
                return;
            }

            // With partially paid lines, any employee whose xpressRole is not the admin value must
            // also pass an authorization prompt before logging out.
            if (vm.OrderLines.Where(x=>x.partiallyPaid).Any())
            {
                if (vm.ActiveEmployee.GetUserField("xpressRole")?.ToString() != "Admin notandi")
                {
                    var passWordDialog = new AuthorizationPrompt("Eyða færslu?")
                    {
                        DataContext = DataContext
                    };
                    if (!passWordDialog.ShowDialog().Value)
                    {
                        return;
                    }
                }
            }
        }


        // Reached only when every required prompt was accepted; listeners perform the actual
        // log-out.
        LogOutRequested?.Invoke(sender, e);
    }
    public event EventHandler LogOutRequested;
    /// <summary>
    /// Re-read from DataContext on every access, so it is null until a MainControlViewModel is
    /// bound.
    /// </summary>
    private MainControlViewModel vm => DataContext as MainControlViewModel;

    private async void InvoicesButton_OnClick(object sender, RoutedEventArgs e)
    {

        if (!vm.IsSettingsDrawerOpen || vm.ActiveSettingsPanel != "Invoices")
        {
            ToggleBtnInvoices.IsEnabled = false;
            // The fetch is not awaited, so the drawer opens at once and the button is re-enabled
            // while invoices may still be loading into SavedInvoices.
            _ = GetPostedInvoices(vm.ActiveEmployee, true, true);
            vm.ActiveSettingsPanel = "Invoices";
            vm.IsSettingsDrawerOpen = true;
            ToggleBtnInvoices.IsEnabled = true;
        }
        else
            vm.IsSettingsDrawerOpen = false;
    }

    public async Task GetPostedInvoices(
        Torlatec.DataModel.Employee employee,
        bool includeOrdersWithNoEmployee = false,
        bool includeOtherEmployee = false)
    {
        await GetAllInvoiceTuples(api, employee, includeOrdersWithNoEmployee, includeOtherEmployee);
    }

    public async Task GetAllInvoiceTuples(BaseAPI baseApi, Torlatec.DataModel.Employee employee, bool includeOrdersWithNoEmployee = false, bool includeOtherEmployee = false)
    {
        // Results are inserted straight into the view model's collection, which the drawer
        // displays.
        var salesObservableCollection = vm.SavedInvoices;

        long maxNumber = 0;
        List<PropValuePair> props = new();
        // When invoices are already held, only later ones are requested: for example, if the
        // highest held invoice is 1050, the filters ask for numbers above 1050 dated on or after
        // invoice 1050's date.
        if (salesObservableCollection.Count > 0)
        {
            var maxEntry = salesObservableCollection.MaxBy(o => o.Invoice.InvoiceNumber);

            maxNumber = maxEntry.Invoice.InvoiceNumber;

            PropValuePair lastInvoicePair = PropValuePair.GenereteWhereElements(nameof(DebtorInvoiceClient.InvoiceNumber),
                maxNumber, CompareOperator.GreaterThan);
            props.Add(lastInvoicePair);

            var datePair = PropValuePair.GenereteWhereElements(nameof(DebtorInvoiceClient.Date), maxEntry.Invoice.Date,
                CompareOperator.GreaterThanOrEqual);
            props.Add(datePair);
        }
        else
        {
            // First load: with InvoiceDaysOld = 7, invoices dated from seven days before today are
            // requested.
            var invoiceFilter = PropValuePair.GenereteWhereElements(
                nameof(DebtorInvoiceClient.Date),
                DateTime.Today.AddDays(vm.Config.InvoiceDaysOld * -1),
                CompareOperator.GreaterThanOrEqual
            );
            props.Add(invoiceFilter);
        }
        //Filter for store dims
        if (!string.IsNullOrEmpty(vm.Config.StoreDim) && vm.Config.StoreDim.Single() < '6')
        {
            // Builds the field name from StoreDim, e.g. "3" gives Dimension3, compared against the
            // branch's dimension.
            var dim = "Dimension" + vm.Config.StoreDim;
            var itemFilter = PropValuePair.GenereteWhereElements(dim, vm.BranchConfig.Dimension, CompareOperator.Equal);


            // "None" adds both an empty-dimension filter and the branch filter; "Dim" adds only
            // the branch filter; any other value adds no dimension filter.
            if (vm.Config.InvoiceFilter == "None")
            {
                props.Add(PropValuePair.GenereteWhereElements(dim, null, CompareOperator.Equal));
                props.Add(itemFilter);
            }
            else if (vm.Config.InvoiceFilter == "Dim")
                props.Add(itemFilter);
        }


        //Fetching Invoice Lines
        var linesTask = api.Query<DebtorInvoiceLines>(props);
        // The lines query was started above with the same filters, so it runs while the invoice
        // query is awaited.
        IEnumerable<DebtorInvoiceClient> newInvoices = (await api.Query<DebtorInvoiceClient>(props)); ;

        // Returning here leaves the collection unchanged.
        if (!newInvoices.Any())
        {
            return;
        }

        if (vm.Config.OpenOrdersEnable == false)
        {
            //ekki birta opnar pantanir i utgafum/innkaupum
            newInvoices = newInvoices.Where(i => i.OrderNumber == 0);
        }

        // An invoice passes when it belongs to this employee, or has no employee and
        // includeOrdersWithNoEmployee is set; includeOtherEmployee lets every invoice through.
        newInvoices = newInvoices
            .Where(o => (o.Employee == employee._Number ||
                         (string.IsNullOrEmpty(o.Employee) & includeOrdersWithNoEmployee)) | includeOtherEmployee)
            .OrderBy(o => o.Date).ThenBy(o => o.InvoiceNumber);

        //Waiting for Lines to be fetched
        var lines = await linesTask;

        // Invoices are sorted oldest first and each is inserted at index 0, so the newest ends up
        // at the top.
        foreach (var debtorInvoiceClient in newInvoices)
        {
            salesObservableCollection.Insert(0, new SaleWithLines()
            {
                Invoice = debtorInvoiceClient,
                Lines = lines.Where(l =>
                    l._InvoiceNumber == debtorInvoiceClient.InvoiceNumber &&
                    l._InvoiceRowId == debtorInvoiceClient.RowId).ToList()
            });
        }
    }

    public async Task ShowAndReturnOrder(Torlatec.DataModel.Employee employee, bool includeOrdersWithNoEmployee = false,
        bool includeOtherEmployee = false)
    {
        await GetAllOrderTuples(api, employee, includeOrdersWithNoEmployee, includeOtherEmployee);
    }

    public async Task GetAllOrderTuples(BaseAPI baseApi, Torlatec.DataModel.Employee employee, bool includeOrdersWithNoEmployee = false,
        bool includeOtherEmployee = false)
    {
        var ordersObservableCollection = vm.SavedOrders;

        //Fetching Active Orders
        var ordersTask = api.Query<DebtorOrderClient>();
        //Fetching Active Lines
        var linesTask = api.Query<XpressOrderLine>();
        // Orders and lines are requested together; only the orders are awaited here.
        var orders = await ordersTask;

        //Removing the orders that are not openOrders anymore (invoiced or deleted) 
        int[] orderNumbers = orders.Select(o => o.OrderNumber).ToArray();

        // Iterates a copy so that saved orders missing from the fetched set can be removed while
        // looping.
        foreach (var savedOrder in ordersObservableCollection.ToArray())
        {
            if (!orderNumbers.Contains(savedOrder.Order.OrderNumber))
            {
                ordersObservableCollection.Remove(savedOrder);
            }
        }
      
        // Same ownership rule as for invoices, applied to orders, sorted by last update and then
        // number.
        var ordersByEmployee = orders.Where(o => (o.Employee == employee._Number ||
                                                  (string.IsNullOrEmpty(o.Employee) & includeOrdersWithNoEmployee)) |
                                                 includeOtherEmployee)//Get Active Orders (filtered by order creator)
            .OrderBy(o => o.UpdatedOn).ThenBy(o => o.OrderNumber).ToList();

        // When set, only orders on the configured default account are kept.
        if (vm.Config.SalesOrderFilterDefaultCustomer)
        {
           var defaultAccount = vm.Config.DefaultAccount;
           ordersByEmployee = ordersByEmployee.Where(deb => deb.Account == defaultAccount).ToList();
        }

        // Get unique order numbers from the filtered orders
        orderNumbers = ordersByEmployee.Select(o => o.OrderNumber).ToArray();
        var lines = await linesTask;
        var filteredLines = lines
            .Where(l => orderNumbers.Contains(l._OrderNumber))
            .ToList();
        
        foreach (var fetchedOrder in ordersByEmployee)
        {
            var fetchedNewOrder = new OrderWithLines
            {
                Order = fetchedOrder,
                Lines = filteredLines
                    .Where(l => l._OrderNumber == fetchedOrder.OrderNumber).ToList()
            };

            // Takes the last saved entry with this order number, if any.
            var lastOrder = ordersObservableCollection.LastOrDefault(o=>o.Order.OrderNumber==fetchedOrder.OrderNumber);

            //Not saved orders or orders updated more recently will be added
            if (lastOrder == null ||
                !(lastOrder.Order.UpdatedOn == fetchedOrder.UpdatedOn && lastOrder.Order.UpdatedOn != DateTime.MinValue))
            {
                // For example, saved 10:00 and fetched 10:05 replaces the entry at its index;
                // fetched 09:55 is inserted at the top beside the saved entry.
                if (lastOrder != null &&
                    (fetchedOrder.UpdatedOn == DateTime.MinValue || fetchedOrder.UpdatedOn >= lastOrder.Order.UpdatedOn))
                {
                    var pos = ordersObservableCollection.IndexOf(lastOrder);
                    ordersObservableCollection.RemoveAt(pos);
                    ordersObservableCollection.Insert(pos, fetchedNewOrder);
                }
                else
                    ordersObservableCollection.Insert(0, fetchedNewOrder);
            }
        }
    }

    /// <summary>
    /// Same toggle as the other panel buttons: a second click on the open panel closes the drawer.
    /// </summary>
    private void SettingsButton_OnClick(object sender, RoutedEventArgs e)
    {
        if (!vm.IsSettingsDrawerOpen || vm.ActiveSettingsPanel != "Settings")
        {
            vm.ActiveSettingsPanel = "Settings";
            vm.IsSettingsDrawerOpen = true;
        }
        else
            vm.IsSettingsDrawerOpen = false;
    }

    private async void OrdersButton_OnClick(object sender, RoutedEventArgs e)
    {
        if (!vm.IsSettingsDrawerOpen || vm.ActiveSettingsPanel != "Orders")
        {
            ToggleBtnOrders.IsEnabled = false;
            // Unlike invoices, orders are fully loaded before the drawer opens, and the button
            // stays disabled meanwhile.
            await ShowAndReturnOrder(vm.ActiveEmployee, true, true);
            vm.ActiveSettingsPanel = "Orders";
            vm.IsSettingsDrawerOpen = true;
            ToggleBtnOrders.IsEnabled = true;
        }
        else
            vm.IsSettingsDrawerOpen = false;
    }

    private void SearchItemButton_OnClick(object sender, RoutedEventArgs e)
    {
        if (!vm.IsSettingsDrawerOpen || vm.ActiveSettingsPanel != "ItemList")
        {
            vm.ActiveSettingsPanel = "ItemList";
            vm.IsSettingsDrawerOpen = true;
        }
        else
            vm.IsSettingsDrawerOpen = false;
    }

    private void DebtorButton_OnClick(object sender, RoutedEventArgs e)
    {
        if (!vm.IsSettingsDrawerOpen || vm.ActiveSettingsPanel != "Debtor")
        {
            vm.ActiveSettingsPanel = "Debtor";
            vm.IsSettingsDrawerOpen = true;
        }
        else
            vm.IsSettingsDrawerOpen = false;
    }

    private void ContactsButton_OnClick(object sender, RoutedEventArgs e)
    {
        if (!vm.IsSettingsDrawerOpen || vm.ActiveSettingsPanel != "ContactsList")
        {
            vm.ActiveSettingsPanel = "ContactsList";
            vm.IsSettingsDrawerOpen = true;
        }
        else
            vm.IsSettingsDrawerOpen = false;
    }
}
