namespace FromXSDFile.OIOUBL.ExportImport
{
    /// <summary>
    /// An invoice or credit note document (InvoiceDocument).
    /// </summary>
    public interface IInvoiceDocument : IDocument
    {
    }
}
