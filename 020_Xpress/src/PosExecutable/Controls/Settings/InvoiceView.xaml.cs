/*
 * Lists past sales and lets the cashier email, reprint, tax-free print or PDF print each invoice.
 * Every button handler reads the SaleWithLines bound to the clicked row. It hands that row's
 * invoice either to the MainLayout singleton for printing or to an InvoiceAPI built over the
 * CrudAPI fetched at construction. The tax-free and PDF columns are shown or hidden from the view
 * model's config each time the data context changes.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Xpress;

namespace PosExecutable.Controls.Settings;

/// <summary>
///     Interaction logic for InvoiceGrid.xaml
/// </summary>
public partial class InvoiceView
{
    /// <summary>
    /// Client taken from MainLayout once in the constructor and reused by the email, update and PDF
    /// calls.
    /// </summary>
    private CrudAPI api;
    /// <summary>
    /// Set while a PDF fetch and print is awaited, so that repeat clicks are ignored until it
    /// finishes.
    /// </summary>
    private bool   _isPrintInProgress;

    public InvoiceView()
    {
        InitializeComponent();
        api = MainLayout.GetApi;
        DataContextChanged += OnDataContextChanged;
    }

    private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
        if (this.DataContext is MainControlViewModel vm)
        {
            TaxFreeColumn.Visibility = vm.Config.DisableTaxFree ? Visibility.Collapsed : Visibility.Visible;
            // The PDF column is shown only when a printer override is configured, meaning the
            // setting is not null, empty or whitespace.
            PrintPdfColumn.Visibility = string.IsNullOrWhiteSpace(vm.Config.EnableOrOverridePdfPrinter) ? Visibility.Collapsed : Visibility.Visible;
        }
    }

    private void LoadSelectedOrder(object sender, RoutedEventArgs e) { }

    private void Close_OnClick(object sender, RoutedEventArgs e) { }

    private async void SendEmail_OnClick(object sender, RoutedEventArgs e)
    {
        var invoice = (((Button) sender).DataContext as SaleWithLines)!.Invoice;
        if (invoice == null)
            return;
        // Starts blank, so the prompt opens empty when the debtor has no invoice email; otherwise
        // the stored address is prefilled for editing.
        var email = "";
        if (!string.IsNullOrWhiteSpace(invoice.Debtor?.InvoiceEmail))
            email = invoice.Debtor.InvoiceEmail;

        var prompt = new DialogPrompt("", MessageType.Email, MessageButtons.OkCancel, true);
        prompt.resultText = email;
        if (prompt.ShowDialog() == true)
        {
            var reply = prompt.resultText;
            // Sends to whatever address the user confirmed, which may differ from the debtor's
            // stored email.
            var r     = await new InvoiceAPI(api).SendInvoice(invoice, reply, true);
        }
    }

    private void PrintTaxFree_OnClick(object sender, RoutedEventArgs e)
    {
        var invoice = (((Button) sender).DataContext as SaleWithLines)!.Invoice;
        MainLayout._singleton.startPrinting(invoice.InvoiceNum, invoice.RowId, ReceiptType.TaxFree);
    }

    private void UIElement_OnMouseEnter(object sender, MouseEventArgs e)
    {
        e.Handled = true;
    }

    private async void RePrint_OnClick(object sender, RoutedEventArgs e)
    {
        var invoice = (((Button) sender).DataContext as SaleWithLines)!.Invoice;
        // Keeps asking for an ID until the user cancels, leaves the field empty or enters a valid
        // ID.
        do
        {
            var input = new ReceiptWithIDPrompt();
            input.ShowDialog();

            if (input.DialogResult == false)
                break;

            // An empty entry prints a plain receipt with no ID attached.
            if (input.resultText == "")
            {
                MainLayout._singleton.startPrinting(invoice.InvoiceNum, invoice.RowId, ReceiptType.Receipt);
                break;
            }

            // Requires exactly ten characters, all digits. For example, "1234567890" passes, while
            // "12345" and "12345abcde" go to the error branch.
            if (input.resultText.Length == 10 && input.resultText.All(char.IsDigit))
            {
                MainLayout._singleton.startPrinting(invoice.InvoiceNum, invoice.RowId, ReceiptType.Receipt, input.resultText);
                // Only for invoices on this fixed account value is the entered ID also saved on
                // the invoice.
                if (invoice.Account == "0000000000") 
                {
                    // Prefixes the reference. For example, ID 1234567890 with OurRef "abc" gives
                    // "kt.1234567890 abc", which is then written back through the API.
                    invoice.OurRef = $"kt.{input.resultText} {invoice.OurRef}";
                    await api.Update(invoice);
                }
                break;
            }
            else
            {
                // Invalid input shows an error, and the loop then opens a new ID prompt.
                var dialogPrompt = new DialogPrompt("kennitala verður að vera 10 tölustafir", MessageType.Error, MessageButtons.Ok, false);
                dialogPrompt.ShowDialog();
                input.SSNTextBox.Text = "";
            }

        } while (true);
    }

    private async void RePrintPdf_OnClick(object sender, RoutedEventArgs e)
    {
        // Ignores clicks while an earlier PDF fetch and print is still running.
        if (_isPrintInProgress)
            return;

        _isPrintInProgress = true;
       
        try
        {
            var invoice = (((Button) sender).DataContext as SaleWithLines)!.Invoice;
            var buffer = await new InvoiceAPI(api).GetInvoicePdf(invoice);
            MainLayout._singleton.PrintPdf(buffer);
        }
        finally
        {
            // Reset in finally, so a failed fetch or print does not leave later clicks ignored.
            _isPrintInProgress = false;
        }
    }
}
