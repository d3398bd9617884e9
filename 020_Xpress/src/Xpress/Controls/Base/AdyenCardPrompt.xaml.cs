/*
 * Runs one card payment on an Adyen terminal once the window has loaded, and shows the outcome.
 * The constructor stores the amount, the view model and the phone-order flag. The payment method
 * sends the amount to the terminal and passes any reply to MonitorPaymentAsync. The first status
 * of the monitored response sets the message, the success flag and, on approval, the slip text.
 * The window then stores result and closes. If the window closes with no result while a terminal
 * object is still held, the transaction is aborted.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using AdyenApi;
using Helpers;
using PosExecutable.Models;
using VerifoneApi;

namespace Xpress.Controls.Base;

public partial class AdyenCardPrompt : Window
{
    private double amount;
    private MainControlViewModel vm;
    private AdyenApi.AdyenTerminal api;
    /// <summary>
    /// Read by the caller after the window closes; it stays null when an exception ends the
    /// payment, and Window_Closed relies on that to decide whether to abort.
    /// </summary>
    public TransactionResponse result;
    public bool success;
    /// <summary>
    /// Passed unchanged to the AdyenTerminal constructor.
    /// </summary>
    private bool Simgreidsla;

    public AdyenCardPrompt(double amount, MainControlViewModel vm, bool phoneOrder = false)
    {
        InitializeComponent();
        this.amount = amount;
        // The handler does not await payment, because payment is async void; payment catches its
        // own exceptions and closes the window.
        Loaded += async (object sender, RoutedEventArgs args) =>
        {
            this.payment();
            return;
        };
        // Setting vm after attaching the handler works, because Loaded fires only after the
        // constructor has returned.
        this.vm = vm;
        Simgreidsla = phoneOrder;
    }
    
    public async void payment()
    {
        try
        {
            success = false;
            var s = vm.ComputerList.getComputerSettings();

            api = new AdyenApi.AdyenTerminal(Simgreidsla);
            // The reference is the computer's key name, a space, and the current local time in the
            // culture's default format.
            string x = s.KeyName + " " + DateTime.Now.ToString();
            TransactionResponse r = await api.pay(amount, x);

            var resp = new TransactionResponse();

            if (r != null)
            {
                resp = await api.MonitorPaymentAsync(r);
            }
            else
            {
                // A null reply leaves an empty response as result, and clears api so that closing
                // the window does not send an abort.
                this.result = resp;
                api = null;
                Close();
                return;
            }
            
            // Only the first status entry is read; an empty list throws, so the catch closes the
            // window with result still null.
            int respCode = resp.statusesDeserialized[0].statusValue;
            string respText = resp.statusesDeserialized[0].statusDescription;

            Globals.log4j.Log("respText=" + respText);
            Globals.log4j.Log("respCode=" + respCode);

            switch (respCode)
            {
                case 0:
                    txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentApproved", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                    success = true;
                    // Each slip line is joined with a newline; a missing api or slip gives an
                    // empty string.
                    resp.mslip = string.Join("\n", api?.CardholderSlip?.Text.Select(o => o.Text + (o.High ? "" : "")) ?? Enumerable.Empty<string>());
                    break;
                case 1:
                    txtMsg.Text = WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentDeclined", null, WPFLocalizeExtension.Engine.LocalizeDictionary.Instance.Culture).ToString();
                    break;
                case 2:
                    txtMsg.Text = respText;
                    if (api != null) api.AbortTransaction();
                    break;
                default:
                    txtMsg.Text = respText;
                    break;
            }

            this.result = resp;

            // Keeps the message visible for one second before the window closes.
            await Task.Delay(1000);
            api = null;
            Close();
        }
        catch (Exception)
        {
            Close();
        }
    }
    
    private void Window_Closed(object sender, EventArgs e)
    {
        if (result == null && api != null)
        {
            api.AbortTransaction();
        }
    }

    /// <summary>
    /// Runs the same close-time check: it aborts only while no result has arrived and a terminal
    /// object is held.
    /// </summary>
    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
        Window_Closed(sender, e);
    }
}
