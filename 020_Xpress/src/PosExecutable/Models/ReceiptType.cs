/*
 * Receipt output kinds; None is the default value zero.
 */
namespace PosExecutable.Models;

public enum ReceiptType
{
    None,
    Pdf,
    TaxFree,
    Receipt,
    ReceiptWithSsn,
    PrintPdf
}
