namespace FromXSDFile.OIOUBL.ExportImport
{
    /// <summary>
    /// Undefined is first, so a default-initialised value means "not set", not false.
    /// </summary>
    public enum CopyIndicator
    {
        Undefined,
        True,
        False,
        None = Undefined
    }

    /// <summary>
    /// There is no zero member, so a default DocumentType is not a named value.
    /// </summary>
    public enum DocumentType
    {
        Invoice = 1
    }

    public interface IDocument
    {
        /// <summary>Gets the type of the document currently instantiated with this object.</summary>
        DocumentType DocumentType { get; }
        /// <summary>Gets the profile being currently instantiated with this object.</summary>
        Profile Profile { get; }
        /// <summary>Writes the document to a stream.</summary>
        /// <param name="stream">Stream to which the document will be written.</param>
        void ToStream(System.IO.Stream stream);
    }

    /// <summary>
    /// Starts at 1, so a default Profile is not a named value.
    /// </summary>
    public enum Profile
    {
        /// <summary>Refers to NES UBL profile 5, version 2.0.</summary>
        NES_UBL_PROFILE5_VER20 = 1
    }
}
