/*
 * Defines client-side records for attachments (UserDocsClient) and notes (UserNotesClient). Each
 * record belongs to one row of another table, chosen by TableId and TableRowId; the file also
 * holds note label texts and a newest-first note comparer. Both records resolve the owning table's
 * Type lazily from company and table id. They then read that row's KeyStr and KeyName from the
 * company cache, or force-load the row for IdKey types. Setting KeyStr resolves a typed key and
 * rebinds the record through SetMaster. Timed values are held in UTC, and typed reporting
 * properties return the owner only when TableId matches their layout type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Torlatec.Common;
using System.ComponentModel;
using Torlatec.DataModel;
using Torlatec.Common.Utility;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.DataModel
{
    /// <summary>
    /// Attachment record that exposes the base record's underscore fields as bindable, labelled
    /// properties and raises its own PropertyChanged events.
    /// </summary>
    [ClientTable(LabelKey = "Attachments")]
    public class UserDocsClient : TableAddOnData, INotifyPropertyChanged 
    {
        /// <summary>
        /// Computes the owning Type from _CompanyId and _TableId and keeps it in _reftype; because
        /// of the ?? a null result is looked up again on the next read, while a non-null one is
        /// reused.
        /// </summary>
        public Type RefType { get { return _reftype ?? (_reftype = Global.ClassId2BaseType(_CompanyId, _TableId)); } }
       
        /// <summary>
        /// One of three [Key] properties here, together with TableRowId and RowId; the setter
        /// raises TableId so bindings refresh.
        /// </summary>
        [Display(Name="TableId", ResourceType=typeof(UserDocsClientText)), Key]
        public int TableId 
        {
            get { return _TableId; }
            set 
            {
                _TableId = value; 
                NotifyPropertyChanged("TableId");
            }
        }
        
        /// <summary>
        /// Row id of the owning record inside the table chosen by TableId; KeyStr, KeyName and
        /// every reporting reference below look the owner up by this value.
        /// </summary>
        [Key]
        public int TableRowId
        {
            get { return _TableRowId; }
            set
            {
                _TableRowId = value;
            }
        }

        [Display(Name = "RowId", ResourceType = typeof(VouchersClientText)), Key]
        public int RowId
        {
            get { return _RowId; }
            set
            {
                _RowId = value;
                NotifyPropertyChanged("RowId");
            }
        }
        [Display(Name="KeyStr", ResourceType=typeof(UserDocsClientText))]
        public string KeyStr 
        { 
            // Looks up the table type, then the company, then that company's cache for the type.
            // When a cache exists, its answer is final, even null for a row it does not hold. Only
            // when there is no cache, and only for types implementing IdKey, is the row
            // force-loaded.
            get 
            {
                var t = RefType;
                if (t != null)
                {
                    var comp = Company.Get(CompanyId);
                    if (comp != null)
                    {
                        var cache = comp.GetCache(t);
                        if (cache != null)
                            return cache.Get(TableRowId)?.KeyStr;
                        // Load data from server if not already loaded
                        if (t.GetInterfaces().Any(q => q == typeof(IdKey)) == true)
                            return ClientHelper.GetRefForceLoad(_CompanyId, t, TableRowId)?.KeyStr;
                    }
                }
                // Reached when the type or company cannot be resolved, or when there is no cache
                // and the type does not implement IdKey.
                return null;
            }
            set
            {
                // An unset (zero) _CompanyId is replaced by the global company id first, so GetRef
                // below and later reads use that company.
                if (_CompanyId == 0)
                    _CompanyId = Company.GetGlobalCompanyId();
                Type t = RefType;
                if (t != null)
                {
                    // Turns the typed key string into an entity of the owning type; when nothing
                    // matches, val is null and the record is left untouched.
                    var val = ClientHelper.GetRef(_CompanyId, t, value);
                    if (val != null)
                    {
                        // _TableId is captured before SetMaster so that KeyStr is announced only
                        // when that call moved the record to a different table.
                        int curTable = _TableId;
                        SetMaster((TorlatecBaseEntity)val);
                        if (curTable != _TableId)
                            NotifyPropertyChanged("KeyStr");
                    }
                }
            }
        }

        [Display(Name = "KeyName", ResourceType = typeof(UserDocsClientText))]
        public string KeyName
        {
            // Same lookup path as the KeyStr getter, returning the owning row's KeyName instead;
            // it has no setter, so it changes only through KeyStr or the id properties.
            get
            {
                var t = RefType;
                if (t != null)
                {
                    var comp = Company.Get(CompanyId);
                    if (comp != null)
                    {
                        var cache = comp.GetCache(t);
                        if (cache != null)
                            return cache.Get(TableRowId)?.KeyName;
                        // Load data from server if not already loaded
                        if (t.GetInterfaces().Any(q => q == typeof(IdKey)) == true)
                            return ClientHelper.GetRefForceLoad(_CompanyId, t, TableRowId)?.KeyName;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Name of the resolved owning type, or null when no type is found for this company and
        /// table id.
        /// </summary>
        [Display(Name="Table", ResourceType=typeof(UserDocsClientText))]
        public string TableReference { get { return RefType?.Name; } }

        [Display(Name="CreateDate", ResourceType=typeof(UserDocsClientText))]
        public DateTime Created 
        {
            // A value whose time of day is exactly midnight is treated as date-only and returned
            // unchanged; any other value is held in UTC and shown in local time.
            get { return _Created.TimeOfDay == TimeSpan.Zero ? _Created : _Created.ToLocalTime(); }
            set 
            { 
                // Example: a value at 14:30 local is stored as its UTC equivalent and read back as
                // 14:30. A value at exactly 00:00 is stored and returned as is, with no offset
                // applied.
                if (value.TimeOfDay != TimeSpan.Zero) //always convert 
                    _Created = value.ToUniversalTime();
                else
                    _Created = value;
                NotifyPropertyChanged("Created");
            }
        }
        
        
        [Display(Name="UserName", ResourceType=typeof(UserDocsClientText))]    
        public string UserName { get { return _UserName; } }
        
        [Display(Name="UserId", ResourceType=typeof(UserDocsClientText))]
        public int UserId { get { return _Uid; } }
        

        /// <summary>
        /// Raw document bytes; SizeKB and DocumentGuid further down are read-only base fields and
        /// are not computed from this array here.
        /// </summary>
        [Display(Name="UserDocument", ResourceType=typeof(UserDocsClientText))]
        public byte[] UserDocument
        {
            get { return this._Data; }
            set
            {
                _Data = value;
                NotifyPropertyChanged("UserDocument");
            }
        }
        
        /// <summary>
        /// Limited to 100 characters by the StringLength attribute; the setter itself does not trim
        /// or check the length.
        /// </summary>
        [StringLength(100)]
        [Display(Name="Text", ResourceType=typeof(UserDocsClientText))]
        public string Text 
        {
            get { return _Text; }
            set 
            { 
                _Text = value; 
                NotifyPropertyChanged("Text"); 
            }
        }

        [Display(Name= "DocumentType", ResourceType=typeof(UserDocsClientText))]
        public FileextensionsTypes DocumentType
        {
            get { return _DocumentType; }
            set
            {
                _DocumentType = value;
                NotifyPropertyChanged("DocumentType");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(AttachmentGroup))]
        [Display(Name ="Group", ResourceType = typeof(DCGroupText))]
        public string Group
        {
            get { return _Group; }
            set
            {
                // GroupName is derived from _Group, so both names are raised and any view showing
                // the resolved group name refreshes too.
                _Group = value;
                NotifyPropertyChanged("Group");
                NotifyPropertyChanged("GroupName");
            }
        }

        [Display(Name = "GroupName", ResourceType = typeof(DCOrderGroupText))]
        [NoSQL]
        public string GroupName { get { return ClientHelper.GetName(_CompanyId, typeof(AttachmentGroup), _Group); } }

        /// <summary>
        /// The flags Invoice, Offer, Confirmation, PackNote, Requisition, SaveOnInvoice and
        /// PurchaseOrder only store their value; unlike Text or Url, their setters raise no
        /// PropertyChanged.
        /// </summary>
        [Display(Name= "Invoice", ResourceType=typeof(UserDocsClientText))]
        public bool Invoice
        {
            get { return _Invoice; }
            set
            {
                _Invoice = value;
            }
        }

        [Display(Name ="Offer", ResourceType = typeof(UserDocsClientText))]
        public bool Offer
        {
            get { return _Offer; }
            set
            {
                _Offer = value;
            }
        }

        [Display(Name = "Confirmation", ResourceType = typeof(UserDocsClientText))]
        public bool Confirmation 
        { 
            get { return _Confirmation; }
            set
            {
                _Confirmation = value;
            }
        }

        [Display(Name = "PackNote", ResourceType = typeof(UserDocsClientText))]
        public bool PackNote 
        {
            get { return this._PackNote; }
            set
            {
                _PackNote = value;
            }
        }

        [Display(Name = "Requisition", ResourceType = typeof(UserDocsClientText))]
        public bool Requisition 
        {
            get { return _Requisition; }
            set
            {
                _Requisition = value;
            }
        }

        [Display(Name = "Url", ResourceType = typeof(UserDocsClientText))]
        public string Url
        {
            get { return _Url; }
            set 
            {
                _Url = value;
                NotifyPropertyChanged("Url");
            }
        }

        [Display(Name = "SaveOnInvoice", ResourceType = typeof(UserDocsClientText))]
        public bool SaveOnInvoice
        {
            get { return _SaveOnInvoice; }
            set 
            {
                _SaveOnInvoice = value;
            }
        }

        [Display(Name = "PurchaseOrder", ResourceType = typeof(DCOrderText))]
        public bool PurchaseOrder
        {
            get { return _PurchaseOrder; }
            set
            {
                _PurchaseOrder = value;
            }
        }

        [Display(Name = "UpdatedAt", ResourceType = typeof(DCOrderText))]
        public DateTime UpdatedAt
        {
            // DateTime.MinValue marks an unset timestamp and is returned as is, so the local
            // offset never shifts it; any other value is converted to local time.
            get { return _UpdatedAt == DateTime.MinValue ? DateTime.MinValue : _UpdatedAt.ToLocalTime(); }
        }

        /// <summary>
        /// Size and guid come straight from base fields and have no setters here.
        /// </summary>
        [Display(Name= "Size", ResourceType =typeof(VouchersClientText))]
        public int SizeKB{ get { return _SizeKB; } }

        [Display(Name = "DocumentGuid", ResourceType = typeof(VouchersClientText))]
        public Guid DocumentGuid { get { return _DocumentGuid; } }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged only when a handler is attached; each notifying setter in this
        /// class goes through here with its own property name.
        /// </summary>
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the record itself rather than a separate object.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        [JsonIgnore]
        [Reporting()]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(_CompanyId); } }

        [JsonIgnore]
        [Reporting()]
        public CreditorClient Creditor
        {
            // Each reporting reference compares _TableId with its own CompanyLayoutType and
            // returns null on a mismatch. For example, with _TableId equal to
            // (int)CompanyLayoutType.Creditor, this fetches the creditor whose row id is
            // _TableRowId through GetRefClient.
            get { return _TableId == (int)CompanyLayoutType.Creditor ? ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Creditor), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public DebtorClient Debtor
        {
            get { return _TableId == (int)CompanyLayoutType.Debtor ? ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Debtor), _TableRowId) : null; }
        }
        [JsonIgnore]
        [Reporting()]
        public InvItemClient Item
        {
            get { return _TableId == (int)CompanyLayoutType.InvItem ? ClientHelper.GetRefClient<InvItemClient>(_CompanyId, typeof(InvItem), _TableRowId) : null; }
        }
        [JsonIgnore]
        [Reporting()]
        public EmployeeClient Employee
        {
            get { return _TableId == (int)CompanyLayoutType.Employee ? ClientHelper.GetRefClient<EmployeeClient>(_CompanyId, typeof(Employee), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public ContactClient Contact
        {
            get { return _TableId == (int)CompanyLayoutType.Contact ? ClientHelper.GetRefClient<ContactClient>(_CompanyId, typeof(Contact), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public CrmProspectClient Prospect
        {
            get { return _TableId == (int)CompanyLayoutType.CrmProspect ? ClientHelper.GetRefClient<CrmProspectClient>(_CompanyId, typeof(CrmProspect), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public ProjectClient Project
        {
            get { return _TableId == (int)CompanyLayoutType.Project ? ClientHelper.GetRefClient<ProjectClient>(_CompanyId, typeof(Project), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public GLAccountClient Account
        {
            get { return _TableId == (int)CompanyLayoutType.GLAccount ? ClientHelper.GetRefClient<GLAccountClient>(_CompanyId, typeof(GLAccount), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public DebtorOrderClient OrderRef
        {
            get { return _TableId == (int)CompanyLayoutType.DebtorOrder ? ClientHelper.GetRefClient<DebtorOrderClient>(_CompanyId, typeof(DebtorOrder), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public DebtorOfferClient OfferRef
        {
            get { return _TableId == (int)CompanyLayoutType.DebtorOffer ? ClientHelper.GetRefClient<DebtorOfferClient>(_CompanyId, typeof(DebtorOffer), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public CreditorOrderClient PurchaseRef
        {
            get { return _TableId == (int)CompanyLayoutType.CreditorOrder ? ClientHelper.GetRefClient<CreditorOrderClient>(_CompanyId, typeof(CreditorOrder), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public ProductionOrderClient ProductionRef
        {
            // Last of the typed references. Another owning table needs another property in this
            // same pattern, with a matching CompanyLayoutType, entity type and client type.
            get { return _TableId == (int)CompanyLayoutType.ProductionOrder ? ClientHelper.GetRefClient<ProductionOrderClient>(_CompanyId, typeof(ProductionOrder), _TableRowId) : null; }
        }

    }

    /// <summary>
    /// Localized labels named by UserNotesClient's Display attributes; each property calls
    /// Localization.lookup on every read, so the text follows the current language.
    /// </summary>
    public class UserNotesClientText
    {
        ///<summary>Translates to: "Brugernavn"</summary>
        public static string UserName { get { return Torlatec.ClientTools.Localization.lookup("UserName"); } }

        ///<summary>Translates to: "Oprettet dato"</summary>
        public static string CreateDate { get { return Torlatec.ClientTools.Localization.lookup("CreateDate"); } }

        ///<summary>Translates to: "Notater"</summary>
        public static string UserNote { get { return Torlatec.ClientTools.Localization.lookup("UserNotesInfo"); } }

        /// <summary>
        /// Reuses the "Mail" key as the label for the IsMailNote column.
        /// </summary>
        public static string IsMailNote { get { return Torlatec.ClientTools.Localization.lookup("Mail"); } }

    }
    public class SortNote : System.Collections.IComparer
    {
        public int Compare(object x, object y)
        {
            // Sorts notes newest first because x and y are swapped in DateTime.Compare. For
            // example, a note created at 12:00 compares before one created at 10:00. Both
            // arguments are cast to Note, so they must be Note instances.
            return DateTime.Compare(((Note)y)._Created, ((Note)x)._Created);
        }
    }


    /// <summary>
    /// Note record attached to a row of another table, with the same owner lookup as UserDocsClient
    /// plus mail fields; a stored token marks it as a mail note.
    /// </summary>
    [ClientTable(LabelKey = "UserNotesInfo")]
    public class UserNotesClient : Note, INotifyPropertyChanged
    {
        /// <summary>
        /// Same lazy owner-type resolution as UserDocsClient.RefType, cached in this record's own
        /// _reftype.
        /// </summary>
        public Type RefType { get { return _reftype ?? (_reftype = Global.ClassId2BaseType(_CompanyId, _TableId)); } }

        /// <summary>
        /// Here TableId, TableRowId and Created carry [Key]; Created takes the place of the RowId
        /// key used by attachments.
        /// </summary>
        [Display(Name = "TableId", ResourceType = typeof(UserDocsClientText)), Key]
        public int TableId
        {
            get { return _TableId; }
            set
            {
                _TableId = value;
                NotifyPropertyChanged("TableId");
            }
        }

        [Key]
        public int TableRowId
        {
            get { return _TableRowId; }
            set
            {
                _TableRowId = value;
            }
        }

        [Display(Name = "KeyStr", ResourceType = typeof(UserDocsClientText))]
        public string KeyStr
        {
            // Same cache-first, force-load-second lookup as UserDocsClient.KeyStr.
            get
            {
                var t = RefType;
                if (t != null)
                {
                    var comp = Company.Get(CompanyId);
                    if (comp != null)
                    {
                        var cache = comp.GetCache(t);
                        if (cache != null)
                            return cache.Get(TableRowId)?.KeyStr;
                        // Load data from server if not already loaded
                        if (t.GetInterfaces().Any(q => q == typeof(IdKey)) == true)
                            return ClientHelper.GetRefForceLoad(_CompanyId, t, TableRowId)?.KeyStr;
                    }
                }
                return null;
            }
            // Same steps as the attachment setter: default the company, resolve the key, rebind
            // through SetMaster, and notify KeyStr only if the table changed.
            set
            {
                if (_CompanyId == 0)
                    _CompanyId = Company.GetGlobalCompanyId();
                Type t = RefType;
                if (t != null)
                {
                    var val = ClientHelper.GetRef(_CompanyId, t, value);
                    if (val != null)
                    {
                        int curTable = _TableId;
                        SetMaster((TorlatecBaseEntity)val);
                        if (curTable != _TableId)
                            NotifyPropertyChanged("KeyStr");
                    }
                }
            }
        }

        [Display(Name = "KeyName", ResourceType = typeof(UserDocsClientText))]
        public string KeyName
        {
            get
            {
                var t = RefType;
                if (t != null)
                {
                    var comp = Company.Get(CompanyId);
                    if (comp != null)
                    {
                        var cache = comp.GetCache(t);
                        if (cache != null)
                            return cache.Get(TableRowId)?.KeyName;
                        // Load data from server if not already loaded
                        if (t.GetInterfaces().Any(q => q == typeof(IdKey)) == true)
                            return ClientHelper.GetRefForceLoad(_CompanyId, t, TableRowId)?.KeyName;
                    }
                }
                return null;
            }
        }

        [Display(Name = "Table", ResourceType = typeof(UserDocsClientText))]
        public string TableReference { get { return RefType?.Name; } }

        [Display(Name = "CreateDate", ResourceType = typeof(UserNotesClientText)), Key]
        public DateTime Created
        {
            // Same date-only rule as UserDocsClient.Created: midnight values stay as stored, and
            // other values are held in UTC.
            get { return _Created.TimeOfDay == TimeSpan.Zero ? _Created : _Created.ToLocalTime(); }
            set
            {
                if (value.TimeOfDay != TimeSpan.Zero) //always convert 
                    _Created = value.ToUniversalTime();
                else
                    _Created = value;
                NotifyPropertyChanged("Created");
            }
        }


        [Display(Name = "UserName", ResourceType = typeof(UserNotesClientText))]
        public string UserName { get { return _UserName; } }

        /// <summary>
        /// Note body, labelled with the UserNote text; unlike the attachment Text, it carries no
        /// StringLength limit.
        /// </summary>
        [Display(Name = "UserNote", ResourceType = typeof(UserNotesClientText))]
        public string Text
        {
            get { return this._Text; }
            set
            {
                _Text = value;
                NotifyPropertyChanged("Text");
            }
        }

        [ForeignKey(ForeignKeyTable = typeof(NoteGroup))]
        [Display(Name = "Group", ResourceType = typeof(DCGroupText))]
        public string Group
        {
            get { return _Group; }
            set
            {
                // GroupName is derived from _Group through NoteGroup, so it is raised as well.
                _Group = value;
                NotifyPropertyChanged("Group");
                NotifyPropertyChanged("GroupName");
            }
        }

        [Display(Name = "GroupName", ResourceType = typeof(DCOrderGroupText))]
        [NoSQL]
        public string GroupName { get { return ClientHelper.GetName(_CompanyId, typeof(NoteGroup), _Group); } }

        /// <summary>
        /// Subject and SendTo are each limited to 200 characters by StringLength.
        /// </summary>
        [StringLength(200)]
        [Display(Name = "EmailSubject", ResourceType = typeof(DebtorEmailSetupClientText))]
        public string Subject
        {
            get { return this._Subject; }
            set
            {
                _Subject = value;
                NotifyPropertyChanged("Subject");
            }
        }

        [StringLength(200)]
        [Display(Name = "SendTo", ResourceType = typeof(DebtorEmailSetupClientText))]
        public string SendTo
        {
            get { return _SendTo; }
            set
            {
                _SendTo = value;
                NotifyPropertyChanged("SendTo");
            }
        }

        /// <summary>
        /// True exactly when _Token holds bytes. The Token setter clears _Token for any string that
        /// is not 140 characters long, which turns this false.
        /// </summary>
        [Display(Name = "IsMailNote", ResourceType = typeof(UserNotesClientText))]
        public bool IsMailNote { get { return _Token != null; } }

        // Converts a 4-bit value to a hexadecimal character
        static int byte2char(int i)
        {
            // Token only calls this with x >> 4 or x & 0x0f, so the argument stays within 0..15
            // and the '?' branch is not reached from there.
            if (i <= 9)
                return i + 48; // return '0' - '9'
            if (i <= 16)
                return i + 55; // 55 + 10 = 65, return 'A' - 'F'
            return 63; // return '?', error
        }

        /// <summary>
        /// Inverse of byte2char for uppercase hex: '0'..'9' give 0..9 and 'A'..'F' give 10..15; any
        /// character above 'F', lowercase 'a'..'f' included, gives 0.
        /// </summary>
        static int char2byte(int i)
        {
            if (i <= '9')
                return i - 48;
            // Example: 'C' is 67, and 67 - 65 + 10 = 12.
            if (i <= 'F')
                return i - 65 + 10;
            return 0;
        }

        [StringLength(200)]
        [Display(Name ="Token")]
        public string Token
        {
            // Encodes the token bytes as uppercase hex, two characters per byte with the high
            // nibble first, so a 70-byte token gives 140 characters.
            get
            {
                if (_Token == null)
                    return null;
                var b = _Token;
                var s = new char[b.Length * 2];
                for (int i = 0; i < b.Length; i++)
                {
                    byte x = b[i];
                    // i << 1 is i * 2: byte 0xA3 at i = 1 writes 'A' to s[2] and '3' to s[3].
                    s[i << 1] = (char)byte2char(x >> 4);
                    s[(i << 1) + 1] = (char)(byte2char(x & 0x0f));
                }
                return new string(s);
            }
            set
            {
                // Only a string of exactly 140 characters is decoded, into 70 bytes; null or any
                // other length clears the token.
                if (value != null && value.Length == 140)
                {
                    var b = new byte[70];
                    // _Token points at the new array before it is filled; the loop then writes
                    // straight into that same array.
                    _Token = b;
                    // Each byte is rebuilt from a pair of characters, high nibble first: "A3"
                    // gives (10 << 4) + 3 = 163.
                    for (int i = 0; i < b.Length; i++)
                        b[i] = (byte)((char2byte(value[i << 1]) << 4) + (char2byte(value[(i << 1) + 1])));
                }
                else
                    _Token = null;
                // Raised on every set, whether the token was decoded or cleared.
                NotifyPropertyChanged("Token");
            }
        }


        /// <summary>
        /// Separate event and raiser for this class, in the same pattern as UserDocsClient: nothing
        /// is raised when no handler is attached.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns the record itself.
        /// </summary>
        public object CalculatedFields { get { return this; } }

        /// <summary>
        /// Company object for _CompanyId; like the references below, it is ignored by JSON
        /// serialization.
        /// </summary>
        [JsonIgnore]
        [Reporting()]
        public CompanyClient CompanyRef { get { return Global.CompanyRef(_CompanyId); } }

        [JsonIgnore]
        [Reporting()]
        public CreditorClient Creditor
        {
            // Same table-id gated lookups as in UserDocsClient, but this class offers only six
            // typed references, Creditor through Prospect.
            get { return _TableId == (int)CompanyLayoutType.Creditor ? ClientHelper.GetRefClient<CreditorClient>(_CompanyId, typeof(Creditor), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public DebtorClient Debtor
        {
            get { return _TableId == (int)CompanyLayoutType.Debtor ? ClientHelper.GetRefClient<DebtorClient>(_CompanyId, typeof(Debtor), _TableRowId) : null; }
        }
        [JsonIgnore]
        [Reporting()]
        public InvItemClient Item
        {
            get { return _TableId == (int)CompanyLayoutType.InvItem ? ClientHelper.GetRefClient<InvItemClient>(_CompanyId, typeof(InvItem), _TableRowId) : null; }
        }
        [JsonIgnore]
        [Reporting()]
        public EmployeeClient Employee
        {
            get { return _TableId == (int)CompanyLayoutType.Employee ? ClientHelper.GetRefClient<EmployeeClient>(_CompanyId, typeof(Employee), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public ContactClient Contact
        {
            get { return _TableId == (int)CompanyLayoutType.Contact ? ClientHelper.GetRefClient<ContactClient>(_CompanyId, typeof(Contact), _TableRowId) : null; }
        }

        [JsonIgnore]
        [Reporting()]
        public CrmProspectClient Prospect
        {
            // For a note on a CRM prospect (_TableId equal to (int)CompanyLayoutType.CrmProspect),
            // this returns that prospect, found by _TableRowId; otherwise it returns null.
            get { return _TableId == (int)CompanyLayoutType.CrmProspect ? ClientHelper.GetRefClient<CrmProspectClient>(_CompanyId, typeof(CrmProspect), _TableRowId) : null; }
        }
    }
}
