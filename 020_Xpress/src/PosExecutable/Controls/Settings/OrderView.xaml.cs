/*
 * Lists saved orders. The load button replaces the view model's order lines with copies of the
 * selected row's lines. It sets the order to a copy of that row's order and the debtor to that
 * copy's debtor, then closes the settings drawer. The constructor swaps the order-number column
 * for the reference column when certain service flags are set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Helpers;
using MaterialDesignThemes.Wpf;
using PosExecutable.Models;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Xpress;
using Xpress.Models;
using XpressErrorLogger;

namespace PosExecutable.Controls.Settings;

/// <summary>
///     Interaction logic for OrderGrid.xaml
/// </summary>
public partial class OrderView
{
    private CrudAPI api;
    private bool orderSelected;

    public OrderView()
    {
        InitializeComponent();
        api = MainLayout.GetApi;

       // When either the Vaskur or the QuadeRel flag is set, the reference column replaces the
       // order-number column.
       if((Globals.ErMedSersmidi("Vaskur")))
        {
            OrderNrColumn.Visibility = Visibility.Collapsed;
            OurRefColumn.Visibility = Visibility.Visible;
        }
       
       if(Globals.ErMedSersmidi("QuadeRel"))
        {
            OrderNrColumn.Visibility = Visibility.Collapsed;
            OurRefColumn.Visibility = Visibility.Visible;

        }
       
       if(Globals.ErMedSersmidi("QuadeRel"))
        {
            OurRefColumn.Visibility = Visibility.Visible;

        }
        
    }

    private void LoadSelectedOrder(object sender, RoutedEventArgs e) { }

    private async void Load_OnClick(object sender, RoutedEventArgs e)
    {
        Globals.log4j.Log("Load_OnClick: Begin", LogLevel.debug);
        var vm = (MainControlViewModel)DataContext;
        var order = (((Button) sender).DataContext as OrderWithLines)!;
        vm.OrderLines.Clear();

        // An order without lines yields an empty list. Otherwise the lines are cloned and cast,
        // and a failed cast gives null, which the check below skips.
        var orderLines = !order.Lines.Any() ? new List<XpressOrderLine>() : StreamingManager.Clone(order.Lines) as IEnumerable<XpressOrderLine>;

        if (orderLines != null)
            orderLines.ToList().ForEach(vm.OrderLines.Add);
        vm.Order = StreamingManager.Clone(order.Order) as DebtorOrderClient;
        // Debtor is read from the cloned order, so it is null if the clone or cast yielded null.
        vm.Debtor = vm.Order?.Debtor;
        // Closes the drawer so the loaded order is shown in the main view.
        vm.IsSettingsDrawerOpen = false;
        Globals.log4j.Log("Load_OnClick: End", LogLevel.debug);
    }
}
