/*
 * Three cut options for IPrinter.Cut, one of them None.
 */
namespace PrinterApiLibary;

public enum PaperCutTypes
{
    Full,
    Partial,
    None
}
