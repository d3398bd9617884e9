using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PosExecutable.Controls;
using PrinterApiLibary;
using Torlatec.ClientTools.DataModel;
using Xpress.Util;

namespace Xpress.Controls.Base;

/// <summary>
/// The day's sales, opened from the settings panel: the total of the invoices this till posted
/// that day and what was paid in cash, by card, by credit note, by gift card and on account.
/// </summary>
public partial class SalesReport : Window
{
    private readonly ZenmeTor.System.CrudAPI api = MainLayout.GetApi;

    public SalesReport()
    {
        InitializeComponent();
        Date.SelectedDate = DateTime.Today;
    }

    private async void Date_OnSelectedDateChanged(object sender, SelectionChangedEventArgs e)
    {
        if (Date.SelectedDate is not DateTime day)
            return;

        // The till marks each invoice it posts with its payment header (user field
        // XpressPayment, the header's row id); invoices without it were not sold here.
        var invoices = (await api.QueryAllByProp<DebtorInvoiceClient>("Date", day))
            .Where(i => i.GetUserField("XpressPayment") != null).ToList();
        var headers = invoices.Select(i => i.GetUserField("XpressPayment").ToString()).ToHashSet();
        // The payment records of those invoices, in krónur as the register settlement counts them.
        var payments = (await api.QueryAllByProp<ElvelixTransaction>("Date", day))
            .Where(p => headers.Contains(p.MasterRow.ToString()) && p.Currencies == "ISK").ToList();
        string Paid(params string[] types) => payments.Where(p => types.Contains(p.PaymentType)).Sum(p => p.Amount).ToString("N0");

        TotalSale.Text = $"{invoices.Sum(i => i.TotalAmount):N0} ({invoices.Count})";
        TotalCash.Text = Paid("Cash", "Remainder");
        TotalCard.Text = Paid("CreditCard", "DebitCard");
        TotalCredit.Text = Paid("CreditNote");
        TotalGift.Text = Paid("GiftCard", "Gift2Wallet");
        TotalAccount.Text = Paid("Billing", "Account");
    }

    private void btnClose_Click(object sender, RoutedEventArgs e) => Close();
}
