/*
 * Printer contract: Print returns a success flag, and Cut takes a PaperCutTypes value.
 */
namespace PrinterApiLibary;

public interface IPrinter
{
    bool Print();
    void Cut(PaperCutTypes paperCut);
}
