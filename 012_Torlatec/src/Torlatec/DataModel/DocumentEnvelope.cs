/*
 * Lightweight copy of a Document's row id, file extension, content type and text, streamed without
 * a company id. Save version 2 appends the content type after the text. Loading a version-1 stream
 * leaves _Content at whatever value it already held.
 */
using System;
using Torlatec.Common;

namespace Torlatec.DataModel
{
    public class DocumentEnvelope : TorlatecStreamableEntity
    {
        int _RowId;
        public FileextensionsTypes _Fileextension;
        public ContentTypes       _Content;
        public string             _Text;

        public DocumentEnvelope()
        {
        }

        /// <summary>
        /// Copies four fields from the document; nothing else is carried.
        /// </summary>
        public DocumentEnvelope(Document doc)
        {
            _RowId          = doc.RowId;
            _Fileextension  = doc._Fileextension;
            _Content        = doc._Content;
            _Text           = doc._Text;
        }

        public int RowId { get { return _RowId; } set { _RowId = value; } }

        /// <summary>
        /// Equal when either side has a nonzero row id and the ids match. Otherwise the result
        /// falls back to reference identity.
        /// </summary>
        public override bool Equals(object obj)
        {
            var a = obj as DocumentEnvelope;
            if (a != null && (a._RowId != 0 || _RowId != 0))
                return (_RowId == a._RowId);
            return (object)this == (object)a;
        }

        public override int GetHashCode()
        {
            return _RowId;
        }


        public Type BaseEntityType()
        {
            return typeof(DocumentEnvelope);
        }

        public int Version(int ClientAPIVersion)
        {
            return 2;
        }

        public int ClassId()
        {
            return 166;
        }
        /// <summary>
        /// The content type is written last, matching the version-2 read in loadFields.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.writeNum(_RowId);
            w.writeByte((byte)_Fileextension);
            w.write(_Text);
            w.writeByte((byte)_Content);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            if (SavedWithVersion > 2)
                VersionException.Exit(this, SavedWithVersion);
            _RowId = (int) r.readNum();
            _Fileextension = (FileextensionsTypes)r.readByte();
            _Text = r.readString();
            // Version 1 streams end after the text, so the byte is read only from version 2.
            if (SavedWithVersion >= 2)
                _Content = (ContentTypes)r.readByte();
        }
    }
}
