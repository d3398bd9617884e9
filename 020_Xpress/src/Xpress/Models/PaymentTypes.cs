/*
 * Payment methods with explicit numbers 0 to 14, so reordering members would not change their
 * stored values.
 */
using Torlatec.DataModel;

namespace Xpress.Models
{
    public enum PaymentTypes
    {
        Billing = 0,
        Cash = 1,
        CreditCard = 2,
        DebitCard = 3,
        GiftCard = 4,
        Remainder = 5,
        CreditNote = 6,
        Talvono = 7,
        Pei = 8,
        Millifaera = 9,
        MillifaeraErlend = 10,
        Gift2Wallet = 11,
        Unknown = 12,
        Kortalan = 13,
        Account = 14
    }
}
