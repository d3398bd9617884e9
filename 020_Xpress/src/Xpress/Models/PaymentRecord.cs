using System;
using PrinterApiLibary;
using Torlatec.Common;

namespace Xpress.Models
{
    /// <summary>
    /// One payment of the sale, as the till works with it: the stored transaction row
    /// (ElvelixTransaction) read with typed payment type and currency. Once the invoice posts, the
    /// records are stored under the sale's XpressPayment header.
    /// </summary>
    public class PaymentRecord : ElvelixTransaction
    {
        public new PaymentTypes PaymentType
        {
            get => Enum.TryParse(base.PaymentType, out PaymentTypes type) ? type : PaymentTypes.Unknown;
            set => base.PaymentType = value.ToString();
        }

        public Currencies Currency { get => (Currencies)_Currency; set => _Currency = (int)value; }
        public string _Currencies => Currencies;
        public double _CurrAmount => CurrAmount;
        public string _Employee { get => Employee; set => Employee = value; }

        /// <summary>The card brand of a Gift2Wallet payment; it picks the account the payment is booked to.</summary>
        public string G2WBrand { get; set; }

        /// <summary>The record as the stored transaction row, the form the receipt printer reads.</summary>
        public ElvelixTransaction GetBaseClassFormat() => this;
    }
}
