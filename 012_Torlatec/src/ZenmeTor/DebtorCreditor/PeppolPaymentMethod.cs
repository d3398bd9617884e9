/*
 * Byte-backed payment methods; four names share the value 30.
 */
namespace ZenmeTor.DebtorCreditor
{
    public enum PeppolPaymentMethod : byte
    {
        None = 0,
        BankGiro = 30,
        PlusGiro = 30,
        BBAN = 30,
        BBANKidNo = 30,
        IBAN = 31,
    }
}
