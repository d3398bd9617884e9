namespace VerifoneApi
{
    public enum TransType
    {
        SALE,
        REFUND,
        REVERSAL
    }

    /// <summary>Currencies by their ISO 4217 letters and number.</summary>
    public enum Iso4217CurrencyCode
    {
        DKK = 208,
        ISK = 352,
        NOK = 578,
        SEK = 752,
        GBP = 826,
        USD = 840,
        EUR = 978
    }
}
