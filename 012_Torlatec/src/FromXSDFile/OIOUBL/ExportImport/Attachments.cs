/*
 * Gathers the documents to attach to an exported debtor invoice and returns them as one array of
 * add-on records. Depending on the company's include option, it first adds a generated item:
 * either a URL entry built from the invoice's transaction GUID or a freshly rendered PDF. Next
 * come the invoice's own stored attachments, then those of the email setup named by the invoice's
 * layout group. A stored attachment is kept only if its type has an entry in the embedded document
 * MIME table and its content reads back. CollectEmbeddedAttachments repeats the invoice-attachment
 * filter but wraps each result as an EmbeddedDocument.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using Torlatec.DataModel;
using ZenmeTor.System;
using Torlatec.DataModel;
using ZenmeTor.DebtorCreditor;
using Torlatec.Common;

namespace FromXSDFile.OIOUBL.ExportImport
{
    public static class Attachments
    {
        /// <summary>
        /// The result keeps a fixed order: the generated URL or PDF item first, then the invoice's
        /// flagged attachments, then the email setup's attachments. Every step only appends, so an
        /// empty array means nothing qualified.
        /// </summary>
        public static async Task<TableAddOnData[]> CollectInvoiceAttachments(Torlatec.ClientTools.DataModel.DebtorInvoiceClient invoice, CrudAPI capi)
        {
            var AttachmentList = new List<TableAddOnData>(5);

            // Only the Url and Pdf options add a generated item; any other option value adds
            // nothing here, and stored attachments are still collected below.
            switch (capi.CompanyEntity._OIOUBLIncludeOptions)
            {
                case OIOUBLIncludeOptions.Url:
                    // The first transaction returned for the invoice supplies the GUID used as the
                    // URL; with no transactions, no URL entry is added.
                    var transactionList = await capi.Query<DebtorTrans>(invoice);
                    if (transactionList.Length > 0)
                    {
                        string invoiceUrl = transactionList[0]._InvoiceGuid.ToString();
                        if (invoiceUrl != null)
                        {
                            var newAD = new TableAddOnData()
                            {
                                _Url = invoiceUrl,
                                _Data = new byte[1],     // Workaround to validate the empty AddonDocument. If _Data is null, query returns all AddonDocuments of dbo.DebtorTrans table.
                            };
                            AttachmentList.Add(newAD);
                        }
                    }
                    break;

                case OIOUBLIncludeOptions.Pdf:
                    // The shared list is passed in so the PDF is appended in place, ahead of the
                    // stored attachments.
                    await SetPdfAttachment(capi, invoice, AttachmentList);
                    break;
            }

            var invoiceAttachments = await capi.Query<TableAddOnData>(invoice);
            if (invoiceAttachments != null && invoiceAttachments.Length > 0)
            {
                foreach (TableAddOnData attachment in invoiceAttachments)
                {
                    // An invoice attachment must have its _Invoice flag set and a document type
                    // present in the MIME code dictionary.
                    if (attachment._Invoice && EmbeddedDocument.mimeCodeDictionary.ContainsKey(attachment._DocumentType))
                    {
                        // Each query result is read individually. It is kept only when Read
                        // returns Succes and _Data is non-null, and failures are skipped without
                        // error.
                        if (await capi.Read(attachment) == ErrorCodes.Succes && attachment._Data != null)
                        {
                            AttachmentList.Add(attachment);
                        }
                    }
                }
            }

            //Find a matching email setup, and check if there are attachments
            var cache = await capi.LoadCache(typeof(DebtorLayoutGroup));
            // The invoice's own layout group takes precedence; only when that key is not in the
            // cache is the debtor's layout group used.
            var layoutGroup = (DebtorLayoutGroup)cache.Get(invoice._LayoutGroup) ??
                (DebtorLayoutGroup)cache.Get(invoice.Debtor.LayoutGroup);

            if (layoutGroup != null)
            {
                // A negative total selects the credit-note email setup. For example, _Total = -250
                // uses _CreditnoteEmail, while 0 or 250 uses _InvoiceEmail.
                bool isCreditNote = invoice._Total < 0;
                var filter = new PropValuePair[]
                {
                    PropValuePair.GenereteWhereElements(
                        "Name", typeof(string),
                        isCreditNote ? layoutGroup._CreditnoteEmail : layoutGroup._InvoiceEmail),
                };

                var emailSetups = await capi.Query<Torlatec.ClientTools.DataModel.DebtorEmailSetupClient>(filter);
                if (emailSetups != null && emailSetups.Length > 0)
                {
                    // Only the first setup with the matching name contributes attachments.
                    Torlatec.ClientTools.DataModel.DebtorEmailSetupClient emailSetup = emailSetups[0];

                    var emailAttachments = await capi.Query<TableAddOnData>(emailSetup);
                    if (emailAttachments != null && emailAttachments.Length > 0)
                    {
                        foreach (TableAddOnData attachment in emailAttachments)
                        {
                            // Unlike invoice attachments, email setup attachments need no _Invoice
                            // flag; the MIME type check alone decides.
                            if (EmbeddedDocument.mimeCodeDictionary.ContainsKey(attachment._DocumentType))
                            {
                                if (await capi.Read(attachment) == ErrorCodes.Succes && attachment._Data != null)
                                {
                                    AttachmentList.Add(attachment);
                                }
                            }
                        }
                    }
                }
            }

            return AttachmentList.ToArray();
        }

        /// <summary>
        /// Appends nothing when the rendered PDF is null or empty. Otherwise the text is the
        /// localized word for "Invoice", an underscore and the invoice number, e.g. number 1042
        /// gives "&lt;Invoice&gt;_1042".
        /// </summary>
        private static async Task SetPdfAttachment(
            CrudAPI api, Torlatec.ClientTools.DataModel.DebtorInvoiceClient invoice, List<TableAddOnData> attachments)
        {
            var invoicePrintAPI = new InvoiceAPI(api);
            var invoicePrintData = await invoicePrintAPI.GetInvoicePdf(invoice);
            if (invoicePrintData != null && invoicePrintData.Length > 0)
            {
                attachments.Add(
                    new TableAddOnData()
                    {
                        _Text = Torlatec.ClientTools.Localization.lookup("Invoice") + "_" + invoice._InvoiceNumber.ToString(),
                        _DocumentType = Torlatec.Common.FileextensionsTypes.PDF,
                        _Data = invoicePrintData,
                    });
            }
        }

        public static async Task<List<EmbeddedDocument>> CollectEmbeddedAttachments(Torlatec.ClientTools.DataModel.DebtorInvoiceClient invoice, CrudAPI capi)
        {
            // Returns null when the invoice has no attachments at all. If attachments exist but
            // none pass the filter, the result is an empty list instead, so callers must handle
            // both.
            TableAddOnData[] invoiceAttachments = await capi.Query<TableAddOnData>(invoice);
            if (invoiceAttachments == null || invoiceAttachments.Length == 0)
            {
                return null;
            }
            var EmbeddedDocList = new List<EmbeddedDocument>(invoiceAttachments.Length);

            foreach (TableAddOnData attachment in invoiceAttachments)
            {
                if (attachment._Invoice && EmbeddedDocument.mimeCodeDictionary.ContainsKey(attachment._DocumentType))
                {
                    if (await capi.Read(attachment) == ErrorCodes.Succes && attachment._Data != null)
                    {
                        EmbeddedDocList.Add(new EmbeddedDocument(attachment));
                    }
                }
            }

            return EmbeddedDocList;
        }
    }
}
