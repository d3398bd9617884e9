using System;
using System.Dynamic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using Elvelix.Controls.Base;
using Newtonsoft.Json;
using PosExecutable.Controls.Base;
using PosExecutable.Controls.Payment;
using PosExecutable.Models;
using PrinterApiLibary;
using Torlatec.Common;
using VerifoneAndroidApi.Implementations;
using Xpress.Controls.Base;
using Xpress.Controls.Payment.Dialogs;
using Xpress.Controls.Payment.PaymentIntegrations.Pei;
using Xpress.Controls.Payment.PaymentIntegrations.Talvono;
using Xpress.Models;
using Xpress.Util;

namespace Xpress.Controls.Payment
{
    /// <summary>
    /// The payment choice of the checkout panel (PaymentCard): each choice passes its PaymentTypes, or
    /// "Curr" for cash in a foreign currency or "Split" for a part payment of a chosen kind, and gets
    /// the prompt for it. What the prompt takes
    /// is recorded in the view model's PaymentRecords, from which MainLayout books and prints the
    /// sale; card payments keep the terminal's answer (CardData) for the receipt.
    /// </summary>
    public class PayCommand : ICommand
    {
        private readonly MainControlViewModel vm;

        public PayCommand(MainControlViewModel vm) => this.vm = vm;

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <summary>Offered while the sale has something left to pay (or pay back), as the till's settings allow.</summary>
        public bool CanExecute(object parameter)
        {
            if (vm.OrderLines == null || vm.OrderLines.Count == 0 || vm.Config == null || vm.GetToPay() == 0)
                return false;
            return parameter switch
            {
                PaymentTypes.Cash or "Curr" => vm.Config.CashEnable,
                PaymentTypes.GiftCard => vm.Config.GiftCardEnable || vm.Config.YAYGiftCardEnable,
                PaymentTypes.Gift2Wallet => !string.IsNullOrEmpty(vm.Config.G2WCardBrand),
                PaymentTypes.CreditNote => vm.Config.CreditNoteEnable,
                PaymentTypes.Talvono => vm.Config.Talvono,
                PaymentTypes.Pei => vm.Config.Pei,
                PaymentTypes.Millifaera => vm.Config.Millifaersla,
                PaymentTypes.MillifaeraErlend => vm.Config.MillifaerslaErlend,
                _ => true
            };
        }

        public async void Execute(object parameter)
        {
            int due = vm.GetToPay();
            try
            {
                switch (parameter)
                {
                    case PaymentTypes.Cash: Cash(due); break;
                    case "Curr": Currency(); break;
                    case PaymentTypes.CreditCard: Card(); break;
                    case PaymentTypes.GiftCard: await GiftCard(due); break;
                    case PaymentTypes.Gift2Wallet: await Gift2Wallet(due); break;
                    case PaymentTypes.CreditNote: await CreditNote(due); break;
                    case PaymentTypes.Talvono:
                        var talvono = new TalvonoDialog(vm.Config, vm.OrderLines, due);
                        if (talvono.ShowDialog() == true) Record(PaymentTypes.Talvono, due, talvono.PaymentReferenceId);
                        break;
                    case PaymentTypes.Pei:
                        var pei = new PeiDialog(vm.Config, vm.OrderLines, due);
                        if (pei.ShowDialog() == true) Record(PaymentTypes.Pei, due, pei.ReferenceId);
                        break;
                    case PaymentTypes.Millifaera or PaymentTypes.MillifaeraErlend: Record((PaymentTypes)parameter, due); break;
                    case PaymentTypes.Account: Account(due); break;
                    case "Split": Split(due); break;
                }
            }
            catch (Exception e)
            {
                vm.Bleh(e.Message);
            }
            finally
            {
                vm.RequestRecalculate();
            }
        }

        /// <summary>Cash, or with the prompt's currency button, foreign cash.</summary>
        private void Cash(int due)
        {
            var prompt = new CashPrompt(true) { DataContext = vm };
            if (prompt.ShowDialog() == true)
                PayCash(vm.ToPay, Currencies.ISK, vm.ToPay, due);
            else if (prompt.currPrompt)
                Currency();
        }

        /// <summary>Cash in the currency picked in CurrPrompt; the amount due then carries the currency commission.</summary>
        private void Currency()
        {
            if (new CurrPrompt { DataContext = vm }.ShowDialog() != true) return;
            var (currency, tendered) = (vm.CurrentCurrency, (double)vm.ToPay);
            vm.CurrentCurrency = Currencies.ISK;
            vm.RequestRecalculate();
            PayCash(tendered, currency, vm.CurrencyCalculator.GetIsk(currency, tendered), vm.GetToPay());
        }

        /// <summary>On the customer's account: the debtor card is shown to pick the customer first.</summary>
        private void Account(double amount)
        {
            if (vm.Debtor == null || vm.Debtor.Account == vm.Config.DefaultAccount) vm.DebShow = true;
            else Record(PaymentTypes.Account, amount);
        }

        /// <summary>Cash tendered over what is due is given back in ISK, recorded as a negative Remainder.</summary>
        private void PayCash(double tendered, Currencies currency, double tenderedIsk, int due)
        {
            Record(PaymentTypes.Cash, tendered, currency: currency);
            if (due > 0 && tenderedIsk > due)
                Record(PaymentTypes.Remainder, due - Math.Round(tenderedIsk, MidpointRounding.AwayFromZero));
        }

        private void Card()
        {
            if (new CardAmountPrompt(true) { DataContext = vm }.ShowDialog() != true) return;
            double amount = vm.ToPay;
            var card = ChargeCard(amount, false);
            if (card != null) Record(PaymentTypes.CreditCard, amount, cardData: card);
        }

        /// <summary>A part of the sale paid by card, phone order (card not present), cash or on account.</summary>
        private void Split(int due)
        {
            var prompt = new SplitPrompt(true) { DataContext = vm };
            if (prompt.ShowDialog() != true) return;
            double amount = vm.ToPay;
            switch (prompt.typeResult)
            {
                case "Cash": PayCash(amount, Currencies.ISK, amount, due); break;
                case "Account": Account(amount); break;
                case "Card" or "Phone":
                    var card = ChargeCard(amount, prompt.typeResult == "Phone");
                    if (card != null) Record(PaymentTypes.CreditCard, amount, cardData: card);
                    break;
            }
        }

        /// <summary>
        /// Charges the amount (a negative amount refunds) on the till's terminal (XpressPOS.TerminalType,
        /// or the external terminal while the settings panel's override is on) and prints the
        /// merchant's copy; the terminal's answer, or null when it was not approved.
        /// </summary>
        private CardData ChargeCard(double amount, bool phoneOrder)
        {
            var cd = new CardData { CardAcceptor = Helpers.Globals.UseExternalTerminalOverride ? "External" : vm.ComputerList.getComputerSettings().TerminalType };
            switch (cd.CardAcceptor)
            {
                case "Verifone":
                    var verifone = Show(new VerifoneCardPrompt(amount, vm, phoneOrder));
                    if (!verifone.success || verifone.result == null) return null;
                    cd.VerifoneSerialized = JsonConvert.SerializeObject(verifone.result);
                    break;
                case "Valitor":
                    var valitor = Show(new ValitorCardPrompt(amount, vm));
                    if (!valitor.success || valitor.result == null) return null;
                    cd.ValitorSerialized = JsonConvert.SerializeObject(valitor.result);
                    break;
                case "Adyen":
                    var adyen = Show(new AdyenCardPrompt(amount, vm, phoneOrder));
                    if (!adyen.success || adyen.result == null) return null;
                    cd.AdyenSerialized = JsonConvert.SerializeObject(adyen.result);
                    break;
                case "Teya":
                    var teya = Show(new TeyaCardPrompt(amount, vm, ""));
                    if (!teya.success || teya.result == null) return null;
                    cd.TeyaSerialized = JsonConvert.SerializeObject(teya.result);
                    break;
                case "PlanetPay":
                    var planet = Show(new PlanetPayCardPrompt(amount, vm));
                    if (!planet.success || planet.result == null) return null;
                    cd.PlanetPaySerialized = JsonConvert.SerializeObject(planet.result);
                    break;
                case "Salt":
                    var salt = Show(new CreditCardPrompt(amount, vm));
                    if (salt.result?.State != SaltPayApi.TransactionStateState.Approved) return null;
                    cd.SaltPaySerialized = JsonConvert.SerializeObject(salt.result);
                    break;
                case "External":
                    var external = Show(new ExternalCardPrompt(amount, vm));
                    if (!external.success || external.result == null) return null;
                    cd.ExternalSerialized = JsonConvert.SerializeObject(external.result);
                    break;
                case "VerifoneAndroid":
                    var psdk = new PsdkPaymentDialog(amount);
                    if (psdk.ShowDialog() != true || psdk.PaymentResult?.Success != true) return null;
                    cd.VerifoneAndroidSerialized = JsonConvert.SerializeObject(psdk.PaymentResult);
                    break;
                case "VerifoneAndroidOld":
                    var input = new VerifoneAndroidPaymentInput { Amount = (long)amount, Reference = vm.ComputerList.ComputerName + " " + DateTime.Now };
                    var android = new PaymentDialog(new PaymentDialogViewModel(vm.GetCurrentTerminal(), input));
                    if (android.ShowDialog() != true) return null;
                    var p = android.Payment;
                    cd.CardAcceptor = "VerifoneAndroid";
                    cd.VerifoneAndroidSerialized = JsonConvert.SerializeObject(new { p.AmountDouble, p.CurrencyCode, p.AuthCode, p.Reference, p.Status });
                    // 006 prints the merchant copy from DataObject.MerchantReceipt: the terminal's HTML, as 008 hands it on
                    var receipts = (System.Collections.Generic.Dictionary<FenleZo.ReceiptType, FenleZo.Receipt>)p.ReceiptData;
                    cd.DataObject = new Ixdara.Psdk.Core.TransactionDto { AuthCode = p.AuthCode, MerchantReceipt = receipts[FenleZo.ReceiptType.MERCHANT].AsHtml };
                    break;
                default:
                    return null;
            }
            new PrintFunctions(storeInfo: StoreInfo()).PrintCardReciept(cd, vm.ActiveEmployee.CompanyRef);
            return cd;
        }

        /// <summary>
        /// A gift card of the till's own table (GiftCardUsageVersion "withID"/"withoutID": by its
        /// number, paying what it holds up to what is due), a typed amount (other versions), or a
        /// YAY gift card.
        /// </summary>
        private async Task GiftCard(int due)
        {
            if (vm.Config.YAYGiftCardEnable)
            {
                await YayGiftCard(due);
                return;
            }
            var prompt = new GiftCardUsagePrompt("", MessageType.GiftCard, MessageButtons.OkCancel, vm.Config.GiftCardUsageVersion, true);
            if (prompt.ShowDialog() != true) return;
            if (prompt.withID || prompt.withoutID)
            {
                var card = await vm.apinn.QuerySingleByProp<GiftCard>("_KeyStr", prompt.giftCardNumber);
                if (card == null) { Tell("GiftCardDoesNotExistPrompt"); return; }
                if (card.Amount <= 0) { Tell("GiftCardNotEnoughtCreditPrompt"); return; }
                var amount = Math.Min(card.Amount, due);
                card.Amount -= amount;
                card.LastUpdate = DateTime.Now;
                await vm.apinn.Update(card);
                Record(PaymentTypes.GiftCard, amount, card._KeyStr);
            }
            else if (double.TryParse(prompt.amountPrice, out var amount))
                Record(PaymentTypes.GiftCard, amount);
        }

        /// <summary>A YAY gift card by its code, paying up to what it holds; the amount can be changed where YAYChangeAmount allows.</summary>
        private async Task YayGiftCard(int due)
        {
            var prompt = new DialogPromptGiftCard("", MessageType.GiftCard, MessageButtons.OkCancel, true) { DataContext = vm };
            prompt.amountMsg.Text = due.ToString();
            if (prompt.ShowDialog() != true) return;
            using var yay = new Yay(vm.apinn, vm, due);
            if (!await yay.GetGiftcardStatus(prompt.giftCardNumber)) { Tell("GiftCardDoesNotExistPrompt"); return; }
            double amount = vm.Config.YAYChangeAmount && double.TryParse(prompt.amountPrice, out var typed) ? typed : due;
            amount = Math.Min(amount, yay.YayGiftcardAmountAvailable);
            if (amount <= 0) { Tell("GiftCardNotEnoughtCreditPrompt"); return; }
            // The code is read from the status answer: after the charge, Yay's last answer is the charge's.
            var code = yay.YayGiftcardCode;
            if (await yay.UseYayGiftCard(amount))
                Record(PaymentTypes.GiftCard, amount, code);
        }

        /// <summary>A Gift2Wallet card by its number, paying what is due.</summary>
        private async Task Gift2Wallet(int due)
        {
            var prompt = new G2WUsagePrompt("", MessageType.GiftCard, MessageButtons.OkCancel, "withID", true);
            if (prompt.ShowDialog() != true) return;
            var (ok, brand, message) = await new GiftToWallet(true, vm).Redeem(prompt.giftCardNumber, due);
            if (!ok) { vm.Bleh(message ?? ""); return; }
            Record(PaymentTypes.Gift2Wallet, due, prompt.giftCardNumber).G2WBrand = brand;
        }

        /// <summary>
        /// A credit note by its barcode, paying what it holds up to what is due; when the sale pays
        /// back, a new credit note for the amount (to the customer's kennitala where
        /// CreditNoteEnableKtPrompt), stored and printed once the sale is booked.
        /// </summary>
        private async Task CreditNote(int due)
        {
            if (due < 0)
            {
                var type = vm.Config.CreditNoteEnableKtPrompt ? MessageType.CreateCreditNote : MessageType.CreateCreditNoKt;
                var create = new DialogPrompt("", type, MessageButtons.OkCancel, true);
                if (create.ShowDialog() != true) return;
                string id;
                do id = RandomNumberGenerator.GetInt32(100000000, 999999999).ToString();
                while (await vm.apinn.QuerySingleByProp<CreditNote>("_KeyStr", id) != null);
                vm.IsCreditNote = new CreditNote { ID = id, Amount = -due, Ssn = create.resultText, LastUpdated = DateTime.Now };
                Record(PaymentTypes.CreditNote, due);
                return;
            }
            var use = new DialogPrompt("", MessageType.UseCreditNote, MessageButtons.OkCancel, true);
            if (use.ShowDialog() != true) return;
            var note = await vm.apinn.QuerySingleByProp<CreditNote>("_KeyStr", use.resultText);
            if (note == null || note.Amount <= 0) { Tell("CreditNoteErrorPrompt"); return; }
            var amount = Math.Min(note.Amount, due);
            note.Amount -= amount;
            note.LastUpdated = DateTime.Now;
            await vm.apinn.Update(note);
            Record(PaymentTypes.CreditNote, amount, note._KeyStr);
        }

        /// <summary>Adds the payment; the amounts paid and due follow (foreign amounts at their ISK value).</summary>
        private PaymentRecord Record(PaymentTypes type, double amount, string reference = null, CardData cardData = null,
            Currencies currency = Currencies.ISK)
        {
            var record = new PaymentRecord
            {
                PaymentType = type,
                Amount = amount,
                CurrAmount = amount,
                Currency = currency,
                GiftCardReference = reference,
                CardTransDetails = cardData == null ? null : JsonConvert.SerializeObject(cardData),
                ComputerName = vm.ComputerList.ComputerName,
                Date = DateTime.Now
            };
            vm.PaymentRecords.Add(record);
            vm.PaidAmount = vm.PaymentRecords.Sum(r => r.Currency == Currencies.ISK ? r.Amount : vm.CurrencyCalculator.GetIsk(r.Currency, r.Amount));
            vm.RequestRecalculate();
            return record;
        }

        private object StoreInfo()
        {
            dynamic storeInfo = new ExpandoObject();
            storeInfo.Address = vm.BranchConfig.Address;
            storeInfo.StoreName = vm.BranchConfig.Name;
            return storeInfo;
        }

        private void Tell(string key) => vm.Bleh(vm.TalaTungum(key));

        private static T Show<T>(T prompt) where T : Window
        {
            prompt.ShowDialog();
            return prompt;
        }
    }
}
