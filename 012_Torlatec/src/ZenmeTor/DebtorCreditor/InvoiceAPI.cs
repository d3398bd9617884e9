using System;
using Torlatec.ClientTools.DataModel;
using Torlatec.Common;
using ZenmeTor.DebtorCreditor;
using ZenmeTor.Service;
using System.Linq;
using Torlatec.DataModel;
using System.IO;
using System.Collections.Generic;
using Torlatec.Common.Utility;
using System.Threading.Tasks;

#nullable enable
#pragma warning disable 1591

namespace ZenmeTor.DebtorCreditor
{
    /// <summary>
    /// Enables creation and posting of invoices.
    /// </summary>
    public class InvoiceAPI : ZenmeTor.Service.BaseAPI
    {
        public override byte Version { get { return 3; } }
        /// <summary>
        /// Initiates a new instance of InvoiceAPI with an assigned session and company.
        /// </summary>
        /// <param name="session">The API Session</param>
        /// <param name="CompanyEntity">The company to work with</param>
        public InvoiceAPI(ZenmeTor.Service.Session session, Torlatec.DataModel.Company CompanyEntity) : base(session, CompanyEntity) { }
        
        /// <summary>
        /// Initiates a new instance of InvoiceAPI based on the assigned BaseAPI instance.
        /// </summary>
        /// <param name="api">The BaseAPI, containing a session and a CompanyId</param>
        public InvoiceAPI(ZenmeTor.Service.BaseAPI api) : base(api) { }

        /// <summary>
        /// Test SMTP server
        /// </summary>
        /// <param name="setup">mail setup</param>
        /// <param name="email">The email to send the test email</param>
        /// <returns>value of type ErrorCodes indicating OK or not</returns>
        public Task<ErrorCodes> TestSMTP(DebtorEmailSetup setup, string email)
        {
            // Checking the company first stops a setup that belongs to another company from being
            // sent under this session.
            CheckCompany(setup);
            var r = InitCall(new Guid("07c9b5bf-2f14-408d-abb9-78ec3fecbcdf"));
            r.write(email);
            r.write(setup._host);
            r.write(setup._smtpUser);
            r.write(setup._smtpPassword);
            r.writeNum(setup._port);
            r.write(setup._EmailSubject);
            r.write(setup._Body);
            r.write(setup._EmailSendFrom);
            r.write(setup._NameInEmail);
            r.write(setup._Html);
            // The SSL flag and the certificate travel together: true is followed by the
            // certificate bytes, false by a single zero byte with no certificate.
            if (setup._Ssl)
            {
                r.write(true);
                StreamingManager.writeBytes(setup._certificate, r);
            }
            else
                r.writeByte0();
            r.write(setup._AllowDifferentSender);
            r.write(setup._RemoveSpecialSign);
            r.write((byte)setup._Providor);
            r.write(setup._companySMTP);
            return CallErrorCode(r);
        }

        /// <summary>
        /// Sends an invoice to the designated recipient as an OIOUBL file. Only available for invoices sent to Danish companies.
        /// </summary>
        /// <param name="Invoice">The invoice to send</param>
        /// <param name="SendInBackground">True to not wait for invoice creation</param>
        /// <returns>ErrorCodes indicating Success, MailDoesNotCompleteProperly or CouldNotFind</returns>

        public Task<ErrorCodes> SendOIOUBLInvoice(DCInvoice Invoice, bool SendInBackground)
        {
            var r = InitCall(new Guid("48cb75d5-314a-4666-80fc-a83804a509c3"));
            // Background sending is sent as a 0/1 byte; note that the account is written before
            // RowId here, the reverse of PrepareInvoice.
            byte flag = SendInBackground ? (byte)1 : (byte)0;
            r.write(Invoice.__DCType());
            r.write(Invoice._DCAccount);
            r.writeNum(Invoice.RowId);
            Streaming.writeSmallDate(Invoice._Date, r);
            r.write(flag);
            return CallErrorCode(r);
        }

        /// <summary>
        /// Sends the designated Invoice based on emails set on DebtorEmail info.
        /// </summary>
        /// <param name="Invoice">The DCInvoice to send</param>
        /// <param name="Emails">Seperated by semicolon.If limited to one email address set OnlyToThisEmail bool to true</param>
        /// <param name="OnlyToThisEmail">True to only send to the designated email addresses specified in Emails</param>
        /// <returns>ErrorCodes indicating Success, MailDoesNotCompleteProperly or CouldNotFind</returns>
        public Task<ErrorCodes> SendInvoice(DCInvoice Invoice, string? Emails = null, bool OnlyToThisEmail = false)
        {
            return SendInvoice(Invoice, Emails, OnlyToThisEmail, false);
        }

        /// <summary>
        /// Sends the designated Invoice based on emails set on DebtorEmail info. 
        /// </summary>
        /// <param name="Invoice">The DCInvoice to send</param>
        /// <param name="Emails">Seperated by semicolon.If limited to one email address set OnlyToThisEmail bool to true</param>
        /// <param name="OnlyToThisEmail">True to only send to the designated email addresses specified in Emails</param>
        /// <param name="SendInBackground">True to not wait for the invoice creation</param>
        /// <returns>ErrorCodes indicating Success, MailDoesNotCompleteProperly or CouldNotFind</returns>
        public Task<ErrorCodes> SendInvoice(DCInvoice Invoice, string? Emails, bool OnlyToThisEmail, bool SendInBackground)
        {
            // Bit 1 restricts the mail to the given addresses and bit 2 sends in background;
            // _SendInvoice reads bit 2 to pick the call style.
            int flags = OnlyToThisEmail ? 1 : 0;
            if (SendInBackground)
                flags |= 2;
            return _SendInvoice(Invoice, Emails, flags, new Guid("4a4f17f8-62ce-4d29-b095-5138e1969056"));
        }

        /// <summary>
        /// Mark Emails on invoice as sent
        /// </summary>
        /// <param name="Invoice">DCInvoice to mark as emails sent</param>
        /// <returns>ErrorCodes indicating Success, MailDoesNotCompleteProperly or CouldNotFind</returns>
        public Task<ErrorCodes> MarkSendInvoice(DCInvoice Invoice)
        {
            // Mark-as-sent calls share one endpoint and select the channel with the flag: 0 email,
            // 1 OIOUBL, 2 direct debit.
            return _SendInvoice(Invoice, null, 0, new Guid("284b8e40-2451-4931-a361-3dbc4f8fc816"));
        }

        /// <summary>
        /// Mark OioUbl on invoice as sent
        /// </summary>
        /// <param name="Invoice">DCInvoice to mark as OIOUBL sent</param>
        /// <returns>value of type ErrorCodes indicating Success, MailDoesNotCompleteProperly or CouldNotFind</returns>
        public Task<ErrorCodes> MarkSendInvoiceOIO(DCInvoice Invoice)
        {
            return _SendInvoice(Invoice, null, 1, new Guid("284b8e40-2451-4931-a361-3dbc4f8fc816"));
        }

        /// <summary>
        /// Mark DirectDebit on invoice as sent
        /// </summary>
        /// <param name="Invoice">DCInvoice to mark as DirectDebit sent</param>
        /// <returns>value of type ErrorCodes indicating Success, MailDoesNotCompleteProperly or CouldNotFind</returns>
        public Task<ErrorCodes> MarkSendInvoiceDirectDebit(DCInvoice Invoice)
        {
            return _SendInvoice(Invoice, null, 2, new Guid("284b8e40-2451-4931-a361-3dbc4f8fc816"));
        }
        private Task<ErrorCodes> _SendInvoice(DCInvoice Invoice, string? Emails, int flags, Guid guid)
        {
            var r = PrepareInvoice(Invoice, Emails, flags, guid);
            // Bit 2 means send in background, so the plain call is used because the caller does
            // not wait for a round trip. Note that MarkSendInvoiceDirectDebit also passes 2, so it
            // takes this path as well.
            if ((flags & 2)!= 0)
                return CallErrorCode(r); // no need for round trip in background
            else
                return CallErrorCodeAsync(r);
        }
        private StreamingManagerReuse PrepareInvoice(DCInvoice Invoice, string? Emails, int flags, Guid guid)
        {
            CheckCompany(Invoice);
            var r = InitCall(guid);
            r.write(Invoice.__DCType());
            r.writeNum(Invoice.RowId);
            r.write(Invoice._DCAccount);
            Torlatec.DataModel.Streaming.writeSmallDate(Invoice._Date, r);
            r.write(Emails);
            r.write((byte)flags);
            return r;
        }

        /// <summary>
        /// Gets an Invoice PDF file based on the passed in DCInvoice type.
        /// </summary>
        /// <param name="Invoice">The DCInvoice to get pdf from</param>
        /// <returns>byte array of Pdf</returns>

        public Task<byte[]> GetInvoicePdf(DCInvoice Invoice)
        {
            // The PDF uses the same endpoint as SendInvoice, but with no emails and flags 0.
            var r =PrepareInvoice(Invoice, null, 0, new Guid("4a4f17f8-62ce-4d29-b095-5138e1969056"));
            var tcs = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(r).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception!);
                }
                else
                    tcs.TrySetResult(unpack(e.Result));
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Gets an Invoice PDF file.
        /// </summary>
        /// <param name="Account">The debtor or creditor account on the invoice that we need the PDF from. This is required</param>
        /// <param name="Date">The date of the invoice that we need the PDF from. This is required</param>
        /// <param name="InvoiceNumber">The number of the invoice that we need the PDF from. This is required</param>
        /// <param name="Generate">Set to true if the PDF should be resend in Torlatecs Email temp-table (UserPrintQueue). This in case that the PDF was previously sent, and now we need to resend it. If false, and there are already records in the table for the specified invoice than they are set to deleted.</param>
        public Task<byte[]> GetDebtorInvoicePdf(string Account, DateTime Date, int InvoiceNumber, bool Generate)
        {
            // Flags 4 regenerate the PDF and 12 fetch it without regenerating, matching the
            // Generate description above.
            return _getDCInvoicePdf((byte)GLJournalAccountType.Debtor, Account, Date, InvoiceNumber, Generate ? 4 : 12);
        }

        /// <summary>
        /// Gets an Invoice PDF file.
        /// </summary>
        /// <param name="Account">The debtor or creditor account on the invoice that we need the PDF from. This is required</param>
        /// <param name="Date">The date of the invoice that we need the PDF from. This is required</param>
        /// <param name="InvoiceNumber">The number of the invoice that we need the PDF from. This is required</param>
        public Task<byte[]> GetDebtorInvoicePdf(string Account, DateTime Date, int InvoiceNumber)
        {
            return _getDCInvoicePdf((byte)GLJournalAccountType.Debtor, Account, Date, InvoiceNumber, 4);
        }

        /// <summary>
        /// Gets an Invoice PDF file.
        /// </summary>
        /// <param name="Account">The debtor or creditor account on the invoice that we need the PDF from. This is required</param>
        /// <param name="Date">The date of the invoice that we need the PDF from. This is required</param>
        /// <param name="InvoiceNumber">The number of the invoice that we need the PDF from. This is required</param>
        public Task<byte[]> GetCreditorInvoicePdf(string Account, DateTime Date, string InvoiceNumber)
        {
            // Only the digits of a creditor invoice number are kept, since the request carries the
            // number as a numeric value.
            return _getDCInvoicePdf((byte)GLJournalAccountType.Creditor, Account, Date, NumberConvert.GetOnlyNumbers(InvoiceNumber), 4);
        }

        /// <summary>
        /// Gets an Invoice PDF file.
        /// </summary>
        /// <param name="Account">The debtor or creditor account on the invoice that we need the PDF from. This is required</param>
        /// <param name="Date">The date of the invoice that we need the PDF from. This is required</param>
        /// <param name="InvoiceNumber">The number of the invoice that we need the PDF from. This is required</param>
        public Task<byte[]> GetCreditorInvoicePdf(string Account, DateTime Date, long InvoiceNumber)
        {
            return _getDCInvoicePdf((byte)GLJournalAccountType.Creditor, Account, Date, InvoiceNumber, 4);
        }
        private Task<byte[]> _getDCInvoicePdf(byte DCType, string Account, DateTime Date, long InvoiceNumber, int flags)
        {
            var r = InitCall(new Guid("4a4f17f8-62ce-4d29-b095-5138e1969056"));
            r.write((byte)DCType);
            r.writeNum(InvoiceNumber);
            r.write(Account);
            Streaming.writeSmallDate(Date, r);
            // This zero byte takes the place of the email string written by PrepareInvoice, so
            // both requests share one layout.
            r.writeByte0();
            r.write((byte)flags);
            var tcs = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(r).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception!);
                }
                else
                    tcs.TrySetResult(unpack(e.Result));
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Gets an Invoice PDF with the Guid of the invoice as parameter
        /// </summary>
        /// <param name="OpenpostGuid">OpenPost Guid to get Pdf for</param>
        /// <returns>byte array of the invoice pdf</returns>
        public Task<byte[]> GetInvoicePdf(Guid OpenpostGuid)
        {
            // The version is passed directly on this call, and CompanyId is 0, because the invoice
            // is found by its open-post Guid alone.
            StreamingManagerReuse r = session.InitCall(new Guid("0d2039e1-7c01-4df1-b7ac-0b0a972da114"), 0, Version);
            // Exactly the 16 bytes of the Guid are sent.
            r.write(OpenpostGuid.ToByteArray(), 0, 16);
            var tcs = new TaskCompletionSource<byte[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(r).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception!);
                }
                else
                    tcs.TrySetResult(unpack(e.Result));
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }


        /// <summary>
        /// Posts an invoice
        /// </summary>
        /// <param name="order">The DCOrder to post</param>
        /// <param name="lines">The DCOrderLine to post</param>
        /// <param name="Date">The date of the invoice</param>
        /// <param name="InvoiceNumber">The number of the invoice</param>
        /// <param name="Simulate">True to simulate the posting without actually saving it</param>
        /// <param name="DocumentType">The document type to use for the invoice, order or sales invoice</param>
        /// <returns>InvoicePostingResult and a Blob of the posted invoice as byte[]</returns>
        public Task<InvoicePostingResult> PostInvoicePDF(DCOrder order, IEnumerable<DCOrderLine> lines, DateTime Date, string InvoiceNumber, bool Simulate, CompanyLayoutType DocumentType)
        {
            // 2 | 16 hides the invoice and asks for the PDF, so the result carries the document
            // bytes instead of opening a view.
            int flags = 2 | 16;
            if (Simulate)
                flags |= 1;
            var r = PostInvoice(order, lines, Date, InvoiceNumber, flags, null, null, false, DocumentType, null, false, null, null);
            if (hasEventHandler)
                callEvent(r, order, lines, Date, InvoiceNumber, InvoiceNumber, Simulate, DocumentType);
            return r;
        }

        /// <summary>
        /// Posts an invoice
        /// </summary>
        /// <param name="order">The DCOrder to post</param>
        /// <param name="lines">The DCOrderLine to post</param>
        /// <param name="Date">The date of the invoice</param>
        /// <param name="InvoiceNumber">The number of the invoice</param>
        /// <param name="Simulate">True to simulate the posting without actually saving it</param>
        /// <param name="DocumentType">The document type to use for the invoice, order or sales invoice</param>
        /// <returns>InvoicePostingResult and a Blob of the posted invoice as byte[]</returns>
        public Task<InvoicePostingResult> PostInvoicePDF(DCOrder order, IEnumerable<DCOrderLine> lines, DateTime Date, long InvoiceNumber, bool Simulate, CompanyLayoutType DocumentType)
        {
            return PostInvoicePDF(order, lines, Date, NumberConvert.ToStringNull(InvoiceNumber), Simulate, DocumentType);
        }

        /// <summary>
        /// Posts an invoice
        /// </summary>
        /// <param name="order">The DCOrder to Post</param>
        /// <param name="lines">The DCOrderLine to post</param>
        /// <param name="Date">The date of the invoice</param>
        /// <param name="InvoiceNumber">The number of the invoice</param>
        /// <param name="Simulate">True to simulate the posting without actually saving it</param>
        /// <param name="InvoiceType">The DCInvoice to use for posting</param>
        /// <param name="InvTransType">The InvTrans to use for posting</param>
        /// <param name="SendEmail">True to send the posting via email</param>
        /// <param name="ShowInvoice">True to show the invoice. Either via email or directly in browser</param>
        /// <param name="DocumentType">The document type to use for the invoice, order or sales invoice</param>
        /// <param name="Emails">Seperated by semicolon.If limited to one email address set OnlyToThisEmail bool to true</param>
        /// <param name="OnlyToThisEmail">True to only send to the designated email addresses specified in Emails</param>
        /// <param name="GLTransType">The GLTrans type to use posting</param>
        /// <returns>InvoicePostingResult</returns>
        public Task<InvoicePostingResult> PostInvoice(DCOrder order, IEnumerable<DCOrderLine> lines, DateTime Date, string InvoiceNumber, bool Simulate, DCInvoice? InvoiceType = null, InvTrans? InvTransType = null, bool SendEmail = false, bool ShowInvoice = true, CompanyLayoutType DocumentType = CompanyLayoutType.Invoice, string? Emails = null, bool OnlyToThisEmail = false, GLTrans? GLTransType = null, IEnumerable<TableAddOnData>? Documents = null)
        {
            return PostInvoice(order, lines, Date, InvoiceNumber, Simulate, InvoiceType, InvTransType, SendEmail, ShowInvoice, DocumentType, Emails, OnlyToThisEmail, GLTransType, Documents, false, false);
        }

        /// <summary>
        /// Posts an invoice
        /// </summary>
        /// <param name="order">The DCOrder to Post</param>
        /// <param name="lines">The DCOrderLine to post</param>
        /// <param name="Date">The date of the invoice</param>
        /// <param name="InvoiceNumber">The number of the invoice</param>
        /// <param name="Simulate">True to simulate the posting without actually saving it</param>
        /// <param name="InvoiceType">The DCInvoice to use for posting</param>
        /// <param name="InvTransType">The InvTrans to use for posting</param>
        /// <param name="SendEmail">True to send the posting via email</param>
        /// <param name="ShowInvoice">True to show the invoice. Either via email or directly in browser</param>
        /// <param name="DocumentType">The document type to use for the invoice, order or sales invoice</param>
        /// <param name="Emails">Seperated by semicolon.If limited to one email address set OnlyToThisEmail bool to true</param>
        /// <param name="OnlyToThisEmail">True to only send to the designated email addresses specified in Emails</param>
        /// <param name="GLTransType">The GLTrans type to use posting</param>
        /// <param name="Documents">Documents based on TableAddonData type</param>
        public Task<InvoicePostingResult> PostInvoice(DCOrder order, IEnumerable<DCOrderLine> lines, DateTime Date, long InvoiceNumber, bool Simulate, DCInvoice? InvoiceType = null, InvTrans? InvTransType = null, bool SendEmail = false, bool ShowInvoice = true, CompanyLayoutType DocumentType = CompanyLayoutType.Invoice, string? Emails = null, bool OnlyToThisEmail = false, GLTrans? GLTransType = null, IEnumerable<TableAddOnData>? Documents = null)
        {
            return PostInvoice(order, lines, Date, NumberConvert.ToStringNull(InvoiceNumber), Simulate, InvoiceType, InvTransType, SendEmail, ShowInvoice, DocumentType, Emails, OnlyToThisEmail, GLTransType, Documents, false, false);
        }

        public Task<InvoicePostingResult> PostInvoice(DCOrder order, IEnumerable<DCOrderLine> lines, DateTime Date, string InvoiceNumber, bool Simulate, DCInvoice? InvoiceType, InvTrans? InvTransType, bool SendEmail, bool ShowInvoice, CompanyLayoutType DocumentType, string? Emails, bool OnlyToThisEmail, GLTrans? GLTransType, IEnumerable<TableAddOnData>? Documents, bool PostOnlyDelivered)
        {
            return PostInvoice(order, lines, Date, InvoiceNumber, Simulate, InvoiceType, InvTransType, SendEmail, ShowInvoice, DocumentType, Emails, OnlyToThisEmail, GLTransType, Documents, PostOnlyDelivered, false);
        }

        public Task<InvoicePostingResult> PostInvoice(DCOrder order, IEnumerable<DCOrderLine> lines, DateTime Date, long InvoiceNumber, bool Simulate, DCInvoice? InvoiceType, InvTrans? InvTransType, bool SendEmail, bool ShowInvoice, CompanyLayoutType DocumentType, string? Emails, bool OnlyToThisEmail, GLTrans? GLTransType, IEnumerable<TableAddOnData>? Documents, bool PostOnlyDelivered)
        {
            return PostInvoice(order, lines, Date, InvoiceNumber, Simulate, InvoiceType, InvTransType, SendEmail, ShowInvoice, DocumentType, Emails, OnlyToThisEmail, GLTransType, Documents, PostOnlyDelivered, false);
        }

        public Task<InvoicePostingResult> PostInvoice(DCOrder order, IEnumerable<DCOrderLine> lines, DateTime Date, long InvoiceNumber, bool Simulate, DCInvoice? InvoiceType, InvTrans? InvTransType, bool SendEmail, bool ShowInvoice, CompanyLayoutType DocumentType, string? Emails, bool OnlyToThisEmail, GLTrans? GLTransType, IEnumerable<TableAddOnData>? Documents, bool PostOnlyDelivered, bool ReturnPDF)
        {
            return PostInvoice(order, lines, Date, NumberConvert.ToStringNull(InvoiceNumber), Simulate, InvoiceType, InvTransType, SendEmail, ShowInvoice, DocumentType, Emails, OnlyToThisEmail, GLTransType, Documents, PostOnlyDelivered, ReturnPDF);
        }
        public Task<InvoicePostingResult> PostInvoice(DCOrder order, IEnumerable<DCOrderLine> lines, DateTime Date, string InvoiceNumber, bool Simulate, DCInvoice? InvoiceType, InvTrans? InvTransType, bool SendEmail, bool ShowInvoice, CompanyLayoutType DocumentType, string? Emails, bool OnlyToThisEmail, GLTrans? GLTransType, IEnumerable<TableAddOnData>? Documents, bool PostOnlyDelivered, bool ReturnPDF)
        {
            // Flag bits used here: 1 simulate, 2 do not show the invoice, 4 return the number, 8
            // return posting lines, 16 return PDF, 32 post only delivered lines.
            int flags = Simulate ? 1 : 0;
            if (!ShowInvoice)
            {
                flags |= 2;
                // Posting lines (8) are requested only for a simulation that has a GLTrans type to
                // read them into; in every other hidden case the number (4) is returned.
                if (Simulate && GLTransType != null)
                    flags |= 8; // return posting lines, not number
                else
                    flags |= 4;
            }
            if (PostOnlyDelivered)
                flags |= 32;
            if (ReturnPDF)
                flags |= 16;

            // A real posting changes balances, so the cached debtor or creditor table is marked
            // dirty; a simulation leaves data alone and therefore drops the attached documents.
            if (!Simulate)
            {
                if (order.__DCType() == (byte)GLJournalAccountType.Debtor)
                    setCacheDirty(typeof(Debtor));
                else if (order.__DCType() == (byte)GLJournalAccountType.Creditor)
                    setCacheDirty(typeof(Creditor));
            }
            else
                Documents = null;

            var r = PostInvoice(order, lines, Date, InvoiceNumber, flags, InvoiceType, InvTransType, SendEmail, DocumentType, Emails, OnlyToThisEmail, GLTransType, Documents);
            if (hasEventHandler)
                callEvent(r, order, lines, Date, InvoiceNumber, Simulate, SendEmail, ShowInvoice, DocumentType, Emails, OnlyToThisEmail);
            return r;
        }

        /// <summary>
        /// Posts the invoice
        /// </summary>
        /// <param name="order">The DCOrder to post</param>
        /// <param name="lines">The DCOrderLine to post</param>
        /// <param name="Date">The date of the invoice</param>
        /// <param name="Simulate">True to simulate the posting</param>
        /// <param name="GLTransType">The GLTrans type to use for posting</param>
        /// <param name="Documents">Documents based on TableAddonData type</param>
        /// <param name="PostOnlyDelivered">True to post only delivered in this.SalesOrder</param>
        /// <returns>InvoicePostingResult</returns>
        public Task<InvoicePostingResult> PostProjectOrder(DCOrder order, IEnumerable<DCOrderLine> lines, DateTime Date,  bool Simulate, GLTrans? GLTransType, IEnumerable<TableAddOnData>? Documents, bool PostOnlyDelivered)
        {
            // 256 marks a project posting and 2 hides the invoice, since a project order has no
            // invoice layout to show.
            int flags = 256 | 2;

            if (Simulate)
            {
                Documents = null;
                flags |= 1;
                if (GLTransType != null)
                    flags |= 8; // return posting lines, not number
            }
            if (PostOnlyDelivered)
                flags |= 32;
            // No invoice number or layout is sent; the server assigns one for project postings.
            var r = PostInvoice(order, lines, Date,  null, flags, null, null, false, default(CompanyLayoutType), null, false, GLTransType, Documents);
            if (hasEventHandler)
                callEvent(r, order, lines, Date, Simulate);
            return r;
        }

        /// <summary>
        /// Async posting project reservation 
        /// </summary>
        /// <param name="order">project order</param>
        /// <param name="lines">project order lines</param>
        /// <param name="Date">posting date</param>
        /// <param name="Simulate">flag to true should only simulate</param>
        /// <param name="GLTransType">GL Trans type to create</param>
        /// <param name="Documents">related documents</param>
        /// <param name="PostOnlyDelivered">if set the results project order only posts the delivered.</param>
        /// <returns>PostingResult.</returns>
        public Task<InvoicePostingResult> PostProjectReservation(Torlatec.DataModel.Project order, IEnumerable<DCOrderLine> lines, DateTime Date, bool Simulate, GLTrans? GLTransType, IEnumerable<TableAddOnData>? Documents, bool PostOnlyDelivered)
        {
            int flags = 256 | 2;

            if (Simulate)
            {
                Documents = null;
                flags |= 1;
                if (GLTransType != null)
                    flags |= 8; // return posting lines, not number
            }
            if (PostOnlyDelivered)
                flags |= 32;

            CheckCompany(order);
            var r = InitCall(((flags & 1) == 0) ? new Guid("790d8350-6ae3-489f-8a0b-8f3927d66721") : new Guid("69de2602-76f0-4c09-bfab-c10cf9db12c6"));
            Streaming.writeSmallDate(Date, r);
            r.writeNum(flags);
            r.writeNum(order.RowId);
            // The DC type is written as the fixed value 5 rather than taken from the order,
            // because a Project carries no debtor or creditor type of its own.
            r.write((byte)5);
            if (order.RowId == 0)
                r.ToStream(order);

            // Unlike PostInvoice, no zero byte is written when lines is null, so a null lines
            // collection shifts every following field by one byte.
            if (lines != null)
            {
                r.write(true);
                r.ToStream(lines, false);
            }

            // The server expects exactly ten zero bytes here, standing in for the invoice number,
            // email, document and extra-order fields that PostInvoice writes, so the request
            // layout matches the shared posting endpoint.
            for (int n = 10; (--n >= 0);)
                r.writeByte0();

            var tcs = new TaskCompletionSource<InvoicePostingResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(r).ContinueWith((e) =>
            {
                InvoicePostingResult sendResult = new InvoicePostingResult();
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    sendResult.ledgerRes.Err = ErrorCodes.Exception;
                }
                else
                {
                    var data = unpack(e.Result);
                    if (data != null)
                    {
                        StreamingManagerReuse r = StreamingManagerReuse.Create(CompanyId, 0, data);
                        r.type = GLTransType?.GetType();
                        r.ToObject(sendResult);
                        r.Release();
                    }
                    else
                        sendResult.ledgerRes.Err = _LastError;
                }
                tcs.TrySetResult(sendResult);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                InvoicePostingResult sendResult = new InvoicePostingResult();
                _LastError = ErrorCodes.Exception;
                sendResult.ledgerRes.Err = ErrorCodes.Exception;
                tcs.TrySetResult(sendResult);
            });
            if (hasEventHandler)
                callEvent(tcs.Task, order, lines, Date, Simulate);
            return tcs.Task;
        }

        private Task<InvoicePostingResult> PostInvoice(DCOrder order, IEnumerable<DCOrderLine> lines, DateTime Date, string? InvoiceNumber, int ShowOption, DCInvoice? InvoiceType, InvTrans? InvTransType, bool SendEmail, CompanyLayoutType DocumentType, string? Emails, bool OnlyToThisEmail, GLTrans? GLTransType, IEnumerable<TableAddOnData>? Documents, IEnumerable<DCOrder>? AdditionalOrders = null, IEnumerable<InvoiceParameters.Payments>? AdditionalPayments = null, int DocumentRef = 0)
        {
            CheckCompany(order);
            // Simulated postings (bit 1) go to a separate endpoint from real postings; the same
            // choice is made in PostProjectReservation and must stay in step with it.
            var r = InitCall(((ShowOption & 1) == 0) ? new Guid("790d8350-6ae3-489f-8a0b-8f3927d66721") : new Guid("69de2602-76f0-4c09-bfab-c10cf9db12c6"));
            Streaming.writeSmallDate(Date, r);
            r.writeNum(ShowOption);
            r.writeNum(order.RowId);
            byte DCType = order.__DCType();
            r.write(DCType);
            // An order that has not been saved yet (RowId 0) is sent in full so the server can
            // post it without a stored row; saved orders are identified by RowId alone.
            if (order.RowId == 0)
                r.ToStream(order);

            if (lines != null)
            {
                r.write(true);
                r.ToStream(lines, false);
            }
            else r.writeByte0();

            r.write(InvoiceNumber);
            r.write(SendEmail);
            r.write((byte)DocumentType);
            // When Emails is null only a single zero byte is written and OnlyToThisEmail is not
            // sent at all.
            if (Emails != null)
            {
                r.write(Emails);
                r.write(OnlyToThisEmail);
            }
            else
                r.writeByte0();

            if (Documents != null)
            {
                r.write(true);
                r.ToStream(Documents, false);
            }
            else r.writeByte0();

            // Each additional order is checked against the company before its RowId is written, so
            // an order from another company fails while the request is still being built.
            if (AdditionalOrders != null)
            {
                // Count() enumerates the sequence and the foreach enumerates it again, so a lazily
                // built sequence is evaluated twice and must yield the same items both times.
                r.writeNum(AdditionalOrders.Count());
                foreach (var Ord in AdditionalOrders)
                {
                    CheckCompany(Ord);
                    r.writeNum(Ord.RowId);
                }
            }
            else
                r.writeByte0();

            if (AdditionalPayments != null)
            {
                r.writeNum(AdditionalPayments.Count());
                foreach (var Pmt in AdditionalPayments)
                {
                    r.write(Pmt.Account);
                    Torlatec.DataModel.Streaming.writeMoney(Pmt.Amount, r);
                }
            }
            else
                r.writeByte0();

            // DocumentRef is always written last; overloads that do not pass it send 0.
            r.writeNum(DocumentRef);

            var tcs = new TaskCompletionSource<InvoicePostingResult>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(r).ContinueWith((e) =>
            {
                InvoicePostingResult sendResult = new InvoicePostingResult();
                // Transport faults never surface as exceptions to the caller; they are turned into
                // a result whose Err is Exception.
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    sendResult.ledgerRes.Err = ErrorCodes.Exception;
                }
                else
                {
                    var data = unpack(e.Result);
                    if (data != null)
                    {
                        StreamingManagerReuse r = StreamingManagerReuse.Create(CompanyId, 0, data);
                        // When bit 2 is clear the server returns invoice and item transactions, so
                        // the client tells the reader which concrete types to build; otherwise it
                        // returns posting lines typed by GLTransType.
                        if ((ShowOption & 2) == 0)
                        {
                            var typ = new InvoiceTypes
                            {
                                InvTransType = InvTransType != null ? InvTransType.GetType() : typeof(InvTransClient),
                                DCInvoiceType = InvoiceType != null ? InvoiceType.GetType() : DCType == (byte)GLJournalAccountType.Creditor ? typeof(CreditorInvoiceClient) : typeof(DebtorInvoiceClient),
                            };
                            r.clientParm = typ;
                        }
                        else
                            r.type = GLTransType?.GetType();
                        r.ToObject(sendResult);
                        r.Release();
                        // For pack notes the returned number is the pack note number, so it is
                        // written back onto the order to keep its last pack note current.
                        if (DocumentType == CompanyLayoutType.Packnote || DocumentType == CompanyLayoutType.PurchasePacknote)
                            order._LastPackNote = sendResult.ledgerRes.InvoiceNumber;
                    }
                    else
                        sendResult.ledgerRes.Err = _LastError;
                }
                tcs.TrySetResult(sendResult);
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                InvoicePostingResult sendResult = new InvoicePostingResult();
                _LastError = ErrorCodes.Exception;
                sendResult.ledgerRes.Err = ErrorCodes.Exception;
                tcs.TrySetResult(sendResult);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Searches an Open invoice number for a debtor or Creditor
        /// </summary>
        /// <param name="DCType">Specifies either debtor or creditor</param>
        /// <param name="Invoice">The invoice number we are searching for</param>
        public Task<string?> SearchOpenInvoice(GLJournalAccountType DCType, long Invoice)
        {
            return SearchOpenInvoice(DCType, NumberConvert.ToStringNull(Invoice));
        }

        /// <summary>
        /// Searches an Open invoice number for a debtor or Creditor
        /// </summary>
        /// <param name="DCType">Specifies either debtor or creditor</param>
        /// <param name="Invoice">The invoice number we are searching for</param>
        public Task<string?> SearchOpenInvoice(GLJournalAccountType DCType, string Invoice)
        {
            var req = InitCall(new Guid("658bff78-3872-45d6-890b-4b88a5034a1e"));
            req.write(Invoice);
            req.write((byte)DCType);
            var tcs = new TaskCompletionSource<string?>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(req).ContinueWith((t) =>
            {
                if (t.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    // A fault gives a null result rather than an exception, and callers can read
                    // the cause from _LastError.
                    tcs.TrySetResult(null);
                }
                else
                {
                    string? InvoiceNo;
                    var responseData = unpack(t.Result);
                    if (responseData != null)
                    {
                        StreamingManagerReuse r = StreamingManagerReuse.Create(CompanyId, 0, responseData);
                        InvoiceNo = r.readString();
                        r.Release();
                    }
                    else
                        InvoiceNo = null;

                    tcs.TrySetResult(InvoiceNo);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        
        /// <summary>
        /// Searches a single Open invoice to either Creditor or debtor
        /// </summary>
        /// <param name="DCType">Specifies either debtor or creditor</param>
        /// <param name="Invoice">The invoice number to search fore</param>
        /// <param name="Account">The account to search for</param>
        /// <returns>If found iof type either debtorTransOpen or CreditorTransOpen</returns>
        public Task<DCTransOpen?> SearchOpenInvoiceTrans(GLJournalAccountType DCType, long Invoice, string Account)
        {
            return SearchOpenInvoiceTrans(DCType, NumberConvert.ToStringNull(Invoice), Account);
        }

        /// <summary>
        /// Searches a single Open invoice to either Creditor or debtor
        /// </summary>
        /// <param name="DCType">Specifies either debtor or creditor</param>
        /// <param name="Invoice">The invoice number to search fore</param>
        /// <param name="Account">The account to search for</param>
        /// <returns>If found iof type either debtorTransOpen or CreditorTransOpen</returns>

        public Task<DCTransOpen?> SearchOpenInvoiceTrans(GLJournalAccountType DCType, string Invoice, string? Account = null)
        {
            var req = InitCall(new Guid("77c023f4-2371-4493-bb17-62337c122bb9"));
            req.write(Invoice);
            req.write((byte)DCType);
            req.write(Account);
            var tcs = new TaskCompletionSource<DCTransOpen?>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(req).ContinueWith((t) =>
            {
                if (t.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                {
                    DCTransOpen? Openpost;
                    var responseData = unpack(t.Result);
                    if (responseData != null)
                    {
                        StreamingManagerReuse r = StreamingManagerReuse.Create(CompanyId, 0, responseData);
                        // Any type other than Debtor is read as a creditor open transaction.
                        if (DCType == GLJournalAccountType.Debtor)
                            Openpost = new DebtorTransOpen();
                        else
                            Openpost = new CreditorTransOpen();
                        r.ToObject(Openpost);
                        r.Release();
                    }
                    else Openpost = null;
                    tcs.TrySetResult(Openpost);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Gets the invoice lines for the desginnated invoice
        /// The invoice view lines are all invoice lines, unless text lines is excluded from DebtorAdvancedSetup.InvoicePrintText on Debtor/Creditor, or because of customizing.
        /// In addition the invoice view will also exclude lines with Qty less than 0.00001, you should enter the lines created by posting the invoice and set Deleted=true on all other invoice lines if they should be excluded.
        /// If HideHiddenLines=false, any Debtoritem.Visible=false or Debtoritem.DeleteLine=true will be excluded.
        /// </summary>
        /// <param name="Invoice">The designated invoice to get lines from</param>
        /// <param name="InvTransType">InvTrans type to return</param>
        /// <param name="HiddenLines">True to exclude hidden lines, false to include them</param>
        /// <returns>Lines as ItemTrans</returns>
        public Task<InvTrans[]> GetInvoiceLines(DCInvoice Invoice, InvTrans InvTransType, bool HiddenLines = false)
        {
            CheckCompany(Invoice);
            var r = InitCall(new Guid("34e4550e-7e31-488b-bfcf-11fdc547dd46"));
            r.write(Invoice.__DCType());
            r.write(Invoice._DCAccount);
            r.writeNum(Invoice.RowId);
            r.write(Invoice._DeliveryAccount);
            Streaming.writeSmallDate(Invoice._Date, r);
            r.write(HiddenLines);
            var tcs = new TaskCompletionSource<InvTrans[]>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(r).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetException(e.Exception!);
                }
                else
                {
                    InvTrans[]? Invlines;
                    var responseData = unpack(e.Result);
                    if (responseData != null)
                    {
                        StreamingManagerReuse r = StreamingManagerReuse.Create(CompanyId, 0, responseData);
                        Invlines = (InvTrans[])r.ToArray(InvTransType.GetType());
                        // An optional block of per-line overrides follows the array. Each line has
                        // its own presence flag, and the values are read in this order: user item
                        // number, text, note, EAN.
                        if (r.readBoolean())
                        {
                            foreach (var line in Invlines)
                            {
                                if (r.readBoolean())
                                {
                                    line._UserItemNumber = r.readString();
                                    var text = r.readString();
                                    // A null text keeps the line's own text; a non-null note is
                                    // placed before any existing note with a newline, for example
                                    // "A" and "B" give "A\nB".
                                    if (text!=null)
                                        line._Text = text;
                                    text = r.readString();
                                    if (text!=null)
                                    {
                                        if (line._Note==null)
                                            line._Note = text;
                                        else
                                            line._Note = text + '\n' + line._Note;
                                    }
                                    line._EAN = r.readString();
                                }
                            }
                        }
                        r.Release();
                    }
                    else
                        Invlines = null;
                    // A null payload gives a null array despite the non-null return type.
                    tcs.TrySetResult(Invlines!);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetException(ex);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Imports a new invoice to a debtor or creditor 
        /// The invoice view lines are all invoice lines, unless text lines is excluded from DebtorAdvancedSetup.InvoicePrintText on Debtor/Creditor, or because of customizing.
        /// In addition the invoice view will also exclude lines with Qty less than 0.00001, you should enter the lines created by posting the invoice and set Deleted=true on all other invoice lines if they should be excluded.
        /// If HideHiddenLines=false, any Debtoritem.Visible=false or Debtoritem.DeleteLine=true will be excluded.
        /// </summary>
        /// <param name="Invoice">The invoice to import</param>
        /// <param name="Lines">The InvTrans to import</param>
        /// <returns>ErrorCodes indicating Success</returns>

        public Task<ErrorCodes> ImportInvoice(DCInvoice Invoice, IEnumerable<InvTrans> Lines)
        {
            var r = InitCall(new Guid("394bea17-5ba0-48f4-a29b-ab7efb9b9247"));
            // A leading count of 1 lets the single-invoice call share the endpoint and layout of
            // ImportInvoices.
            r.writeByte(1);
            r.write(Invoice.__DCType());
            r.ToStream(Invoice);
            r.ToStream(Lines, false);
            return CallErrorCode(r);
        }
        
        /// <summary>
        /// Imports multiple invoices
        /// </summary>
        /// <param name="Invoices">invoices to import</param>
        /// <returns>ErrorCodes indicating Success, or Exception.</returns>
        public Task<ErrorCodes> ImportInvoices(ICollection<InvoiceSet> Invoices)
        {
            var r = InitCall(new Guid("394bea17-5ba0-48f4-a29b-ab7efb9b9247"));
            // Count() on an ICollection reads Count, so the loop writes exactly that many
            // invoices.
            r.writeNum(Invoices.Count());
            foreach (var invoice in Invoices)
            {
                r.write(invoice.Invoice.__DCType());
                r.ToStream(invoice.Invoice);
                r.ToStream(invoice.Lines, false);
            }
            return CallErrorCode(r);
        }
        
        /// <summary>
        /// Gets an invoice message object
        /// </summary>
        /// <param name="Message">Message to be set and returned</param>
        /// <param name="lang">Language</param>
        /// <param name="messageType">EmailType</param>
        /// <returns>Errorcode indicating Success</returns>

        public Task<ErrorCodes> GetMessage(DebtorMessage Message, Language lang, DebtorEmailType messageType)
        {
            var r = InitCall(new Guid("39287684-692b-4c0d-a571-94c357cc086e"));
            r.write((byte)messageType);
            r.write((byte)lang);
            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(r).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(ErrorCodes.Exception);
                }
                else
                {
                    ErrorCodes Err;
                    var responseData = unpack(e.Result);
                    if (responseData != null)
                    {
                        StreamingManagerReuse r = StreamingManagerReuse.Create(CompanyId, 0, responseData);
                        r.ToObject(Message);
                        r.Release();
                        // Success means the passed object was filled in place; CouldNotFind means
                        // no data came back and the object is unchanged.
                        Err = ErrorCodes.Succes;
                    }
                    else
                        Err = ErrorCodes.CouldNotFind;

                    tcs.TrySetResult(Err);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(ErrorCodes.Exception);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Gets a the email setup for invoice and email
        /// </summary>
        /// <param name="eSetup">Setup to be set as return type</param>
        /// <param name="lang">Language</param>
        /// <param name="emailType">Type of email to send</param>
        /// <param name="emailSetupName">Setup name to use</param>

        public Task<ErrorCodes> GetEmailSetup(DebtorEmailSetup eSetup, Language lang, DebtorEmailType emailType, string emailSetupName)
        {
            var r = InitCall(new Guid("1db4aa4c-5743-4848-a361-35f19fbc591e"));
            r.write((byte)emailType);
            r.write((byte)lang);
            r.write(emailSetupName);
            var tcs = new TaskCompletionSource<ErrorCodes>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(r).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(ErrorCodes.Exception);
                }
                else
                {
                    ErrorCodes Err;
                    var responseData = unpack(e.Result);
                    if (responseData != null)
                    {
                        StreamingManagerReuse r = StreamingManagerReuse.Create(CompanyId, 0, responseData);
                        r.ToObject(eSetup);
                        r.Release();
                        Err = ErrorCodes.Succes;
                    }
                    else
                        Err = ErrorCodes.CouldNotFind;

                    tcs.TrySetResult(Err);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(ErrorCodes.Exception);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Updates a ote on an invoice line. Can only update one at a time 
        /// </summary>
        /// <param name="InvoiceLine">The invoiceline to update with</param>

        public Task<ErrorCodes> UpdateNote(InvTrans InvoiceLine)
        {
            CheckCompany(InvoiceLine);
            var r = InitCall(new Guid("448d876e-25bb-4e96-bd30-33a393b05ce2"));
            r.write(InvoiceLine.__DCType());
            r.write(InvoiceLine._DCAccount);
            r.writeNum(InvoiceLine._LineNumber);
            r.writeNum(InvoiceLine._InvoiceRowId);
            Streaming.writeSmallDate(InvoiceLine._Date, r);
            r.write(InvoiceLine._Note);
            return CallErrorCode(r);
        }

        /// <summary>
        /// Add Costs lines to with freight lines to a creditor invoice
        /// Set Normal on the lines to be added.
        /// </summary>
        /// <param name="Invoice">The invoice to invoice costs lines for</param>
        /// <param name="Lines">Set Normal on the lines to be added.</param>

        public Task<ErrorCodes> InvoiceAddCost(DCInvoice Invoice, IEnumerable<CreditorOrderCostLine> Lines)
        {
            CheckCompany(Invoice);
            // Cost lines apply only to creditor invoices; any other type records a company error
            // and returns null instead of a task, so callers must check for null before awaiting.
            if (Invoice.__DCType() != (byte)GLJournalAccountType.Creditor)
            {
                CompanyErr(Invoice.CompanyId);
                return null!;
            }

            var r = InitCall(new Guid("485fa1ca-7c78-4b8a-b23b-c9c09448e1a9"));
            r.write(Invoice._DCAccount);
            r.writeNum(Invoice.RowId);
            Streaming.writeSmallDate(Invoice._Date, r);
            r.ToStream(Lines, false);
            return CallErrorCode(r);
        }

        /// <summary>
        /// Get the filename from the document that was send via E-invoice.
        /// </summary>
        /// <param name="docSendLog">DCDocSendLog with accountnr, date row and row id to find the record.</param>
        /// <returns>Returns the string list with filenames</returns>
        public Task<List<string>?> GetEdeliveryDoc(DCDocSendLog docSendLog)
        {
            var r = InitCall(new Guid("ba5967c3-f6e7-41b3-a4e7-0d6b7b40912f"));
            r.write(docSendLog._DCAccount);
            Streaming.writeSmallDate(docSendLog._DocDate, r);
            r.writeNum(docSendLog._DocRowId);
            r.writeByte(docSendLog._RowNo);
            var tcs = new TaskCompletionSource<List<string>?>(TaskCreationOptions.RunContinuationsAsynchronously);
            Call(r).ContinueWith((e) =>
            {
                if (e.IsFaulted)
                {
                    _LastError = ErrorCodes.Exception;
                    tcs.TrySetResult(null);
                }
                else
                {
                    List<string>? res;
                    var responseData = unpack(e.Result);
                    if (responseData != null)
                    {
                        StreamingManagerReuse r = StreamingManagerReuse.Create(CompanyId, 0, responseData);
                        res = new List<string>();
                        string? str;
                        // Filenames are read until a null string marks the end of the list; an
                        // empty response gives an empty list, not null.
                        while ((str = r.readString()) != null)
                            res.Add(str);
                        r.Release();
                    }
                    else
                        res = null;

                    tcs.TrySetResult(res);
                }
            }, TaskContinuationOptions.None).OnThrow(ex =>
            {
                _LastError = ErrorCodes.Exception;
                tcs.TrySetResult(null);
            });
            return tcs.Task;
        }

        /// <summary>
        /// Pairs one invoice with its lines for ImportInvoices.
        /// </summary>
        public class InvoiceSet
        {
            public DCInvoice Invoice = null!;
            public IEnumerable<InvTrans> Lines = null!;
        }
        /// <summary>
        /// Holds every posting option, including those not exposed by the PostInvoice overloads, so
        /// a posting can be built up field by field.
        /// </summary>
        public class InvoiceParameters
        {
            public DCOrder order = null!;
            public IEnumerable<DCOrderLine> lines = null!;
            public DateTime Date;
            public string? InvoiceNumber;
            public int DocumentRef;
            public bool Simulate;
            public DCInvoice? InvoiceType;
            public InvTrans? InvTransType;
            public bool SendEmail, SendXML, SendByOutlook, SavePDF, ShowInvoice, SkipCreditLimitCheck;
            public CompanyLayoutType DocumentType;
            public string? Emails;
            public bool OnlyToThisEmail;
            public GLTrans? GLTransType;
            public IEnumerable<TableAddOnData>? Documents;
            public bool PostOnlyDelivered, ReturnPDF;
            public IEnumerable<DCOrder>? AdditionalOrders;
            public IEnumerable<Payments>? AdditionalPayments;
            public class Payments
            {
                public string Account = null!;
                /// <summary>
                /// The amount is written with writeMoney during posting.
                /// </summary>
                public double Amount;
            }
            public Task<InvoicePostingResult> PostInvoice(InvoiceAPI api)
            {
                // Flag bits 1 to 32 match the public PostInvoice; 64 sends XML, 128 sends by
                // Outlook, 512 saves the PDF and 1024 skips the credit limit check.
                int flags = Simulate ? 1 : 0;
                if (!ShowInvoice)
                {
                    flags |= 2;
                    if (Simulate && GLTransType != null)
                        flags |= 8; // return posting lines, not number
                    else
                        flags |= 4;
                }

                if (PostOnlyDelivered)
                    flags |= 32;
                if (ReturnPDF)
                    flags |= 16;

                if (SendXML)
                    flags |= 64;

                if (SendByOutlook)
                    flags |= 128;

                if (SavePDF)
                    flags |= 512;

                if (SkipCreditLimitCheck)
                    flags |= 1024;

                // As in PostInvoice, a real posting dirties the cache, while a simulation discards
                // the documents. This sets the Documents field on this object itself, so a later
                // call on the same object posts without them.
                if (!Simulate)
                {
                    if (order.__DCType() == (byte)GLJournalAccountType.Debtor)
                        api.setCacheDirty(typeof(Debtor));
                    else if (order.__DCType() == (byte)GLJournalAccountType.Creditor)
                        api.setCacheDirty(typeof(Creditor));
                }
                else
                    Documents = null;

                var r = api.PostInvoice(order, lines, Date, InvoiceNumber, flags, InvoiceType, InvTransType, SendEmail, DocumentType, Emails, OnlyToThisEmail, GLTransType, Documents, AdditionalOrders, AdditionalPayments, DocumentRef);
                if(api.hasEventHandler)
                    api.callEvent(r, this);
                return r;
            }
        }
    }
}
#pragma warning restore 1591
