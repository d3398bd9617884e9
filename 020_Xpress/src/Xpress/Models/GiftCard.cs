using System;
using Torlatec.DataModel;

namespace Xpress.Models
{
    /// <summary>A gift card sold on the till, a row of the user table GiftCard keyed by its number (ID).</summary>
    public class GiftCard : NamedUserTable
    {
        public string ID { get => _KeyStr; set { _KeyStr = value; NotifyPropertyChanged("ID"); } }
        public long Amount { get => GetUserFieldInt64("Amount"); set { SetUserFieldInt64("Amount", value); NotifyPropertyChanged("Amount"); } }
        public DateTime IssuedDate { get => GetUserFieldDateTime("IssuedDate"); set { SetUserFieldDateTime("IssuedDate", value); NotifyPropertyChanged("IssuedDate"); } }
        public DateTime ExpireDate { get => GetUserFieldDateTime("ExpireDate"); set { SetUserFieldDateTime("ExpireDate", value); NotifyPropertyChanged("ExpireDate"); } }
        public DateTime LastUpdate { get => GetUserFieldDateTime("LastUpdate"); set { SetUserFieldDateTime("LastUpdate", value); NotifyPropertyChanged("LastUpdate"); } }
    }

    /// <summary>A credit note issued to a customer (by kennitala), a row of the user table CreditNote keyed by its number (ID).</summary>
    public class CreditNote : NamedUserTable
    {
        public string ID { get => _KeyStr; set { _KeyStr = value; NotifyPropertyChanged("ID"); } }
        public long Amount { get => GetUserFieldInt64("Amount"); set { SetUserFieldInt64("Amount", value); NotifyPropertyChanged("Amount"); } }
        public string Ssn { get => GetUserFieldString("Ssn"); set { SetUserFieldString("Ssn", value); NotifyPropertyChanged("Ssn"); } }
        public DateTime LastUpdated { get => GetUserFieldDateTime("LastUpdated"); set { SetUserFieldDateTime("LastUpdated", value); NotifyPropertyChanged("LastUpdated"); } }
    }

    /// <summary>
    /// The header the sale's payment records hang under (user table XpressPayment); the invoice
    /// keeps its key in the user field XpressPayment.
    /// </summary>
    public class XpressPayment : NamedUserTable
    {
    }

    /// <summary>A Gift2Wallet card sold in this sale, topped up once the invoice is posted.</summary>
    public class G2WCard
    {
        public string card_number;
        public DateTime expiry;
        public long amount;

        public G2WCard(string card_number, DateTime expiry, long amount)
        {
            this.card_number = card_number;
            this.expiry = expiry;
            this.amount = amount;
        }
    }
}
