/*
 * Records a customer's card deposit in the "Xpress" general-ledger daily journal. It finds the
 * journal and its next number, then builds two lines that balance each other. If there is receipt
 * slip text, it stores that text as a voucher and links the voucher to the lines and, in some
 * cases, to the order. It then inserts the lines and posts the journal. Nothing is written when
 * the journal is missing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Helpers;
using PosExecutable.Controls;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.GeneralLedger;
using ZenmeTor.System;
using Torlatec.Common;
using Torlatec.ClientTools.DataModel;
using Torlatec.DataModel;
using Xpress.Services;
using System.Text;

namespace Xpress.Controls.Base
{
    public partial class DepositWindow : Window
    {
        private async Task VinnslaInnborgunar()
        {
            VouchersClient skjal = null;
            // Each cache is read first and loaded from the API only when it is not yet held.
            var greidsluskilmalar = Globals.VM.apinn.GetCache(typeof(PaymentTerm)) ?? await Globals.VM.apinn.LoadCache(typeof(PaymentTerm));
            var journal = Globals.VM.apinn.GetCache<Torlatec.DataModel.GLDailyJournal>() ?? await Globals.VM.apinn.LoadCache<Torlatec.DataModel.GLDailyJournal>();
            var dagbok = journal.Get("Xpress");

            if (dagbok != null)
            {
                var numerAPI = new NumberSerieAPI(Globals.VM.apinn);
                // Both lines get this number from the journal's number series.
                int nextJournalId = (int)await numerAPI.ViewNextNumber(dagbok._NumberSerie);
                var dagbokaLinur = new List<GLDailyJournalLineClient>();

                // The debtor is found by matching its registration number to Kennitala.Text, and
                // the account is null when no debtor matches or the debtor list is unavailable.
                var debtorAccount = MainLayout._singleton?.debtors?.GetRecords?.Cast<DebtorClient>()?.Where(c => c.CompanyRegNo == Kennitala.Text)
                                                                                                   ?.FirstOrDefault()?.Account;
                dagbokaLinur.Add(
                    createJournalLine(debtorAccount, -1 * amount, nextJournalId, authCode, DCPostType.Invoice, (byte)GLJournalAccountType.Debtor,
                        string.IsNullOrEmpty(SerialInput.Text) ? "Innborgun með korti" : SerialInput.Text)
                );

                // An amount of 5000 gives -5000 on the debtor and +5000 on the KRED payment term's
                // account, so the pair nets to zero.
                dagbokaLinur.Add(
                    createJournalLine(greidsluskilmalar.Get("KRED")._Account, amount, nextJournalId, authCode, DCPostType.Invoice, 17,
                        string.IsNullOrEmpty(SerialInput.Text) ? "Innborgun með korti" : SerialInput.Text)
                );

                if (slippur != "")
                {
                    // Line endings are changed from CRLF to LF before UTF-8 encoding.
                    skjal = new VouchersClient
                    {
                        Text = "Innborgun viðskiptavinar",
                        Amount = amount,
                        DocumentDate = DateTime.Now,
                        Content = "Receipt",
                        _Data = Encoding.UTF8.GetBytes(slippur.Replace("\r\n", "\n")),
                        Fileextension = FileextensionsTypes.TXT
                    };
                    await Globals.VM.apinn.Insert(skjal);

                    // The slip is attached to the order only when the order is not on the
                    // configured default account.
                    if (order.Account != Globals.VM.Config.DefaultAccount)
                        await HengjaSlippaAPontun(skjal, slippur, order.OrderNumber);
                }

                foreach (var line in dagbokaLinur)
                {
                    // The voucher was inserted above, so its RowId is available to reference here.
                    if (skjal != null)
                        line.DocumentRef = skjal.RowId;
                    line.SetMaster(dagbok);
                }

                var dagbokapostAPI = new PostingAPI(Globals.VM.apinn);
                await Globals.VM.apinn.Insert(dagbokaLinur);
                // Posting comes after the lines are inserted and is passed their count.
                await dagbokapostAPI.PostDailyJournal(dagbok, DateTime.Now, "Innborgun viðskiptavinar", dagbokaLinur.Count());
            }
        }
    }
}
