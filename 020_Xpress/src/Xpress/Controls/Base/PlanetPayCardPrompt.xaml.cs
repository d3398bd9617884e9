/*
 * Runs a card payment or refund on a PlanetPay terminal inside a window and shows its progress and
 * outcome. The constructor fixes a transaction reference, kept on the shared view model, and hooks
 * Loaded to payment. payment connects to the terminal named in the computer settings, sends the
 * amount, and turns the Result and ResultReason codes into a localized message before closing
 * after 3 seconds. Status updates from the terminal during the payment go through statusHandler to
 * the same text box. success and the raw result dictionary are public, and closing the window
 * before a reply arrives disconnects the terminal.
 */
using PlanetPayApi;
using FennoRio;
using PosExecutable.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using WPFLocalizeExtension.Engine;
using Xpress.Models;

namespace Xpress.Controls.Base
{
    /// <summary>
    /// Interaction logic for PlanetPayCardPrompt.xaml
    /// </summary>
    public partial class PlanetPayCardPrompt : Window
    {
        private double amount;
        /// <summary>
        /// Filled by the terminal callback with the reply fields and read by key after PayAsync; it
        /// stays null until then, which Window_Closed uses to detect a payment still pending.
        /// </summary>
        public Dictionary<string, string> result;
        private PosConfig config;
        private MainControlViewModel vm;
        /// <summary>
        /// Set to true only for an A result with reason 00 or TO; every other outcome leaves it
        /// false.
        /// </summary>
        public bool success;
        public PlanetPayTerminal api;

        private string transRefNum = null;

        public PlanetPayCardPrompt(double amount, MainControlViewModel vm)
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
                throw;
            }
            this.amount = amount;
            // payment reads vm and transRefNum, which are set below; this works because Loaded
            // fires only once the window is shown, after the constructor has finished.
            Loaded += async (sender, args) =>
            {

                payment();
            };
            this.vm = vm;
            config = vm.Config;
            // Reuses the view model's reference when it has one, so another prompt on the same
            // view model sends the same reference. Otherwise it builds 15 time characters (hour,
            // minute, second, tenth of a second, year, month, day) plus 5 random ones, 20 in all,
            // and stores the result on vm.
            if (String.IsNullOrEmpty(vm.PPTransRefNum))
            {
                string random = RandomStringGenerator.GenerateRandomString(5);
                transRefNum = vm.PPTransRefNum = $"{DateTime.Now.ToString("HHmmssfyyyyMMdd")}{random}";
            } 
            else
            {
                transRefNum = vm.PPTransRefNum;
            }
        }





        /// <summary>
        /// Declared async void, so exceptions thrown here, even before the first await, are raised
        /// on the window's synchronization context and not returned to the Loaded handler; the
        /// window is closed before each throw.
        /// </summary>
        public async void payment()
        {
            var comp = this.vm.ComputerList.getComputerSettings();

            this.api = null;

            try
            {
                this.api = new PlanetPayTerminal(comp.PlanetAddress, comp.PortNum);
            }
            catch (Exception e)
            {
                this.Close();
                throw new Exception("PlanetPayPrompt - new cstruct error: " + e.Message);
            }

            try
            {
                // A missing RequesterLocationId stops the payment before the terminal is sent
                // anything.
                if (string.IsNullOrEmpty(comp.RequesterLocationId))
                {
                    throw new ArgumentException("POS RequesterLocationId is null or empty");
                }
            }
            catch (Exception)
            {
                this.Close();
                throw;
            }


            string requesterLocationId = comp.RequesterLocationId;

            // A positive amount shows the waiting-for-payment text; zero or a negative amount
            // shows the refund text.
            if (amount > 0)
            {
                txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("CardPromptWaitingForPay", null, LocalizeDictionary.Instance.Culture).ToString();
            }
            else
            {
                txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("CardPromptWaitingForRefund", null, LocalizeDictionary.Instance.Culture).ToString();
            }

            string stringRef = transRefNum;

            await Task.Delay(1000);



            // Subscribed before PayAsync so that status updates during the transaction reach the
            // text box.
            api.myHandler += statusHandler;

            try
            {
                await api.PayAsync(amount, stringRef, requesterLocationId, (gogn) =>
                {
                    result = gogn;
                });
            }
            catch (Exception e)
            {
                this.Close();
                throw new Exception("PlanetPayPrompt - PayAsync error: " + e.Message);
            }

            // Result selects the branch and ResultReason refines it; both come from the dictionary
            // the callback filled.
            string fyrsti = result["Result"];
            string reason = result["ResultReason"];

            switch (fyrsti)
            {
                // An A result with any reason other than 00 or TO changes no text, plays no sound
                // and leaves success false.
                case "A":
                    if (reason == "00" || reason == "TO") // Authorisation code or time out
                    {
                        txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentApproved", null, LocalizeDictionary.Instance.Culture).ToString();
                        success = true;
                    }
                    break;
                case "obbosí":
                    txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("CardPromptLostConnection", null, LocalizeDictionary.Instance.Culture).ToString();
                    System.Media.SystemSounds.Hand.Play();
                    break;
                case "TIMEOUT":
                    txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("PlanetTimeout", null, LocalizeDictionary.Instance.Culture).ToString();
                    System.Media.SystemSounds.Hand.Play();
                    break;
                case "R":
                    // Reason codes not listed here leave the previous text in place, and the sound
                    // plays for every R result.
                    switch (reason)
                    {
                        case "TC":
                            txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("PlanetRejectedOnPOS", null, LocalizeDictionary.Instance.Culture).ToString();
                            break;
                        case "TB":
                            txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("PlanetRejectedPOSBusy", null, LocalizeDictionary.Instance.Culture).ToString();
                            break;
                        case "TR":
                            txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("PlanetRejectedByPOS", null, LocalizeDictionary.Instance.Culture).ToString();
                            break;
                        case "XR": //Hafnaður af öðrum orsökum
                        case "Y3":
                            txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("PlanetRejectedOtherReason", null, LocalizeDictionary.Instance.Culture).ToString();
                            break;
                        case "XI":
                            txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("PlanetRejectedInvalidCardNum", null, LocalizeDictionary.Instance.Culture).ToString();
                            break;
                        case "XU":
                            txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("PlanetRejectedHostUnavailable", null, LocalizeDictionary.Instance.Culture).ToString();
                            break;
                        case "51":
                            txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentDeclined", null, LocalizeDictionary.Instance.Culture).ToString();
                            break;
                    }
                    System.Media.SystemSounds.Hand.Play();
                    break;
                // Warnings and errors have no localized text and show the raw reason code.
                case "W":
                    txtMsg.Text = "Warning: Kóði - " + reason;
                    System.Media.SystemSounds.Hand.Play();
                    break;
                case "E":
                    txtMsg.Text = "Error: Kóði - " + reason;
                    System.Media.SystemSounds.Hand.Play();
                    break;
                default:
                    if (reason == "TC")
                    {
                        txtMsg.Text = LocalizeDictionary.Instance.GetLocalizedObject("CardPromptPaymentCancelled", null, LocalizeDictionary.Instance.Culture).ToString();
                    }
                    else
                    {
                        txtMsg.Text = reason + " kóði: " + reason;
                    }
                    System.Media.SystemSounds.Hand.Play();
                    break;
            }

            // Whatever the outcome, the message stays for 3 seconds before the window closes.
            await Task.Delay(3 * 1000);
            this.Close();
        }

        /// <summary>
        /// Opens its own terminal connection and sends an information request with the current
        /// reference, then returns the RequesterLocationId field; it overwrites the shared result
        /// field that Window_Closed checks.
        /// </summary>
        private async Task<string> infoForTerminal()
        {
            var comp = this.vm.ComputerList.getComputerSettings();
            PlanetPayTerminal api = null;

            try
            {
                api = new PlanetPayTerminal(comp.PlanetAddress, comp.PortNum);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
            string stringRef = transRefNum;

            api.myHandler += statusHandler;

            await api.InfoRequest(stringRef, (gogn) =>
            {
                result = gogn;
            });


            return result["RequesterLocationId"];


        }


        private void statusHandler(FennoRio.StatusUpdate statusUpdate)
        {
            // Handle status message here
            Options options = statusUpdate.getOptions();
            string statusMsg;
            // Known English status texts map to localization keys, and an unknown text is shown as
            // received; an update without StatusMessage changes nothing.
            if (options.TryGetValue("StatusMessage", out statusMsg))
            {
                string localizedKey = null;
                switch (statusMsg)
                {
                    case "Insert or swipe card":
                    case "Insert, swipe or present card":
                        localizedKey = "PlanetInsertOrSwipe";
                        break;
                    case "Trans. details: Enter card number":
                        localizedKey = "PlanetEntCardNum";
                        break;
                    case "Transaction cancelled":
                        localizedKey = "CardPromptPaymentCancelled";
                        break;
                    case "Please wait":
                    case "Language Changed":
                        localizedKey = "PlanetWait";
                        break;
                    case "PIN or PIN bypass":
                    case "Pin":
                        localizedKey = "PlanetPinOrBypass";
                        break;
                    case "PIN again or PIN bypass":
                        localizedKey = "PlanetPinAgainOrBypass";
                        break;
                    case "Transaction in progress":
                        localizedKey = "PlanetTransInProg";
                        break;
                    case "Host unavailable, Remove card":
                        localizedKey = "PlanetHostUnavail";
                        break;
                    case "Insert card":
                        localizedKey = "PlanetInsert";
                        break;
                    case "Remove card":
                        localizedKey = "PlanetRemove";
                        break;
                    case "Swipe card":
                        localizedKey = "PlanetSwipe";
                        break;
                    case "Select Currency":
                        localizedKey = "PlanetSelectCurrency";
                        break;
                    case "Select application":
                        localizedKey = "PlanetSelectApplication";
                        break;
                    case "Try again":
                        localizedKey = "PlanetTryAgain";
                        break;
                    case "Card not accepted":
                        localizedKey = "PlanetCardNotAcc";
                        break;
                    case "DECLINED, Remove card":
                        localizedKey = "PlanetDeclined";
                        break;
                }
                // Dispatcher.Invoke runs the text change on the window's UI thread, whichever
                // thread raised the status update.
                Dispatcher.Invoke(new Action(() =>
                {
                    txtMsg.Text = localizedKey != null ? LocalizeDictionary.Instance.GetLocalizedObject(localizedKey, null, LocalizeDictionary.Instance.Culture).ToString() : statusMsg;
                }));
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Disconnects only when a terminal was created and no reply has arrived, as when the
            // window closes while a payment is pending or after PayAsync threw.
            if (this.result == null && this.api != null)
            {
                api.DisconnectWithMyChannel();
            }

        }


    }



    public class RandomStringGenerator
    {
        private static readonly Random _random = new Random();
     
        /// <summary>
        /// Appends length - 3 digits and then 3 uppercase letters drawn from one shared Random; a
        /// length of 5 gives two digits and three letters, and a length under 3 still yields three
        /// letters.
        /// </summary>
        public static string GenerateRandomString(int length)
        {

            var stringBuilder = new System.Text.StringBuilder(length);
            var dates = "0123456789";
            var numbers = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            for (int i = 0; i < length - 3; i++)
            {
                stringBuilder.Append(dates[_random.Next(dates.Length)]);
            }
            for (int i = 0; i < 3; i++)
            {
                stringBuilder.Append(numbers[_random.Next(numbers.Length)]);
            }
            return stringBuilder.ToString();
        }
    }
}
