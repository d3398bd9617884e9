/*
 * Abstract base that leaves printing and paper cutting to concrete subclasses.
 */
namespace PrinterApiLibary
{
    public abstract class DocumentPrinter : IPrinter
    {
        public abstract bool Print();
        public abstract void Cut(PaperCutTypes paperCut);
    }
}
