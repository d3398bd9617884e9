/*
 * Lets the cashier pick a receipt type, stores the choice as receiptType on the
 * MainControlViewModel in its DataContext, and then closes itself. Each button sets one
 * ReceiptType. The PDF button also fills the view model's email, taking it from the debtor or from
 * an e-mail prompt.
 */
using System.Windows;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using PosExecutable.Models;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using PosExecutable.Controls.Base;

namespace Xpress.Controls.Base;

public partial class ReceiptPrompt
{
    public string email;
    
    public ReceiptPrompt()
    {
        InitializeComponent();
    }

    private void BtnCancel_OnClick(object sender, RoutedEventArgs e)
    {
        ((MainControlViewModel)DataContext).receiptType = ReceiptType.None;
        // The choice is written before the window closes, so code that reads receiptType after the
        // dialog sees it.
        this.Close();
    }
    
    private void BtnTaxPrint_OnClick(object sender, RoutedEventArgs e)
    {
        ((MainControlViewModel)DataContext).receiptType = ReceiptType.TaxFree;
        this.Close();
    }
    
    private void BtnPdf_OnClick(object sender, RoutedEventArgs e)
    {
        ((MainControlViewModel)DataContext).receiptType = ReceiptType.Pdf;
        // When the debtor has a contact e-mail, the invoice e-mail takes precedence and the
        // contact e-mail is used only if it is null.
        DebtorClient debtor = ((MainControlViewModel)DataContext).Debtor;

        // The cashier is asked for an address only when the debtor has no contact e-mail. If the
        // dialog is cancelled, receiptType is reported as ReceiptType.None, as with the cancel button.
        if (debtor.ContactEmail == null)
        {
            DialogPrompt prompter = new DialogPrompt("", MessageType.Email, MessageButtons.OkCancel, true, null);
            // ShowDialog returns bool?, so false and null are both treated as a cancelled prompt.
            if (prompter.ShowDialog() == true)
            {
                ((MainControlViewModel)DataContext).email = prompter.resultText;
            }
            else
            {
                ((MainControlViewModel)DataContext).receiptType = ReceiptType.None;
            }
        }
        else
        {
            ((MainControlViewModel)DataContext).email = debtor.InvoiceEmail ?? debtor.ContactEmail;
        }
        this.Close();
    }

    private void BtnPrint_OnClick(object sender, RoutedEventArgs e)
    {
        ((MainControlViewModel)DataContext).receiptType = ReceiptType.Receipt;
        this.Close();
    }
    
    private void BtnPrintWithSsn_OnClick(object sender, RoutedEventArgs e)
    {
        ((MainControlViewModel)DataContext).receiptType = ReceiptType.ReceiptWithSsn;
        this.Close();
    }
    
    private void BtnPrintTorlatecPdf_OnClick(object sender, RoutedEventArgs e)
    {
        ((MainControlViewModel)DataContext).receiptType = ReceiptType.PrintPdf;
        this.Close();
    }
}
