using System;
using Torlatec.Common;
using Torlatec.DataModel;
using ZenmeTor.GeneralLedger;

namespace ZenmeTor.DebtorCreditor
{
    /// <summary>
    /// The types the reader builds for the invoice and its item lines (handed on as clientParm).
    /// </summary>
    public class InvoiceTypes
    {
        public Type DCInvoiceType;
        public Type InvTransType;
    }

    /// <summary>
    /// Result of posting an invoice: the ledger result, and on success the posted invoice and its
    /// item transactions (a simulation carries its ledger lines in ledgerRes instead).
    /// </summary>
    public class InvoicePostingResult : TorlatecStreamableEntity
    {
        public PostingResult ledgerRes = new PostingResult();
        public DCInvoice Header;
        public InvTrans[] Lines;
        /// <summary>Set when posting deleted the order it invoiced.</summary>
        public bool OrderDeleted;

        public ErrorCodes Err { get { return ledgerRes.Err; } }

        public int Version(int ClientAPIVersion) { return ledgerRes.Version(ClientAPIVersion); }
        public int ClassId() { return 116; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            ledgerRes.saveFields(w, SaveVersion);
            w.write(Header != null);
            if (Header != null)
            {
                w.ToStream(Header);
                w.ToStream(Lines);
                w.write(OrderDeleted);
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            ledgerRes.loadFields(r, SavedWithVersion);
            if (ledgerRes.Err == 0 && r.readBoolean())
            {
                var types = r.clientParm as InvoiceTypes;
                Header = (DCInvoice)Activator.CreateInstance(types?.DCInvoiceType ?? typeof(DebtorInvoice));
                r.ToObject(Header);
                Lines = (InvTrans[])r.ToArray(types?.InvTransType ?? typeof(InvTrans));
                OrderDeleted = r.readBoolean();
            }
        }
    }
}
