/*
 * Turns the additional data of a finished card payment into a TransactionReply, the reply the slip
 * and sale-recording flow already reads. The single static method copies fields one to one,
 * choosing the type name from the refund flag and building the two masked card numbers.
 */
using System;
using VerifoneApi.PointResources;

namespace AdyenApi
{
    /// <summary>Puts a payment's additional data into the reply that the Verifone flow (slip, PosiTrans) reads.</summary>
    public static class VerifoneMapper
    {
        /// <summary>
        /// The masked numbers come from cardBin and cardSummary: with cardBin "123456" and
        /// cardSummary "9876", CardNumber is "**** **** **** 9876" and CardNumberMasked
        /// "123456******9876". The terminal id fills both terminal fields and the currency both
        /// currency fields.
        /// </summary>
        public static TransactionReply ToTransactionReply(Additionaldata a, bool refund) => new TransactionReply
        {
            TransactionTypeName = refund ? "REFUND" : "SALE",
            Amount = Convert.ToInt32(a.authorisedAmountValue),
            CurrencyCode = a.authorisedAmountCurrency,
            CurrencyAlpha = a.authorisedAmountCurrency,
            AuthorizationNumber = a.authCode,
            Stan = a.pspReference,
            StoreTerminalNr = a.transactionReferenceNumber,
            TerminalID = a.tid,
            TerminalNumber = a.tid,
            CardAcceptorID = a.mid,
            TransactionInfo = a.merchantReference,
            CardProductName = a.applicationLabel,
            CardType = a.cardType,
            CardNumber = "**** **** **** " + a.cardSummary,
            CardNumberMasked = a.cardBin + "******" + a.cardSummary,
            Cvm = a.cardHolderVerificationMethodResults,
            EmvAppId = a.AID,
            EmvTransCert = a.tc,
            Date = a.txdate,
            Time = a.txtime,
        };
    }
}
