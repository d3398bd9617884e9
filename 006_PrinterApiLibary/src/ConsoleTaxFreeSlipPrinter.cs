/*
 * Writes a tax-free slip's upper and lower totals and VAT amounts to the console, and marks paper
 * cuts with dashed lines. The constructor hands all amounts, the invoice and its lines to the base
 * TaxFreeSlipPrinter, and Print reads the totals back from base fields.
 */
using PrinterApiLibary;
using Torlatec.ClientTools.DataModel;
using System;
using System.Collections.Generic;

namespace PrinterApiLibary
{
    public class ConsoleTaxFreeSlipPrinter : TaxFreeSlipPrinter
    {
        public override bool Print()
        {
            Console.WriteLine(
                $"Lower: {_totalLower} VAT: {_vatLower} \n" +
                $"Upper: {_totalUpper} VAT {_vatUpper}");
            // Nothing is checked first, so every call that gets here reports success.
            return true;
        }

        public override void Cut(PaperCutTypes paperCut)
        {
            // Any cut type other than Full or Partial writes nothing.
            switch (paperCut)
            {
                case PaperCutTypes.Full: Console.WriteLine("----------FullPaperCut----------"); break;
                case PaperCutTypes.Partial: Console.WriteLine("----------PartPaperCut"); break;
            }
        }
        /// <summary>
        /// All six arguments go to the base unchanged, in the same order.
        /// </summary>
        public ConsoleTaxFreeSlipPrinter(
            double totalUpper,
            double vatUpper,
            double totalLower,
            double vatLower,
            DebtorInvoiceClient invoice,
            IEnumerable<DebtorInvoiceLines> lines) : base(
                totalUpper,
                vatUpper,
                totalLower,
                vatLower,
                invoice,
                lines)
        { }
    }
}
