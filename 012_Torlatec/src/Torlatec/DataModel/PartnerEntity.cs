/*
 * Holds the fields shared by the three partner kinds and streams them in one fixed order.
 * saveFields writes the Pid, name, country, flag byte, the linked partner and user ids, the
 * invoice fields and the two texts, and loadFields reads them back in the same order after
 * checking that the version is 1. The company id is not written; loading takes it from the reader.
 * Four booleans share the _Flags byte, and the subclass's __PType picks both the base entity type
 * and the class id.
 */
using System;
using System.ComponentModel;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// Common base of accountants (type 1), resellers (2) and distributors (3), keyed by the
    /// partner id (Pid).
    /// </summary>
    public abstract class Partner : TorlatecBaseEntity, IdKey, INotifyPropertyChanged
    {
        /// <summary>
        /// Not streamed; it is set from CustomReader.CompanyId when loading, or through the
        /// CompanyId property.
        /// </summary>
        int _CompanyId;
        byte _Flags;
        public int _Pid;
        public string _Name;
        public CountryCode _CountryId;
        public int _Belongs2Pid;
        public int _Belongs2Distributor;
        public int _MasterPid;
        public int _ResellerPid;
        public int _OwnerUid;
        public int _InvoiceCompanyId;
        public int _NextInvoice;
        public string _DebitorAccountIfBlank;
        public string _InvoiceMessage;

        public abstract byte __PType();
        public int Pid { get { return _Pid; } }
        /// <summary>
        /// Each flag property clears its own bit and sets it again from value, leaving the other
        /// bits alone: with _Flags 5 (bits 0 and 2), setting _PayAsStandard true gives (5 &amp; ~2)
        /// | 2 = 7.
        /// </summary>
        public bool _AutoDeactivate { get { return (_Flags & 1) != 0; } set { _Flags = (byte)((_Flags & ~1) | (value ? 1 : 0)); } }
        public bool _PayAsStandard { get { return (_Flags & 2) != 0; } set { _Flags = (byte)((_Flags & ~2) | (value ? 2 : 0)); } }
        public bool HasNotes { get { return (_Flags & 4) != 0; } set { _Flags = (byte)((_Flags & ~4) | (value ? 4 : 0)); } }
        public bool HasDocs { get { return (_Flags & 8) != 0; } set { _Flags = (byte)((_Flags & ~8) | (value ? 8 : 0)); } }

        public int CompanyId { get { return _CompanyId; } set { _CompanyId = value; } }
        /// <summary>
        /// RowId and Pid are the same field, so setting RowId changes the key.
        /// </summary>
        public int RowId { get { return _Pid; } set { _Pid = value; } }
        public string KeyStr { get { return NumberConvert.ToStringNull(_Pid); } set { _Pid = (int)NumberConvert.ToInt(value); } }
        public string KeyName { get { return _Name; } }
        public string PropertyOfKeyStr { get { return "Pid"; } }
        public DateTime UpdatedAt { get; set; }
        public object Attachment { get; set; }

        /// <summary>
        /// The subclasses name their own type; the switch keeps the interface mapping on it.
        /// </summary>
        public Type BaseEntityType() { switch (__PType()) { case 1: return typeof(Accountant); case 2: return typeof(Reseller); default: return typeof(Distributor); } }
        /// <summary>
        /// Types 1, 2 and 3 give class ids 304, 305 and 306. A type outside 1 to 3 still shifts the
        /// id, while BaseEntityType falls back to Distributor.
        /// </summary>
        public int ClassId() { return 303 + __PType(); }
        public int Version(int ClientAPIVersion) { return 1; }

        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // The write order here must match loadFields field for field, so a field added in one
            // needs the same place in the other.
            w.writeNum(_Pid);
            w.write(_Name);
            // The country code goes as a single byte and comes back through a byte read cast to
            // CountryCode.
            w.writeByte((byte)_CountryId);
            w.writeByte(_Flags);
            w.writeNum(_Belongs2Pid);
            w.writeNum(_Belongs2Distributor);
            w.writeNum(_MasterPid);
            w.writeNum(_ResellerPid);
            w.writeNum(_OwnerUid);
            w.writeNum(_InvoiceCompanyId);
            w.writeNum(_NextInvoice);
            w.write(_DebitorAccountIfBlank);
            w.write(_InvoiceMessage);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Any saved version other than 1 goes to VersionException.Exit before any field is
            // read.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            _CompanyId = r.CompanyId;
            _Pid = (int)r.readNum();
            _Name = r.readString();
            _CountryId = (CountryCode)r.readByte();
            _Flags = r.readByte();
            _Belongs2Pid = (int)r.readNum();
            _Belongs2Distributor = (int)r.readNum();
            _MasterPid = (int)r.readNum();
            _ResellerPid = (int)r.readNum();
            _OwnerUid = (int)r.readNum();
            _InvoiceCompanyId = (int)r.readNum();
            _NextInvoice = (int)r.readNum();
            _DebitorAccountIfBlank = r.readString();
            _InvoiceMessage = r.readString();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName) { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)); }
    }
}
