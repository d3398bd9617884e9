/*
 * Prints a card payment receipt through one of two paths, picked when the object is built. If the
 * printer name read from DefaultPrinter.Name contains "-OPOS-", Print uses PrintCardReciept;
 * otherwise it uses a PrintDocument whose page handler is PrintCardReceiptPlanet.
 */
using ESC_POS_USB_NET.Printer;
using System.Drawing.Printing;

namespace PrinterApiLibary
{
	internal partial class PlanetPayReceiptPrinter : DocumentPrinter
	{
		protected readonly Printer _printer;
		private dynamic _paymentResult;
		private Torlatec.ClientTools.DataModel.CompanyClient _company;
		bool _cardHolder;
		private dynamic _storeInfo;
		private bool OPOS_prentun;
		/// <summary>
		/// This is read once, when the object is built.
		/// </summary>
		private string coolPrinter = DefaultPrinter.Name;

		public PlanetPayReceiptPrinter(Printer printer, object PaymentResult, Torlatec.ClientTools.DataModel.CompanyClient company, bool cardHolder, object storeInfo)
		{
			OPOS_prentun = false;
			// ToUpper makes the match ignore case, so a name like "x-opos-1" also selects this
			// path.
			if (coolPrinter.ToUpper().Contains("-OPOS-"))
			{
				OPOS_prentun = true;
			}
			_printer = printer;
			_company = company;
			_cardHolder = cardHolder;
			_paymentResult = PaymentResult;
			_storeInfo = storeInfo;
		}

		public override void Cut(PaperCutTypes paperCut)
		{
			switch (paperCut)
			{
				case PaperCutTypes.Full:
					_printer.FullPaperCut();
					// The queued cut is sent, then the buffer is cleared so the next receipt
					// starts empty.
					_printer.PrintDocument();
					_printer.Clear();
					break;
				case PaperCutTypes.Partial:
					_printer.PartialPaperCut();
					_printer.PrintDocument();
					_printer.Clear();
					break;
			}
		}

		public override bool Print()
		{
			if (OPOS_prentun)
			{
				try
				{
					Helpers.Globals.log4j.Log("Valitor coolPrinter=" + coolPrinter, XpressErrorLogger.LogLevel.debug, true);
					PrintCardReciept();
				}
				catch
				{
					// On this path any exception becomes a false result. The PrintDocument path
					// does not catch exceptions.
					return false;
				}
			}
			else
			{
				PrintDocument pd = new PrintDocument();
				PrinterSettings ps = new PrinterSettings();
				pd.PrintPage += PrintCardReceiptPlanet;

				pd.Print();
			}

			return true;
		}
	}
}
