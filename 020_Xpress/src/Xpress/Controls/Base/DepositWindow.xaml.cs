/*
 * Takes a card deposit for a customer and, when the terminal reports a usable outcome, books it
 * against the current order. The OK handler first checks the customer identifier and the amount.
 * It then picks the card terminal named in this computer's settings and opens that terminal's
 * modal prompt with the amount. After a successful payment, each branch prints a card receipt
 * carrying the branch address and name, then fills three shared locals: a result code, an
 * authorisation or sequence number, and a merchant slip. Booking runs last and only when the
 * result code is "0"; every other outcome ends without booking.
 */
using Helpers;
using Newtonsoft.Json;
using PrinterApiLibary;
using System;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows;
using Ixdara.Psdk.Core;
using XpressErrorLogger;
using Xpress.Controls.Payment.Dialogs;
using Xpress.Controls;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Interaction logic for DepositWindow.xaml
    /// </summary>
    public partial class DepositWindow : Window
    {
        /// <summary>
        /// Returns early with a message box if the identifier or the amount is rejected, so no
        /// prompt opens in those cases.
        /// </summary>
        private async void DepositOkButton_Click(object sender, RoutedEventArgs e)
        {
            // The whole flow runs inside one awaited task, so the button handler returns only
            // after payment and recording have finished. It runs on the window's thread, since it
            // reads the window's boxes and opens the terminal prompts.
            await Dispatcher.Invoke(async () =>
            {

                // In any run, only the variable for the chosen terminal gets a value. It holds
                // that prompt's result for serialising and for reading the codes.
                VerifoneApi.TransactionResponse verifonePayresult = null;
                ValitorApi.TransactionResponse valitorPayresult = null;
                VerifoneApi.TransactionResponse adyenPayresult = null;
                VerifoneApi.TransactionResponse teyaPayresult = null;

                // Starts empty so that an unknown terminal type, or a prompt that fails or is
                // cancelled, leaves it different from "0" and skips the booking at the end.
                var kardnumer = "";
                var sequenceNumber = "";
                var merchantCopy = "";
                // Receives the parsed amount, which each prompt charges and which is later booked;
                // for example, "5000" gives 5000.
                double value = 0;

                // Checked before the amount, so an unknown identifier stops the flow even when the
                // amount is valid.
                if (!KennitalaExists(Kennitala.Text))
                {
                    MessageBox.Show("kennitala finnst ekki í Torlatec.");
                    return;
                }



                // Whole amounts are enforced by rejecting both separators. The parse would
                // read either "." or "," as a decimal or group separator depending on culture. For
                // example, "5000" passes and becomes 5000, but "50,00" is refused. An empty amount
                // or one with letters is refused the same way.
                if (InnbUpphaed.Text.Contains(".") || InnbUpphaed.Text.Contains(",") || !double.TryParse(InnbUpphaed.Text, out value))
                {
                    MessageBox.Show("Aðeins heilar upphæðir leyfilegar.");
                    return;
                }
                // The setting is read fresh on each click and cast with as, so a missing or
                // non-string value becomes null and matches no case below.
                var paymentTerminal = Globals.VM.ComputerList.getComputerSettings().TerminalType as string;


                // Each case shows its prompt modally, so the code after ShowDialog runs only once
                // the prompt has closed. A terminal type not listed here falls through without a
                // message, and nothing is charged or booked.
                switch (paymentTerminal)
                {
                    case "Verifone":

                        VerifoneCardPrompt cardDialog = new VerifoneCardPrompt(value, Globals.VM, false);

                        cardDialog.ShowDialog();




                        // Both a result and the success flag are required; a result without
                        // success counts as a failed payment and prints nothing.
                        if (cardDialog.result != null && cardDialog.success)
                        {


                            verifonePayresult = cardDialog.result;

                            dynamic api = new ExpandoObject();
                            api.Address = Globals.VM.BranchConfig.Address;
                            api.StoreName = Globals.VM.BranchConfig.Name;

                            // The ExpandoObject hands the printer the branch's address and store
                            // name as dynamic members.
                            PrintFunctions pf = new PrintFunctions(storeInfo: api);
                            // One serialized field carries this terminal's result, and
                            // CardAcceptor names which field the receipt printer should read; the
                            // other fields assigned here are set to null.
                            CardData cd = new CardData();
                            cd.CardAcceptor = "Verifone";
                            cd.SaltPaySerialized = null;
                            cd.ValitorSerialized = null;
                            cd.VerifoneSerialized = JsonConvert.SerializeObject(verifonePayresult);
                            cd.AdyenSerialized = null;
                            cd.TeyaSerialized = null;
                            cd.PlanetPaySerialized = null;

                            pf.PrintCardReciept(cd, Globals.VM.ActiveEmployee.CompanyRef);

                            // For this terminal, the response code itself decides booking: only a
                            // code of "0" books the deposit.
                            kardnumer = verifonePayresult.responseCode;
                            sequenceNumber = verifonePayresult.authorisationCode;
                            merchantCopy = verifonePayresult.mslip;
                        }
                        // Close is called whether or not the payment succeeded.
                        cardDialog.Close();
                        break;
                    case "Valitor":

                        ValitorCardPrompt cardDialogValitor = new ValitorCardPrompt(value, Globals.VM);

                        cardDialogValitor.ShowDialog();




                        if (cardDialogValitor.result != null && cardDialogValitor.success)
                        {
                            valitorPayresult = cardDialogValitor.result;

                            dynamic api = new ExpandoObject();
                            api.Address = Globals.VM.BranchConfig.Address;
                            api.StoreName = Globals.VM.BranchConfig.Name;

                            PrintFunctions pf = new PrintFunctions(storeInfo: api);
                            CardData cd = new CardData();
                            cd.CardAcceptor = "Valitor";
                            cd.SaltPaySerialized = null;
                            cd.ValitorSerialized = JsonConvert.SerializeObject(valitorPayresult);
                            cd.VerifoneSerialized = null;
                            cd.AdyenSerialized = null;
                            cd.TeyaSerialized = null;
                            cd.PlanetPaySerialized = null;

                            pf.PrintCardReciept(cd, Globals.VM.ActiveEmployee.CompanyRef);


                            // This terminal's success is marked with a fixed "0", so any
                            // successful prompt leads to booking.
                            kardnumer = "0";
                            sequenceNumber = valitorPayresult.authorisationCode;
                        }
                        cardDialogValitor.Close();
                        // No merchant slip is kept for this terminal, so the empty string is what
                        // booking receives.
                        merchantCopy = "";
                        break;
                    case "Adyen":


                        // Logs the current order number, then the debtor's registration number and
                        // account, before the prompt opens.
                        Globals.log4j.Log("order.OrderNumber=" + order.OrderNumber, FilterLvl.Sequence);

                        Globals.log4j.Log("Kennitala debtors=" + debtor.CompanyRegNo + "  Account=" + debtor.Account, FilterLvl.Sequence);
                        AdyenCardPrompt adyenprompt = new AdyenCardPrompt(value, Globals.VM);

                        adyenprompt.ShowDialog();

                        if (adyenprompt.result != null && adyenprompt.success)
                        {
                            adyenPayresult = adyenprompt.result;

                            dynamic api = new ExpandoObject();
                            api.Address = Globals.VM.BranchConfig.Address;
                            api.StoreName = Globals.VM.BranchConfig.Name;

                            PrintFunctions pf = new PrintFunctions(storeInfo: api);
                            CardData cd = new CardData();
                            cd.CardAcceptor = "Adyen";
                            cd.SaltPaySerialized = null;
                            cd.ValitorSerialized = null;
                            cd.VerifoneSerialized = null;
                            cd.TeyaSerialized = null;
                            cd.AdyenSerialized = JsonConvert.SerializeObject(adyenPayresult);

                            pf.PrintCardReciept(cd, Globals.VM.ActiveEmployee.CompanyRef);


                            // As with Verifone, booking depends on the returned response code
                            // being "0".
                            kardnumer = adyenPayresult.responseCode;
                            sequenceNumber = adyenPayresult.authorisationCode;
                        }

                        adyenprompt.Close();
                        // Read after the success check, so the slip is taken even from an
                        // unsuccessful result. It is null when the prompt returned no result at
                        // all.
                        merchantCopy = adyenprompt.result?.mslip;
                        break;

                    case "VerifoneAndroid":
                        // Set to "1" before the dialog so that a cancelled, declined or failed
                        // payment keeps a non-zero code and books nothing.
                        kardnumer = "1";


                        PsdkPaymentDialog psdkPaymentDialog = new PsdkPaymentDialog(value);
                        var androidPayDialogResult = psdkPaymentDialog.ShowDialog();

                        // ShowDialog returns a nullable bool and only true counts here, so false
                        // or null skips the payment check.
                        if (androidPayDialogResult == true)
                        {
                            if (psdkPaymentDialog.PaymentResult != null && psdkPaymentDialog.PaymentResult.Success)
                            {
                                var paymentResult = psdkPaymentDialog.PaymentResult;
                                dynamic api = new ExpandoObject();
                                api.Address = Globals.VM.BranchConfig.Address;
                                api.StoreName = Globals.VM.BranchConfig.Name;

                                PrintFunctions pf = new PrintFunctions(storeInfo: api);

                                // Only CardAcceptor and the serialized result are set here; the
                                // other serialized fields keep their defaults.
                                CardData cd = new CardData();
                                cd.CardAcceptor = "VerifoneAndroid";
                                cd.VerifoneAndroidSerialized = JsonConvert.SerializeObject(paymentResult);


                                pf.PrintCardReciept(cd, Globals.VM.ActiveEmployee.CompanyRef);


                                kardnumer = "0";
                                sequenceNumber = paymentResult.AuthCode;
                                // The merchant receipt is turned into plain text, and a missing
                                // receipt becomes an empty string before conversion.
                                merchantCopy = GetPlainTextReceipt(paymentResult?.MerchantReceipt ?? "");
                            }

                        }

                        break;
                    case "Teya":

                        // An empty string is passed to the prompt as its limit.
                        var limit = "";

                        TeyaCardPrompt TeyaCardDialog = new TeyaCardPrompt(value, Globals.VM, limit);

                        TeyaCardDialog.ShowDialog();

                        if (TeyaCardDialog.result != null && TeyaCardDialog.success)
                        {
                            teyaPayresult = TeyaCardDialog.result;

                            dynamic api = new ExpandoObject();
                            api.Address = Globals.VM.BranchConfig.Address;
                            api.StoreName = Globals.VM.BranchConfig.Name;
                            PrintFunctions pf = new PrintFunctions(storeInfo: api);
                            CardData cd = new CardData();
                            cd.CardAcceptor = "Teya";
                            cd.SaltPaySerialized = null;
                            cd.ValitorSerialized = null;
                            cd.VerifoneSerialized = null;
                            cd.AdyenSerialized = null;

                            cd.TeyaSerialized = JsonConvert.SerializeObject(teyaPayresult);



                            pf.PrintCardReciept(cd, Globals.VM.ActiveEmployee.CompanyRef);


                            // Booking depends on the response code being "0", as with Verifone and
                            // Adyen.
                            kardnumer = teyaPayresult.responseCode;
                            sequenceNumber = teyaPayresult.authorisationCode;

                        }
                        TeyaCardDialog.Close();
                        merchantCopy = "";
                        break;
                    case "External":

                        ExternalCardPrompt externalCardPrompt = new ExternalCardPrompt(value, Globals.VM);

                        externalCardPrompt.ShowDialog();

                        if (externalCardPrompt.result != null && externalCardPrompt.success)
                        {
                            var externalTransactionResultSerialized = "";


                            // The whole prompt result is stored as JSON in ExternalSerialized, the
                            // field CardAcceptor "External" points the printer to.
                            externalTransactionResultSerialized = JsonConvert.SerializeObject(externalCardPrompt.result);

                            dynamic api = new ExpandoObject();
                            api.Address = Globals.VM.BranchConfig.Address;
                            api.StoreName = Globals.VM.BranchConfig.Name;
                            PrintFunctions pf = new PrintFunctions(storeInfo: api);
                            CardData cd = new CardData();
                            cd.CardAcceptor = "External";
                            cd.SaltPaySerialized = null;
                            cd.ValitorSerialized = null;
                            cd.VerifoneSerialized = null;
                            cd.PlanetPaySerialized = null;
                            cd.AdyenSerialized = null;

                            cd.TeyaSerialized = null;
                            cd.ExternalSerialized = externalTransactionResultSerialized;



                            pf.PrintCardReciept(cd, Globals.VM.ActiveEmployee.CompanyRef);


                            kardnumer = "0";
                            // No authorisation code is read from this result, so a fixed "000000"
                            // is booked as the sequence number.
                            sequenceNumber = "000000";

                        }
                        externalCardPrompt.Close();
                        merchantCopy = "";
                        break;
                }









                // The label stays the same whatever the terminal; the value logged is the code the
                // chosen case left behind.
                Globals.log4j.Log("verifonePayresult.responseCode=" + kardnumer, FilterLvl.Sequence);
                if (kardnumer == "0")
                {
                    // Books the parsed amount with the sequence number, the merchant slip and the
                    // current order. ConfigureAwait(false) lets the continuation run off the
                    // window's thread, and nothing in this lambda touches the window after this
                    // call.
                    await BookChargedDeposit(value, sequenceNumber, merchantCopy, order).ConfigureAwait(false);
                }
            });

        }




    }
}
