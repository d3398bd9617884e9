using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using Helpers;
using PosExecutable.Controls;
using PosExecutable.Models;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using Xpress.Util;

namespace Xpress.Controls.Base;

/// <summary>
/// A customer's deposit by card: the customer (by kennitala) and the amount are entered, the till's
/// terminal charges the card, and the deposit is booked in the "Xpress" journal against the
/// customer, its receipt kept with it and on the open sale's order.
/// </summary>
public partial class DepositWindow
{
    private readonly MainControlViewModel vm;
    private DebtorOrderClient order;
    private DebtorClient debtor;
    private double amount;
    private string authCode = "";
    private string slippur = "";

    public DepositWindow(MainControlViewModel vm)
    {
        InitializeComponent();
        this.vm = vm;
        order = vm.Order;
        Kennitala.Focus();
    }

    /// <summary>Finds the customer with this kennitala among the till's debtors.</summary>
    private bool KennitalaExists(string kennitala)
    {
        debtor = MainLayout._singleton?.debtors?.GetRecords?.Cast<DebtorClient>()?.FirstOrDefault(c => c.CompanyRegNo == kennitala);
        return debtor != null;
    }

    /// <summary>Books the charged deposit: amount, the terminal's authorisation code and its receipt.</summary>
    private async Task BookChargedDeposit(double value, string sequenceNumber, string merchantCopy, DebtorOrderClient debtorOrder)
    {
        amount = value;
        authCode = sequenceNumber ?? "";
        slippur = merchantCopy ?? "";
        order = debtorOrder;
        await VinnslaInnborgunar();
    }

    private static GLDailyJournalLineClient createJournalLine(string account, double lineAmount, int voucher, string reference,
        DCPostType postType, byte accountType, string text) => new()
    {
        Date = DateTime.Now,
        Account = account,
        Amount = lineAmount,
        Voucher = voucher,
        ReferenceNumber = reference,
        _DCPostType = postType,
        _AccountType = accountType,
        Text = text
    };

    /// <summary>Keeps the deposit's receipt on the order with this number.</summary>
    private async Task HengjaSlippaAPontun(VouchersClient skjal, string receipt, int orderNumber)
    {
        var pontun = await Globals.VM.apinn.QuerySingleByProp<DebtorOrderClient>("OrderNumber", orderNumber);
        if (pontun == null)
            return;
        var doc = new UserDocsClient { Text = skjal.Text, DocumentType = FileextensionsTypes.TXT, UserDocument = Encoding.UTF8.GetBytes(receipt) };
        doc.SetMaster(pontun);
        await Globals.VM.apinn.Insert(doc);
    }

    /// <summary>The PSDK terminal's receipt (HTML) as text, a line for each line break or block.</summary>
    private static string GetPlainTextReceipt(string html)
    {
        var doc = new HtmlAgilityPack.HtmlDocument();
        doc.LoadHtml(Regex.Replace(html, @"<br\s*/?>|</(p|div|tr|h\d)>", "\n", RegexOptions.IgnoreCase));
        return HtmlAgilityPack.HtmlEntity.DeEntitize(doc.DocumentNode.InnerText).Trim();
    }

    private void DepositCloseButton_Click(object sender, RoutedEventArgs e) => Close();
}
