/*
 * Declares a receipt-building contract for ESC/POS-style printers: append text or raw bytes, set
 * alignment and text modes, add separators or images, then initialize, print, cut or clear the
 * content.
 */
using ZenmeTor.System;

namespace PrinterApiLibary
{
    public interface IEscPosPrinter
    {
        void Append(string text);
        void Append(byte[] data);
        void NewLine();
        void NewLines(int count);
        void AlignLeft();
        void AlignCenter();
        void AlignRight();

        void BoldMode(bool on);
        void CondensedMode(bool on);
        void DoubleWidth2();
        void DoubleHeight();
        void NormalWidth();

        void Separator();
        void FullPaperCut();
        void PartialPaperCut();
        void InitializePrint();
        void PrintDocument();
        void PrintImageBase64(string base64Data);
        void Clear();
    }
}
