using Helpers;
using System.Drawing.Imaging;
using System.Text.Json;

namespace PrinterApiLibary
{
    partial class ValitorCardRecieptPrinter : DocumentPrinter
    {
    }
}
