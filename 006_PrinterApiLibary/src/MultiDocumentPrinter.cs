/*
 * Groups several printers behind IPrinter: Print runs each in sequence and returns true whatever
 * they return, while a cut goes only to the last printer, which throws if the sequence is empty.
 */
using Helpers;
using System.Collections.Generic;
using System.Linq;
using Torlatec.ClientTools.DataModel;

namespace PrinterApiLibary
{
    public class MultiDocumentPrinter : IPrinter
    {
        internal IEnumerable<IPrinter> documents;
        public bool Print()
        {
            foreach (IPrinter printer in documents)
            {
                printer.Print();
            }

            return true;

        }

        public void Cut(PaperCutTypes paperCut)
        {
            documents.Last().Cut(paperCut);
        }

        public MultiDocumentPrinter(IEnumerable<IPrinter> documents)
        {

            this.documents = documents;

        }
    }
}
