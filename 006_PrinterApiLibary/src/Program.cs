/*
 * Console entry point with two paths chosen by the command line. With --test-tcp it sends a fixed
 * sample receipt to an ESC/POS printer on the local machine over TCP and stops. Otherwise it signs
 * in to the live API, opens one company, sets up the shared logger and caches, finds invoice "22"
 * and prints it with its lines through PrintFunctions. RefundTemplate separately turns embedded
 * CSV tables, or a flat 14 or 7 percent, into refund records.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using ESC_POS_USB_NET.Printer;
using ZenmeTor.Service;
using ZenmeTor.System;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.Common.User;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using CsvHelper;
using CsvHelper.Configuration;
using Printer = ESC_POS_USB_NET.Printer.Printer;



namespace PrinterApiLibary
{
    class Program
    {
        static async Task Main(string[] args)
        {
            // Test TCP printer mode
            if (args.Length > 0 && args[0] == "--test-tcp")
            {
                // A second argument is parsed as the port and int.Parse throws on non-numeric
                // text; with no second argument the port is 9100.
                TestTcpPrinter(args.Length > 1 ? int.Parse(args[1]) : 9100);
                return;
            }
            TorlatecConnection api = new(APITarget.Live);

            Session session = new(api);

            // Live Connect:
            var result = await session.LoginAsync("apiuser", "<password>", LoginType.Connect, Guid.Parse("00000000-0000-0000-0000-000000000000"), Language.da, null);
            // Any result other than success ends the program without output, before any company,
            // logger or cache is touched.
            if (result != ErrorCodes.Succes) return;
            Company company = await session.GetCompany(42334);
            CrudAPI crudapi = new(session, company);
            // The invoice printer logs as it prints, as in 020 once signed in.
            Helpers.Globals.log4j ??= new XpressErrorLogger.Lvl(crudapi, null);

            // Load items cache
            await crudapi.LoadCache<InvItem>();

            // get debtor invoice 
            DebtorInvoiceClient[] invoices = await crudapi.Query<DebtorInvoiceClient>();
            // Every invoice is fetched and filtered in memory on the invoice number text; when
            // none matches, FirstOrDefault gives null and nothing is printed.
            DebtorInvoiceClient invoice = invoices.FirstOrDefault(o => o.InvoiceNum == "22");

            if (invoice != null)
            {
                // The VAT cache is loaded only once an invoice is found, and before its lines are
                // queried and printed.
                await crudapi.LoadCache<GLVat>();
                // Get invoice lines
                DebtorInvoiceLines[] invoiceLines = await crudapi.Query<DebtorInvoiceLines>(invoice);
                // Print on printer
                PrintInvoice(invoice, invoiceLines);
            }
        }

        /// <summary>
        /// Test TCP/IP printer connection (emulator mode)
        /// Usage: dotnet run --test-tcp [port]
        /// </summary>
        static void TestTcpPrinter(int port)
        {
            Console.WriteLine("Testing TCP ESC/POS printer (emulator)...");
            Console.WriteLine($"Make sure the emulator is running on localhost:{port}");
            Console.WriteLine();

            // The printer is disposed when the method ends because of using var; 384 is the width
            // shown as maxWidth in the config line below.
            using var printer = new TcpEscPosPrinter("127.0.0.1", port, 384, 42);

            Console.WriteLine($"Config: maxWidth={384}px, charsPerLine={printer.CharsPerLine}");

            // The steps run in order: initialise, format and append text, cut, then PrintDocument.
            printer.InitializePrint();

            // Test receipt
            printer.AlignCenter();
            printer.BoldMode(true);
            // Each style switch is paired with its reset, double width back to normal width and
            // bold back off, so the lines that follow print in normal style.
            printer.DoubleWidth2();
            printer.Append("VERIFONE RECEIPT TEST");
            printer.NormalWidth();
            printer.BoldMode(false);
            printer.NewLines(2);

            printer.AlignLeft();
            printer.Append("Date: " + DateTime.Now.ToString("yyyy-MM-dd HH:mm"));
            printer.Separator();
            printer.Append("Transaction: SALE");
            printer.Append("Amount: 1.234,00 ISK");
            printer.Append("Card: **** **** **** 1234");
            printer.Append("Brand: VISA");
            printer.Append("Auth Code: 123456");
            printer.Separator();

            printer.NewLine();
            printer.AlignCenter();
            printer.BoldMode(true);
            printer.Append("APPROVED");
            printer.BoldMode(false);

            printer.NewLines(2);
            printer.Append("Signature: ________________");
            printer.NewLines(3);
            printer.Append("Thank you!");
            printer.NewLines(3);

            printer.FullPaperCut();
            printer.PrintDocument();

            Console.WriteLine("Receipt sent to emulator!");
        }

        /// <summary>
        /// Builds a dynamic store carrying only StoreName and Address from the invoice's company,
        /// then passes it to PrintFunctions with the invoice, its lines and an empty
        /// ElvelixTransaction array, so no payment transactions go with the print.
        /// </summary>
        static void PrintInvoice(DebtorInvoiceClient invoice, DebtorInvoiceLines[] lines)
        {
            // Printed as 020 prints an invoice, on the default printer; the company stands as the store.
            dynamic store = new System.Dynamic.ExpandoObject();
            store.StoreName = invoice.CompanyRef.Name;
            store.Address = invoice.CompanyRef.Address1;
            new PrintFunctions(invoice, lines, new ElvelixTransaction[0], storeInfo: store).PrintInvoice();
        }

    }

    /// <summary>
    /// All four properties are set from CSV rows; GetCalculatedRefund sets only Refund and
    /// RefundPct, so From and To stay 0.
    /// </summary>
    class RefundTemplate
    {
        public Double From { get; set; }
        public Double To { get; set; }
        public Double Refund { get; set; }
        public Double RefundPct { get; set; }

        /// <summary>
        /// Parses the embedded CSV text chosen by the flag. CsvReader maps columns to properties by
        /// header name, and ToList runs inside the using block because GetRecords is lazy and the
        /// readers are disposed after it.
        /// </summary>
        private static List<RefundTemplate> GetRefundTemplates(bool upper)
        {
            string raw = upper ? Properties.Resources.IcelandTaxFreeUpper : Properties.Resources.IcelandTaxFreeLower;
            List<RefundTemplate> refundTemplates = null;

            using (var sr = new StringReader(raw))
            using (var csvParser = new CsvParser(sr, System.Globalization.CultureInfo.InvariantCulture, false))
            using (var csv = new CsvReader(csvParser))
            {

                refundTemplates = csv.GetRecords<RefundTemplate>().ToList();
            };

            return refundTemplates;
        }

        private static RefundTemplate GetCalculatedRefund(bool upper, double amount)
        {
            RefundTemplate refund = new RefundTemplate();

            refund.RefundPct = upper ? 14 : 7;
            // Example: upper with amount 10000 gives 14 percent, 1400; lower with 1999 gives
            // 139.93, floored to 139. Floor rounds down, so -1999 gives -140.
            refund.Refund = Math.Floor(amount * (refund.RefundPct / 100));

            return refund;
        }

        /// <summary>
        /// The upper flag is fixed here, and every call re-reads and re-parses the resource because
        /// nothing is cached.
        /// </summary>
        public static List<RefundTemplate> GetUpperRefundTemplates() 
        {
            return GetRefundTemplates(true);
        }

        public static List<RefundTemplate> GetLowerRefundTemplates()
        {
            return GetRefundTemplates(false);
        }

        /// <summary>
        /// The calculated variants never read the CSV tables.
        /// </summary>
        public static RefundTemplate GetUpperCalculatedTemplate(double amount)
        {
            return GetCalculatedRefund(true, amount);
        }

        public static RefundTemplate GetLowerCalculatedTemplate(double amount)
        {
            return GetCalculatedRefund(false, amount);
        }
    }
}
