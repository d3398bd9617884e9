/*
 * Posts the till's current order as a debtor invoice, stores its payments and prints receipts or
 * PDFs. PostInvoice first inserts an XpressPayment header, stamps its key and beidnaNumer on the
 * order and copies the branch dimension into the configured slot. It then posts the invoice. On
 * failure it deletes the header again; on success it attaches the view model's payment records to
 * that header and fills the invoice header if posting did not carry those values over.
 * startPrinting prints either from a posting result already in hand or by reloading an invoice and
 * its payment records by row id, and printWithSSn puts a prompt in front of it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Dynamic;
using System.IO;
using System.Linq;
using System.Printing;
using System.Threading.Tasks;
using Helpers;
using Newtonsoft.Json;
using PdfiumViewer;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using PrinterApiLibary;
using ZenmeTor.DebtorCreditor;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using Torlatec.DataModel;
using WPFLocalizeExtension.Engine;
using Xpress.Models;
using PaymentTypes = Xpress.Models.PaymentTypes;
using Xpress.Util;

namespace PosExecutable.Controls
{
    public partial class MainLayout
    {
        /// <summary>
        /// Both return paths give null as the second tuple element, in line with ReturnPDF = false
        /// below. The method throws before anything is posted if the payment header cannot be
        /// inserted.
        /// </summary>
        public async Task<(InvoicePostingResult, byte[])> PostInvoice()
        {
            Globals.log4j.Log("efst í PostInvoice()");
            InvoiceAPI invoiceApi = new InvoiceAPI(api);

            ViewModel.Order.SetMaster(api.CompanyEntity);
            ViewModel.Order.Employee = ViewModel.ActiveEmployee.Number;

            // Captured now but used only after a successful posting, when each record is attached
            // to the payment header.
            var payments = ViewModel.PaymentRecords;

            ViewModel.Order.LayoutGroup = "Xpress";

            // The payment header is inserted before posting so that its KeyStr exists and can be
            // written into the order. Insert runs once and then up to five more times, six
            // attempts in all, with no pause between them.
            XpressPayment payment = new XpressPayment();
            var c = await api.Insert(payment);
            int retries = 0;
            while (c != ErrorCodes.Succeeded && retries < 5)
            {
                retries++;
                c = await api.Insert(payment);
            }
            if (c != ErrorCodes.Succeeded)
            {
                throw new Exception("Failed to insert payment with error " + c.ToString());
            }
            // This user field links the invoice to its payment records. startPrinting later parses
            // it as an int and queries ElvelixTransaction rows by MasterRow with it.
            ViewModel.Order.SetUserField("XpressPayment", payment.KeyStr);
            ViewModel.Order.YourRef = beidnaNumer;
            // StoreDim picks which of the five dimension slots gets the branch dimension, on the
            // order and on every line. For example, "3" sets Dimension3 on both. Any value other
            // than "1" to "5" changes nothing.
            if (ViewModel.Config.StoreDim != "")
            {
                switch (ViewModel.Config.StoreDim)
                    {
                        case "1":
                            ViewModel.order.Dimension1 = ViewModel.BranchConfig.Dimension;
                            foreach (XpressOrderLine ol in ViewModel.OrderLines)
                            {
                                ol.Dimension1 = ViewModel.BranchConfig.Dimension;
                            }
                            break;
                        case "2":
                            ViewModel.order.Dimension2 = ViewModel.BranchConfig.Dimension;
                            foreach (XpressOrderLine ol in ViewModel.OrderLines)
                            {
                                ol.Dimension2 = ViewModel.BranchConfig.Dimension;
                            }
                            break;
                        case "3":
                            ViewModel.order.Dimension3 = ViewModel.BranchConfig.Dimension;
                            foreach (XpressOrderLine ol in ViewModel.OrderLines)
                            {
                                ol.Dimension3 = ViewModel.BranchConfig.Dimension;
                            }
                            break;
                        case "4":
                            ViewModel.order.Dimension4 = ViewModel.BranchConfig.Dimension;
                            foreach (XpressOrderLine ol in ViewModel.OrderLines)
                            {
                                ol.Dimension4 = ViewModel.BranchConfig.Dimension;
                            }
                            break;
                        case "5":
                            ViewModel.order.Dimension5 = ViewModel.BranchConfig.Dimension;
                            foreach (XpressOrderLine ol in ViewModel.OrderLines)
                            {
                                ol.Dimension5 = ViewModel.BranchConfig.Dimension;
                            }
                            break;
                    }
                
            }

            // The row id is kept and zeroed for the posting. It is restored only in the success
            // branch that deletes the order, so that the delete receives the original row.
            int geymtRowId = ViewModel.Order.RowId;
            ViewModel.Order.RowId=0;

            // The invoice is dated now, takes Simulate from config, sends no email or XML and
            // returns no PDF.
            InvoiceAPI.InvoiceParameters invparams = new InvoiceAPI.InvoiceParameters
            {
                order = ViewModel.Order,
                lines = ViewModel.OrderLines,
                Date = DateTime.Now,
                InvoiceNumber = null,
                Simulate = Config.Simulate,
                SendEmail = false,
                ShowInvoice = true,
                InvoiceType = new DebtorInvoiceClient(),
                InvTransType = new DebtorInvoiceLines(),
                SendXML = false,
                SendByOutlook = false,
                Emails = null,
                OnlyToThisEmail = false,
                Documents = new List<TableAddOnData>(),
                PostOnlyDelivered = false,
                ReturnPDF = false,
                DocumentType = CompanyLayoutType.Invoice,
                AdditionalOrders = new List<DCOrder>(),
            };

            // As built above, DocumentType is Invoice, so this branch runs every time and the
            // posting uses GLTransClientTotal.
            if (invparams.DocumentType == (CompanyLayoutType)7 || invparams.DocumentType == CompanyLayoutType.Invoice)
            {
                invparams.GLTransType = new GLTransClientTotal();
                invparams.DocumentType = CompanyLayoutType.Invoice;
            }
            var result = await invparams.PostInvoice(invoiceApi);
            if (result.Err == ErrorCodes.Succeeded)
            {
                // The delete is started without being awaited, so PostInvoice carries on while it
                // runs, and any error it raises is not seen here.
                if (ViewModel.Order.DeleteLines && !result.OrderDeleted)
                {
                    ViewModel.Order.RowId = geymtRowId;
                    _ = DeleteOrderAndLines(ViewModel.Order, ViewModel.OrderLines);
                }
            }
            else
            {

                // Failure path: the error is logged without awaiting, and the payment header
                // inserted earlier is deleted so no header is left without an invoice. The caller
                // gets the result and can read Err from it.
                var log = new XpressErrorLogger.Logger("Svar", "https://discord.com/api/webhooks/<webhook-id>/<webhook-token>");
                log.LogMessageAsync(ViewModel.ApiUser + " - ERROR with posting invoice: " + result.Err.ToString());
                await api.Delete(payment);
                return (result, null);
            }

            // Each record gets the payment header as master and the active employee's key, and all
            // of them are inserted in one call. By this point the invoice is already posted, so a
            // failed insert only shows a dialog and the method continues.
            foreach (var p in payments)
            {
                p.SetMaster(payment);
                p._Employee = ViewModel.ActiveEmployee.KeyStr;
            }
            c = await api.Insert(payments);
            if (c != ErrorCodes.Succeeded)
                new DialogPrompt("Failed to insert payment records with error " + c.ToString(), MessageType.Error, MessageButtons.Ok).ShowDialog();

            // When the posted header lacks the XpressPayment field, the field, YourRef and the
            // store dimension are written onto it and saved with Update. A header that already has
            // the field is left as it was posted.
            if (string.IsNullOrEmpty(result.Header.GetUserFieldString("XpressPayment")))
            {
                ((DebtorInvoiceClient)result.Header).SetUserField("XpressPayment", payment.KeyStr);
                ((DebtorInvoiceClient)result.Header).YourRef = beidnaNumer;
                if (ViewModel.Config.StoreDim != "")
                {
                    // Same StoreDim mapping as on the order, but here it sets the header's _Dim
                    // fields.
                    switch (ViewModel.Config.StoreDim)
                    {
                        case "1":
                            ((DebtorInvoiceClient)result.Header)._Dim1 = ViewModel.BranchConfig.Dimension;
                            break;
                        case "2":
                            ((DebtorInvoiceClient)result.Header)._Dim2 = ViewModel.BranchConfig.Dimension;
                            break;
                        case "3":
                            ((DebtorInvoiceClient)result.Header)._Dim3 = ViewModel.BranchConfig.Dimension;
                            break;
                        case "4":
                            ((DebtorInvoiceClient)result.Header)._Dim4 = ViewModel.BranchConfig.Dimension;
                            break;
                        case "5":
                            ((DebtorInvoiceClient)result.Header)._Dim5 = ViewModel.BranchConfig.Dimension;
                            break;
                    }

                }
                await api.Update((DebtorInvoiceClient)result.Header);
            }
            Globals.log4j.Log("beidnanumer=" + beidnaNumer);
            return (result, null);
        }

        /// <summary>
        /// Only the order record is passed to api.Delete.
        /// </summary>
        private async Task DeleteOrderAndLines(DebtorOrderClient viewModelOrder, ObservableCollection<XpressOrderLine> viewModelOrderLines)
        {
            await api.Delete(viewModelOrder);
        }

        /// <summary>
        /// Exactly one payment record: its type is checked in the order below and the first match
        /// sets the payment code. Remainder maps to the same code as Cash, and the two transfer
        /// types take their codes from Config. Two or more records set "Skipt". With zero records,
        /// or one of a type not listed, Payment is left unchanged.
        /// </summary>
        private void SetPaymentMethodFromRecord()
        {
            var paycount = ViewModel.PaymentRecords.Count;
            if (paycount == 1)
            {
                if (ViewModel.PaymentRecords.Any(o => o.PaymentType == PaymentTypes.GiftCard))
                {
                    ViewModel.Order.Payment = "Gjafabréf";
                }
                else if (ViewModel.PaymentRecords.Any(o => o.PaymentType == PaymentTypes.Gift2Wallet))
                {
                    ViewModel.Order.Payment = "G2W";
                }
                else if (ViewModel.PaymentRecords.Any(o => o.PaymentType == PaymentTypes.CreditNote))
                {
                    ViewModel.Order.Payment = "Inneignarn";
                }
                else if (ViewModel.PaymentRecords.Any(o => o.PaymentType == PaymentTypes.Cash))
                {
                    ViewModel.Order.Payment = "Staðgreitt";
                }
                else if (ViewModel.PaymentRecords.Any(o => o.PaymentType == PaymentTypes.CreditCard))
                {
                    ViewModel.Order.Payment = "KRED";
                }
                else if (ViewModel.PaymentRecords.Any(o => o.PaymentType == PaymentTypes.DebitCard))
                {
                    ViewModel.Order.Payment = "DEB";
                }
                else if (ViewModel.PaymentRecords.Any(o => o.PaymentType == PaymentTypes.Talvono))
                {
                    ViewModel.Order.Payment = "Netgíró";
                }
                else if (ViewModel.PaymentRecords.Any(o => o.PaymentType == PaymentTypes.Pei))
                {
                    ViewModel.Order.Payment = "Pei";
                }
                else if (ViewModel.PaymentRecords.Any(o => o.PaymentType == PaymentTypes.Millifaera))
                {
                    ViewModel.Order.Payment = Config.Millif_grr;
                }
                else if (ViewModel.PaymentRecords.Any(o => o.PaymentType == PaymentTypes.MillifaeraErlend))
                {
                    ViewModel.Order.Payment = Config.Millif_erl_grr;
                }
                else if (ViewModel.PaymentRecords.Any(o => o.PaymentType == PaymentTypes.Remainder))
                {
                    ViewModel.Order.Payment = "Staðgreitt";
                }
            }
            else if(paycount > 1)
            {
                ViewModel.Order.Payment = "Skipt";
            }
        }

        /// <summary>
        /// async void, so callers cannot await this method or catch what it throws. When invoiceRes
        /// is given it is printed directly; otherwise the invoice is loaded by rowID.
        /// </summary>
        public async void startPrinting(string invoiceNum, int rowID, ReceiptType type, string kt = "", InvoicePostingResult invoiceRes = null)
        {
            DebtorInvoiceLines[]? lines = null;
            List<ElvelixTransaction>? paymentRecord = new List<ElvelixTransaction>();
            DebtorInvoiceClient invoice;

            // Lines are cast with as, so Lines of any other type leaves lines null. Records in the
            // view model are converted with GetBaseClassFormat into the same ElvelixTransaction
            // shape that the reload path queries.
            if(invoiceRes != null)
            {
                invoice = invoiceRes.Header as DebtorInvoiceClient;
                lines = invoiceRes.Lines as DebtorInvoiceLines[];

                if (ViewModel.PaymentRecords.Count != 0)
                {
                    foreach (var p in ViewModel.PaymentRecords)
                    {
                        paymentRecord.Add(p.GetBaseClassFormat());
                    }
                }
            }
            else
            {
                invoice = await api.QuerySingleByProp<DebtorInvoiceClient>("RowId", rowID);
                if (invoice != null)
                {
                    // The GLVat cache is loaded before the invoice lines are queried.
                    await api.LoadCache<GLVat>();
                    lines = await api.Query<DebtorInvoiceLines>(invoice);

                    // An invoice without the XpressPayment user field, or with it empty, was not
                    // created through this till, so there are no payment records to print. The user
                    // is warned and nothing is printed.
                    string? payid = ((DCInvoice)invoice).GetUserField("XpressPayment")?.ToString();
                    int row = 0;
                    if (!string.IsNullOrEmpty(payid))
                    {
                        // int.Parse throws on a non-numeric value, and nothing here catches it.
                        row = int.Parse(payid);
                        paymentRecord = (await api.QueryAllByProp<ElvelixTransaction>("MasterRow", row)).ToList();
                    }
                    else
                    {
                        new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("InvoicedFromTorlatecWarning1", null, LocalizeDictionary.Instance.Culture)?.ToString() + "\n" + LocalizeDictionary.Instance.GetLocalizedObject("InvoicedFromTorlatecWarning2", null, LocalizeDictionary.Instance.Culture)?.ToString(), MessageType.Info, MessageButtons.Ok).ShowDialog();
                        return;
                    }
                }
                else
                {
                    // No invoice has this row id, so there is nothing to print.
                    return;
                }
            }

            // Store address and name come from the branch config and are passed to PrintFunctions
            // on both print paths.
            dynamic storeInfo = new ExpandoObject();
            storeInfo.Address = ViewModel.BranchConfig.Address;
            storeInfo.StoreName = ViewModel.BranchConfig.Name;

            // The tax-free slip is printed with the counter from this computer's settings. Then
            // the XpressPOS record whose KeyStr equals COMPUTERNAME is stepped on: 41 becomes 42,
            // and 99999 wraps to 1. Every queried record is sent to Update, but only the matching
            // one is changed.
            if (type == ReceiptType.TaxFree)
            {
                var posinfo = ViewModel.ComputerList.getComputerSettings();
                new PrintFunctions(invoice!, lines!, paymentRecord!, storeInfo: storeInfo).printTaxFreeSlip((int)posinfo.TaxFreeCounter, (int)posinfo.StoreNo, (int)posinfo.PosNo);
                var asd = await api.Query<XpressPOS>();
                foreach (var item in asd)
                {
                    if (item.KeyStr == Environment.GetEnvironmentVariable("COMPUTERNAME"))
                    {
                        if (item.TaxFreeCounter < 99999)
                            item.TaxFreeCounter = item.TaxFreeCounter + 1;
                        else
                            item.TaxFreeCounter = 1;
                    }
                }
                await api.Update(asd);
            }
            else
            {
                // PaymentType is compared as a string here. Each card record's CardTransDetails
                // JSON is deserialized into CardData for the receipt. The kt value reaches only
                // this path.
                List<object> cardData = new List<object>();
                foreach (var item in paymentRecord)
                {
                    if (item.PaymentType == "CreditCard" || item.PaymentType == "DebitCard")
                    {
                        cardData.Add(JsonConvert.DeserializeObject<CardData>(item.CardTransDetails!));

                    }
                }
                new PrintFunctions(invoice, lines!, paymentRecord!, TransDetails: cardData, kt: kt, storeInfo: storeInfo).PrintInvoice();
            }
        }

        /// <summary>
        /// Repeats the prompt until it ends. Cancel stops without printing. Empty text prints
        /// without kt. Exactly ten digits, such as "1234567890", prints with it. Anything else, for
        /// example "12345", shows an error, clears the box and prompts again.
        /// </summary>
        private void printWithSSn(string headerInvoiceNum, int headerRowId, ReceiptType receipt, InvoicePostingResult invoiceRes = null)
        {
            while (true)
            {
                var ssnPrompt = new ReceiptWithIDPrompt();
                ssnPrompt.ShowDialog();
                if (!ssnPrompt.DialogResult.Value)
                    break;
                if (ssnPrompt.resultText is "")
                {
                    startPrinting(headerInvoiceNum, headerRowId, receipt, "", invoiceRes);
                    break;
                }
                if (ssnPrompt.resultText.Length == 10 && ssnPrompt.resultText.All(char.IsDigit))
                {
                    startPrinting(headerInvoiceNum, headerRowId, receipt, ssnPrompt.resultText, invoiceRes);
                    break;
                }
                new DialogPrompt("kennitala verður að vera 10 tölustafir", MessageType.Error, MessageButtons.Ok).ShowDialog();
                ssnPrompt.SSNTextBox.Text = "";
            }
        }


        /// <summary>
        /// The printer is chosen by an exact FullName match against the configured name among local
        /// and connected queues. With no match, printing goes to the PrintDocument's default
        /// printer.
        /// </summary>
        internal void PrintPdf(byte[] pdfBytes)
        {
            var printerName = Config.EnableOrOverridePdfPrinter;
            var printer = new LocalPrintServer().GetPrintQueues(new[] { EnumeratedPrintQueueTypes.Local, EnumeratedPrintQueueTypes.Connections }).FirstOrDefault(o => o.FullName == printerName)?.FullName;
            using (MemoryStream stream = new MemoryStream(pdfBytes))
            {
                using (PdfDocument pdfium = PdfDocument.Load(stream))
                {
                    using (var printDocument = pdfium.CreatePrintDocument(new PdfPrintSettings(PdfPrintMode.CutMargin)))
                    {
                        printDocument.PrinterSettings.PrinterName = printer ?? printDocument.PrinterSettings.PrinterName;
                        // StandardPrintController prints without showing the status dialog that
                        // PrintDocument shows by default.
                        printDocument.PrintController = new StandardPrintController();
                        printDocument.Print();
                    }
                }
            }
        }
    }

}
