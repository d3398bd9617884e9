/*
 * Holds one company's master record and also serves as the hub for that company's client-side
 * caches. Instances are registered in a static map keyed by row id through AddCompany and found by
 * Get, which tries the last-used company first; a newer instance for the same id takes over the
 * older one's caches. Table caches live in two maps, one keyed by entity type and one by
 * user-table id. Each entry carries either a finished SQLCache or a TaskCompletionSource for a
 * load in flight, so concurrent loaders share one query. Attachment bytes sit in a weakly
 * referenced document cache with optional batched reads, and feature switches are packed bits that
 * saveFields and loadFields stream in one matching order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using System.Reflection;
using Torlatec.ClientTools;
using Torlatec.Common;
using Torlatec.Common.User;
using Torlatec.ClientTools.Util;
using ZenmeTor.System;
using Torlatec.Common.Utility;
using Newtonsoft.Json;
using static Torlatec.Script.parser;
using Torlatec.ClientTools.DataModel;
using ZenmeTor.Service;


namespace Torlatec.DataModel
{
    /// <summary>
    /// Each instance is both the stored company row (the underscore fields) and the holder of that
    /// company's caches, user-field definitions and type maps; AddCompany and Copy move these
    /// between instances that share a row id.
    /// </summary>
    public class Company : IdKey, IRowId, ITableFieldData, TorlatecBaseEntity, TorlatecStreamableEntity
    {
        public object UserProps;
        public object UserTriggers;
        public byte[] Logo;
        public object ODataModel;
        internal bool LoadedInGetCompany;
        public CompanySettings Settings;
        public List<int> ControlAccessList;
        /// <summary>
        /// Static, so one instance is shared by all companies.
        /// </summary>
        public static DCInvoiceJournalSort journalSort;
        public DebtorInvoiceClient[] DebtorInvoicesArr;
        public DebtorInvoiceClient DebtorInvoice;
        public CreditorInvoiceClient[] CreditorInvoicesArr;
        public CreditorInvoiceClient CreditorInvoice;
        public IRowIdCache<DebtorInvoiceClient> DebtorInvoices;
        public IRowIdCache<CreditorInvoiceClient> CreditorInvoices;
        public IRowIdCache<ProductionPostedClient> ProductionsPosted;
        public IRowIdCache<GLDailyJournalPostedClient> GLPosted;
        #region Constructor

        /// <summary>
        /// Every instance gets its own empty type-keyed cache, which AddCompany may later swap for
        /// the cache of an earlier instance of the same company. The static registry is created on
        /// the first construction, so Get and AddCompany find it in place.
        /// </summary>
        public Company()
        {
            StandardTableCache = new Dictionary<Type, TableCache>();
            if (WfCompanies == null)
                Init(false);
        }
        #endregion

        #region Property

        /// <summary>
        /// Class id of company records; ClassId and UserFieldTableId return it, and it keys every
        /// user-field lookup together with the row id.
        /// </summary>
        public const int CLASSID = 1;
        /// <summary>
        /// Live user-field row; null until UserField builds it from _CustomFields or SetUserFields
        /// assigns one.
        /// </summary>
        TableFieldDataRow userFields;

        /// <summary>
        /// Bit 0 backs HasNotes and bit 1 HasDocs; saved only when non-zero, announced by bit 22 of
        /// the stream flags.
        /// </summary>
        byte AttachmentFlags;
        /// <summary>
        /// Filled from the byte that follows the name in the stream; saveFields always writes 123
        /// in that slot, and IdKey exposes it.
        /// </summary>
        byte _ident;

        public int Key { get { return _RowId; } }
        public string KeyName { get { return _Name; } }
        /// <summary>
        /// Always reads as null and ignores assignments.
        /// </summary>
        public object Attachment
        {
            get
            {
                return null;
            }
            set
            {
            }
        }

        /// <summary>
        /// Created empty on first read, so merely reading it makes HasPluginData true;
        /// SetPluginData replaces the dictionary outright, and passing null clears that state
        /// again.
        /// </summary>
        public Dictionary<string, object> PluginData
        {
            get
            {
                if (_FreePluginData == null)
                    _FreePluginData = new Dictionary<string, object>();
                return _FreePluginData;
            }
        }
        public void SetPluginData(Dictionary<string, object> value)
        {
            _FreePluginData = value;
        }
        public bool HasPluginData { get { return _FreePluginData != null; } }
        Dictionary<string, object> _FreePluginData;

        /// <summary>
        /// Set only from inside the assembly; the public properties below are read-only views of
        /// these three values.
        /// </summary>
        internal bool _HasADControl;
        internal Guid _ADClientId;
        internal Guid _ADTenantId;
        public bool HasADControl { get { return _HasADControl; } }
        public Guid ADClientId { get { return _ADClientId; } }
        public Guid ADTenantId { get { return _ADTenantId; } }

        /// <summary>
        /// Unique key and id of this record
        /// </summary>
        int _RowId;         // Primary key
        public int _OwnerUid;      // Uid of Owner
        public string _Name;       // Entity Name
        public string _Address1;   // Address 1
        public string _Address2;   // Address 2
        public string _Address3;   // Address 3
        public string _Id;         // Corporate ID
        public string _Duns;       // Dunn&Bradstreet ID
        public string _GLN;        // Global LocationNumber
        public string _ClientId;   // MasterCompany
        public string _EORI;       // Economic Operators Registration and Identification used for example for intracom deliveries
        /// <summary>
        /// Industry value Nace2
        /// </summary>
        public string _IndustryCode;
        /// <summary>
        /// Saved only when non-zero (stream bit 40) and reset to 0 by loadFields when the bit is
        /// clear.
        /// </summary>
        public long _MobilePay;
        public int _BackupFrom;     // CompanyId
        /// <summary>
        /// The one-argument saveFields writes this as the rights value; loadFields keeps the
        /// current value when the stream holds 0.
        /// </summary>
        private long _Rights;       // Access rights
        public CompanyTypeType _CompanyType;   // Type of company
        public byte _Country;       // Country of company
        /// <summary>
        /// Currency code byte; SameCurrency treats 0 as equal to it, and RoundTo100 and HasDecimals
        /// are derived from it.
        /// </summary>
        public byte _Currency;
        /// <summary>
        /// Saved only when non-zero, for full saves from format 16.
        /// </summary>
        public byte _GroupCurrency;
        public byte _VatPeriod;     // Settlement technique
        /// <summary>
        /// Invoices generated this month
        /// </summary>
        public byte _Invoices;
        /// <summary>
        /// Account flags
        /// </summary>
        private byte _FlagsAdmin;
        /// <summary>
        /// Feature bits; most properties below read a single bit, and many are inverted, so a
        /// cleared bit means the feature is on.
        /// </summary>
        private long _Flags;
        /// <summary>
        /// Second flag word for the properties from FirstInvoice to _AllowTransGUID; written in the
        /// stream header from format 14 and after the all-fields marker for formats 11 to 13.
        /// </summary>
        private long _Flags2;
        /// <summary>
        /// Third flag word, saved only from format 16; bit 20 also holds the high bit of
        /// _ConvertedFrom.
        /// </summary>
        private long _Flags3;
        public DateTime _Created;      // Date created
        public DateTime _Deleted;      // Date removed
        public DateTime _Deactivated;  // Date readonly
        /// <summary>
        /// Date of last invoice processing
        /// </summary>
        public DateTime _LastInvoice;
        /// <summary>
        /// Dimension 1 name
        /// </summary>
        public string _Dim1;
        /// <summary>
        /// Dimension 2 name
        /// </summary>
        public string _Dim2;
        /// <summary>
        /// Dimension 3 name
        /// </summary>
        public string _Dim3;
        /// <summary>
        /// Dimension 4 name
        /// </summary>
        public string _Dim4;
        /// <summary>
        /// Dimension 5 name
        /// </summary>
        public string _Dim5;
        public string _Director;       // Direktoer
        public string _Chairman;       // Bestyrelse
        public string _VatNumber;      // VAT number
        public string _CreditorIdNumber; // SEPA
        public string _Court;          // Giver's registration court
        public string _Www;            // Homepage
        public string _StartupUrl;            // Startup URL asp page
        public string _ForwardEmail;       // Emns forwarded mails are sent to
        public string _Email;          // e-mail
        public string _Fax;            // Fax
        public string _Phone;          // Telefon
        public string _NationalBank;   // National bank account
        public string _BankName;
        public string _SWIFT;
        public string _IBAN;           // IBAN
        public string _FIK;            // FIK number
        public string _Withholding;    // Withholding Group code
        public byte _FIKDebtorIdPart;  // Number of debtor with in FIK-sring
        public string _Variant1;
        public string _Variant2;
        public string _Variant3;
        public string _Variant4;
        public string _Variant5;
        public int _Accountant;
        public int _Accountant2;
        public int _TransInYear;       // Max "transactions in year"
        /// <summary>
        /// Packed user-field values as last read from the stream; UserField turns them into a
        /// TableFieldDataRow on first use, and saveFields writes that live row instead when one
        /// exists.
        /// </summary>
        private byte[] _CustomFields;
        public List<UserMenu> userMenuDefs;
        public DateTime _LastPosting;
        public DateTime _LastBanking;
        public DateTime _LastOpen;
        public int _NInbox;
        public int _NJournal;
        public string _BrandGroup;
        public string _CategoryGroup;
        public int SQLdb;    // set this in read and only used by Linq
        public string XmlMenu;
        /// <summary>
        /// Menu and permission bits read by the Show*, Hide* and Allow* properties; the Show* bits
        /// are inverted, so 0 shows every menu.
        /// </summary>
        public int menuFlags;
        /// <summary>
        /// User table headers; readers copy the reference into a local first so a concurrent
        /// reassignment cannot null it in the middle of a loop.
        /// </summary>
        public List<TableHeader> UserTables;

        /// <summary>
        /// Per-table name-sorted copies of the user-field arrays, filled lazily by
        /// GetUserFieldIndex and cleared whenever SetUserField installs new definitions.
        /// </summary>
        Common.SQLCacheTemplateRow<SortedFields> _sortedFields;
        /// <summary>
        /// Row keyed by table id that holds its fields sorted by name; the constructor sorts the
        /// array it receives in place, so callers hand it a clone.
        /// </summary>
        class SortedFields : IRowId
        {
            public readonly TableField[] Flds;
            public int RowId { get; set; }
            public SortedFields(int TableId, TableField[] Flds)
            {
                this.Flds = Flds;
                RowId = TableId;
                // Sorts with the shared static comparer; if SetUserField has not created it yet,
                // Array.Sort receives a null comparer and falls back to the default comparison.
                Array.Sort(Flds, sorter);
            }
        }
        /// <summary>
        /// Created by SetUserField and shared by every company.
        /// </summary>
        static sortTableField sorter;
        /// <summary>
        /// Orders fields by _Name with string.Compare, the same comparison the binary search in
        /// GetUserFieldIndex uses; the two must stay identical or lookups miss.
        /// </summary>
        class sortTableField : IComparer<TableField>
        {
            public int Compare(TableField x, TableField y)
            {
                return string.Compare(x._Name, y._Name);
            }
        }

        /// <summary>
        /// User-field definitions per table id, replaced as a whole by SetUserField and counted by
        /// CountUserFields.
        /// </summary>
        Dictionary<int, TableField[]> Fields;

        /// <summary>
        /// Key of the document cache. Equality uses only RowId and TableRowId; the other members
        /// carry the attachment's metadata as it was when the key was created, and
        /// AttachmentCacheGet copies them back on a hit.
        /// </summary>
        class GlobalRowId
        {
            public int RowId;
            public int TableRowId;
            public string Comments;
            public string UserName;
            public string Url;
            public DateTime Created;
            public bool IsEmpty;
            public FileextensionsTypes DocumentType;
            public GlobalRowId(TableAddOnData doc)
            {
                RowId = doc._RowId;
                DocumentType = doc._DocumentType;
                TableRowId = doc._TableRowId;
                Comments = doc._Text;
                UserName = doc._UserName;
                Url = doc._Url;
                Created = doc._Created;
                IsEmpty = doc.IsEmpty;
            }
            public override bool Equals(object obj)
            {
                var rec = (GlobalRowId)obj;
                return RowId == rec.RowId && TableRowId == rec.TableRowId;
            }
            /// <summary>
            /// Built from the same two ids as Equals, so equal keys hash alike; rows (3, 7) and (7,
            /// 3) both hash to 21 but still compare unequal.
            /// </summary>
            public override int GetHashCode()
            {
                return RowId * TableRowId;
            }
        }
        /// <summary>
        /// Created on first use through DocCache and handed to a newer instance of the same company
        /// by AddCompany. Values are weak references, so the cached bytes can be collected at any
        /// time.
        /// </summary>
        Dictionary<GlobalRowId, WeakReference> _docCache;
        /// <summary>
        /// Creates the dictionary lazily; the dictionary itself is the lock object for every cache
        /// operation and for the group-read state.
        /// </summary>
        Dictionary<GlobalRowId, WeakReference> DocCache
        {
            get { return _docCache = _docCache ?? (new Dictionary<GlobalRowId, WeakReference>()); }
        }
        /// <summary>
        /// Reads the field once so the null check and the lock use the same instance; does nothing
        /// when no cache exists yet.
        /// </summary>
        public void DocumentCacheClear()
        {
            var docCache = _docCache;
            if (docCache!=null)
                lock(docCache)
                    docCache.Clear();
        }
        /// <summary>
        /// Builds a key from the row's ids; only RowId and TableRowId decide which entry is
        /// removed.
        /// </summary>
        public void AttachmentCacheDelete(TableAddOnData p)
        {
            var docCache = _docCache;
            if (docCache!=null)
                lock(docCache)
                    docCache.Remove(new GlobalRowId(p));
        }
        /// <summary>
        /// Attachments waiting for the next batched read; non-null only from the first request of a
        /// batch until the delayed task takes the list.
        /// </summary>
        List<TableAddOnData> readList;
        /// <summary>
        /// The delayed batch read that every caller joining the current batch awaits; cleared
        /// together with readList.
        /// </summary>
        Task DelayTask;
        /// <summary>
        /// Fills p from the cache and returns true when the entry is usable. A hit copies the
        /// weakly held bytes, then scans the keys for the same ids to restore the metadata, because
        /// the dictionary does not return the stored key. The entry is usable when its bytes are
        /// still alive or p is empty or a web link; otherwise the collected entry is removed so the
        /// caller reloads.
        /// </summary>
        public bool AttachmentCacheGet(TableAddOnData p)
        {
            var docCache = _docCache;
            if (docCache!=null)
                lock (docCache)
            {
                WeakReference data;
                if (docCache.TryGetValue(new GlobalRowId(p), out data))
                {
                    var bytes = (byte[])data.Target;
                    p._Data = bytes;
                    // Linear scan over all keys; the matching key holds the metadata stored when
                    // the entry was first added.
                    foreach(var id in docCache.Keys)
                    {
                      if (id.RowId == p._RowId && id.TableRowId == p._TableRowId)
                      {
                         p._DocumentType = id.DocumentType;
                         p._Created = id.Created;
                         p._Text = id.Comments;
                         p._UserName = id.UserName;
                         p._Url = id.Url;
                         p.IsEmpty = id.IsEmpty;
                         break;
                      }
                    }
                    // Example: a non-empty file attachment whose bytes were collected leaves
                    // p._Data null here, so the entry is dropped and false is returned.
                    if (bytes!=null || p.IsEmpty || p.IsWebUrl)
                        return true;
                    else
                        docCache.Remove(new GlobalRowId(p));  // old reference was cleared, we shall try to reload
                }
            }
            return false;
        }

        /// <summary>
        /// Rows lacking either id are not cached, because such a key could not identify them. For
        /// an existing key only the weak target is replaced, so the metadata held in the key stays
        /// as it was when the entry was first added.
        /// </summary>
        public void AttachmentCacheSet(TableAddOnData p)
        {
            if (p._RowId == 0 || p._TableRowId == 0)
                return;

            var docCache = DocCache;
            lock (docCache)
            {
                if (docCache.TryGetValue(new GlobalRowId(p), out var data))
                {
                    data.Target = p._Data;
                    return;
                }
                docCache.Add(new GlobalRowId(p), new WeakReference(p._Data));
            }
        }

        /// <summary>
        /// Returns the byte arrays still alive at the moment of the scan; collected entries are
        /// skipped, not removed.
        /// </summary>
        public List<byte[]> AttachmentGetAll()
        {
            var result = new List<byte[]>();
            var docCache = _docCache;
            if (docCache != null)
            {
                foreach(var value in docCache.Values)
                {
                    var bytes = (byte[])value.Target;
                    if (bytes!=null)
                        result.Add(bytes);
                }
            }
            return result;
        }
        /// <summary>
        /// Loads the data of an attachment that has neither data nor url and is not known to be
        /// empty, then turns a non-web url into bytes, and caches the result. With groupRead,
        /// requests arriving within 50 ms are collected into one list and read by a single api.Read
        /// call, and every caller in the batch awaits the same delayed task.
        /// </summary>
        public async Task AttachmentLoad(TableAddOnData p, CrudAPI api, bool groupRead = false)
        {
            if (p._Data == null && p._Url == null && !p.IsEmpty)
            {
                ErrorCodes err;
                if (groupRead)
                {
                    var lockObj = DocCache;
                    Task wh = null;
                    // Under the cache lock each caller either joins the pending batch or starts a
                    // new one; readList and DelayTask change only inside this lock.
                    lock (lockObj)
                    {
                        if (readList != null)
                        {
                            readList.Add(p);
                            wh = DelayTask;
                        }
                        else
                        {
                            // The first request opens a batch with room for 20 entries; the list
                            // grows if more callers join.
                            readList = new List<TableAddOnData>(20) { p };
                            // After the 50 ms delay the continuation takes the list and clears
                            // both fields under the lock, so later requests open a fresh batch,
                            // then reads the whole list synchronously on the continuation's
                            // thread.
                            var task = Task.Delay(50).ContinueWith(e =>
                            {
                                List<TableAddOnData> lst;
                                lock (lockObj)
                                {
                                    lst = readList;
                                    readList = null;
                                    DelayTask = null;
                                }
                                // The api of the caller that opened the batch serves the whole
                                // batch; a new CrudAPI on the global session is created only when
                                // that caller passed none.
                                api = api ?? new CrudAPI(Session.GlobalSession, this);
                                api.Read(lst).GetAwaiter().GetResult();
                            });
                            DelayTask = task;
                            wh = task;
                        }
                    }
                    if (wh != null)
                    {
                        // Every caller in a batch reports success here; the outcome for each row
                        // is judged by the checks on p below.
                        await wh.ConfigureAwait(false);
                        err = ErrorCodes.Succes;
                    }
                    else
                    {
                        api = api ?? new CrudAPI(Session.GlobalSession, this);
                        err = await api.Read(p).ConfigureAwait(false);
                    }
                }
                else
                    err = await api.Read(p).ConfigureAwait(false);

                // A successful read that brought neither data nor url marks the row empty, so
                // later calls skip the server.
                if (err == 0 && p._Data == null && p._Url == null)
                    p.IsEmpty = true;
            }
            // A url that is not a web link is loaded as a file into _Data; web links are kept as
            // url only.
            if (p._Data == null && p._Url != null && !p.IsWebUrl)
                p._Data = await UtilFunctions.LoadFile(p._Url).ConfigureAwait(false); 
            // Anything found, the empty state included, is cached so AttachmentCacheGet can answer
            // the next request.
            if (p._Data != null || p._Url != null || p.IsEmpty)
                AttachmentCacheSet(p);
        }

        /// <summary>
        /// Get FieldRights of an TorlatecBaseType
        /// </summary>
        /// <param name="type">of TorlatecBaseType</param>
        /// <returns>if found return TableFieldRight otherwise null</returns>
        public TableFieldRight[] GetFieldRights(Type type)
        {
            if (FieldRights == null)
                return null;
            // Creates a throwaway instance only to obtain its table id; a type that is not a
            // TorlatecBaseEntity yields null.
            return GetFieldRights(Activator.CreateInstance(type) as TorlatecBaseEntity);
        }

        /// <summary>
        /// Get FieldRights of an TorlatecBaseEntity object
        /// </summary>
        /// <param name="rec">TorlatecBaseEntity object</param>
        /// <returns>if found return TableFieldRight otherwise null</returns>
        public TableFieldRight[] GetFieldRights(TorlatecBaseEntity rec)
        {
            if (FieldRights == null || rec == null)
                return null;
            TableFieldRight[] rights;
            // Looked up by the table id that TableData.GetTableId computes for the record.
            if (FieldRights.TryGetValue(TableData.GetTableId(rec), out rights))
                return rights;
            return null;
        }

        /// <summary>
        /// Get FieldRights by Class
        /// </summary>
        /// <param name="ClassId">Class id</param>
        /// <returns>if found return TableFieldRight otherwise null</returns>
        public TableFieldRight[] GetFieldRights(int ClassId)
        {
            if (FieldRights == null)
                return null;
            TableFieldRight[] rights;
            if (FieldRights.TryGetValue(ClassId, out rights))
                return rights;
            return null;
        }

        /// <summary>
        /// Field rights per table id; while null, every GetFieldRights overload returns null.
        /// </summary>
        internal Dictionary<long, TableFieldRight[]> FieldRights;

        /// <summary>
        /// SaveCacheOnBaseType makes LoadCache and GetOrLoadCache walk up to the base entity type
        /// and store the cache under it; KeepHardRefToCompany makes AddCompany hold each company
        /// strongly so it and its caches are not collected.
        /// </summary>
        public static bool SaveCacheOnBaseType = false, KeepHardRefToCompany;

        /// <summary>
        /// Registry of company instances by row id, shared by all threads; writes take its lock,
        /// while GetFromDict first reads without it.
        /// </summary>
        static Dictionary<int, CompanyStore> WfCompanies;
        /// <summary>
        /// Weak reference to a company plus an optional strong one; while HardRef is set the target
        /// cannot be collected.
        /// </summary>
        class CompanyStore : WeakReference
        {
            public Company HardRef;
            public CompanyStore(object target) : base(target)
            {
            }
        }
        /// <summary>
        /// Creates the registry on the first call only; later calls leave it unchanged.
        /// </summary>
        public static void Init(bool UseWeekReferenceForCompanyCache)
        {
            if (WfCompanies == null)
                WfCompanies = new Dictionary<int, CompanyStore>();
        }
        /// <summary>
        /// Registers Comp as the live instance for its row id and returns it. If another live
        /// instance is registered, Comp first inherits its empty-row map, table caches, logo and
        /// document cache, so data already loaded survives the object swap. A new registry entry
        /// gets a fresh EmptyRows map. In every path Comp becomes LastCompany.
        /// </summary>
        internal static Company AddCompany(Company Comp)
        {
            var companyEntry = GetFromDict(Comp._RowId);
            if (companyEntry != null)
            {
                var found = (Company)companyEntry.Target;
                // Re-adding the same instance only refreshes LastCompany.
                if (found == Comp)
                {
                    LastCompany = found;
                    return found;
                }
                if (found != null)
                {
                    // EmptyRows is taken even when null; the other members are taken only when the
                    // old instance has them.
                    Comp.EmptyRows = found.EmptyRows;
                    if (found.StandardTableCache != null)
                        Comp.StandardTableCache = found.StandardTableCache;
                    if (found.UserTableCache != null)
                        Comp.UserTableCache = found.UserTableCache;
                    if (found.Logo != null)
                        Comp.Logo = found.Logo;
                    if (found._docCache != null)
                        Comp._docCache = found._docCache;
                }
                // The entry object is reused, so anyone holding it sees the new target.
                companyEntry.Target = Comp;
                if (KeepHardRefToCompany)
                    companyEntry.HardRef = Comp;
            }
            else
            {
                // Checked again under the lock because another thread may have added the id since
                // GetFromDict returned null; in that case nothing is registered here, yet Comp is
                // still returned.
                lock (WfCompanies)
                {
                    if (!WfCompanies.ContainsKey(Comp._RowId))
                    {
                        Comp.EmptyRows = new Dictionary<Type, IdKey>();
                        companyEntry = new CompanyStore(Comp);
                        if (KeepHardRefToCompany)
                            companyEntry.HardRef = Comp;
                        WfCompanies.Add(Comp._RowId, companyEntry);
                    }
                }
            }
            LastCompany = Comp;
            return Comp;
        }

        /// <summary>
        /// One value per thread because of ThreadStatic; 0 means not set on this thread.
        /// </summary>
        [ThreadStatic]
        static int GlobalCompanyId;

        /// <summary>
        /// Most recently registered or fetched company, shared by all threads; Get uses it as a
        /// shortcut and GetGlobalCompanyId as a fallback.
        /// </summary>
        internal static Company LastCompany;

        public void SetGlobalCompanyId()
        {
            SetGlobalCompanyId(CompanyId);
        }

        public static void SetGlobalCompanyId(int CompanyId)
        {
            GlobalCompanyId = CompanyId;
        }

        /// <summary>
        /// Thread value first, then LastCompany's id, then 0; a thread that never called
        /// SetGlobalCompanyId gets LastCompany's id.
        /// </summary>
        public static int GetGlobalCompanyId()
        {
            var id = GlobalCompanyId;
            if (id!=0)
                return id;
            var comp = LastCompany;
            if (comp != null)
                return comp.CompanyId;
            return 0;
        }
        /// <summary>
        /// Tries a lock-free lookup first and swallows any exception a concurrent write could
        /// raise, then repeats the lookup under the lock, so a miss is confirmed only with the lock
        /// held.
        /// </summary>
        private static CompanyStore GetFromDict(int CompanyId)
        {
            CompanyStore WfComp;
            try
            {
                if (WfCompanies.TryGetValue(CompanyId, out WfComp))
                    return WfComp;
            }
            catch {  // should never happen
            }
            lock (WfCompanies)
            {
                if (WfCompanies.TryGetValue(CompanyId, out WfComp))
                    return WfComp;
            }
            return null;
        }
        /// <summary>
        /// Returns LastCompany when its id matches, otherwise the registered instance if it is
        /// still alive; an unknown or collected company gives null, and a hit becomes LastCompany.
        /// </summary>
        public static Company Get(int CompanyId)
        {
            var comp = LastCompany;
            if (comp != null && comp._RowId == CompanyId)
                return comp;
            comp = GetFromDict(CompanyId)?.Target as Company;
            if (comp != null)
            {
                LastCompany = comp;
                return comp;
            }
            return null;
        }
        /// <summary>
        /// Null propagates through each step, so an unknown company, an absent cache or an absent
        /// key all give null.
        /// </summary>
        public static IdKey GetRecordFromCache(int CompanyId, Type ObjectType, int Key)
        {
            return Company.Get(CompanyId)?.GetCache(ObjectType)?.Get(Key);
        }
        public static IdKey GetRecordFromCache(int CompanyId, Type ObjectType, string Key)
        {
            return Company.Get(CompanyId)?.GetCache(ObjectType)?.Get(Key);
        }
        /// <summary>
        /// Drops every type-keyed entry, including entries shared with user tables; UserTableCache
        /// is left as it is.
        /// </summary>
        public void ClearCache()
        {
            StandardTableCache.Clear();
        }
        /// <summary>
        /// After removal the next LoadCache for this type queries again.
        /// </summary>
        public void ClearCache(Type ObjectType)
        {
            lock (StandardTableCache)
                StandardTableCache.Remove(ObjectType);
        }
        /// <summary>
        /// Also true while a load is only in flight, because LoadCache adds the entry before the
        /// query finishes; LoadCacheIfNotLoaded relies on this to avoid a second load.
        /// </summary>
        public bool HasCache(Type ObjectType)
        {
            return StandardTableCache.ContainsKey(ObjectType);
        }
        //cache for standard
        internal Dictionary<Type, IdKey> EmptyRows;
        /// <summary>
        /// Cache entries keyed by entity type. The dictionary is also the lock for type-cache
        /// changes and is always taken before UserTableCache when both are needed.
        /// </summary>
        Dictionary<Type, TableCache> StandardTableCache;
        /// <summary>
        /// Cache entries keyed by user table id, created on first need; an entry may be the same
        /// TableCache object that is also stored under its record type.
        /// </summary>
        Dictionary<int, TableCache> UserTableCache;
        /// <summary>
        /// One cache slot: cache holds the loaded rows and tcs is non-null while a load is pending.
        /// Finishing a load swaps tcs to null with Interlocked.Exchange and completes the swapped
        /// source, so waiters are released exactly once.
        /// </summary>
        class TableCache
        {
            public SQLCache cache;
            public TaskCompletionSource<SQLCache> tcs;
            public TableCache(TaskCompletionSource<SQLCache> tcs)
            {
                this.tcs = tcs;
            }
        }

        /// <summary>
        /// Pushes a full list of rows into the cache of their table, replacing its values. The
        /// first row picks the table: a ClassId 61 row is handled as a user-table row keyed by its
        /// TableNo, any other row by its base entity type. The rows are copied into an array of the
        /// existing cache's element type, a pending load is completed with the result, and an
        /// unknown table gets a new entry.
        /// </summary>
        public void UpdateCache(TorlatecBaseEntity[] lst)
        {
            // An empty list cannot tell which table it belongs to, so nothing changes.
            if (lst.Length == 0)
                return;

            var rec0 = lst[0];
            Type ObjectType, ListType;
            TableCache tableCache;
            bool loaded;
            int TableId;

            if (rec0.ClassId() == 61)
            {
                // A ClassId 61 row that is not a TableDataWithKey is ignored.
                if (!(rec0 is TableDataWithKey tData))
                    return;
                TableId = tData.TableNo;
                ObjectType = ListType = rec0.GetType();
                if (UserTableCache != null)
                    loaded = UserTableCache.TryGetValue(TableId, out tableCache);
                else
                {
                    UserTableCache = new Dictionary<int, TableCache>();
                    loaded = false;
                    tableCache = null;
                }
                // A user table not found by id may still be cached under its record type by
                // LoadUserTableCache.
                if (!loaded)
                    loaded = StandardTableCache.TryGetValue(ObjectType, out tableCache);
            }
            else
            {
                TableId = 0;
                ListType = ObjectType = rec0.BaseEntityType();
                loaded = StandardTableCache.TryGetValue(ObjectType, out tableCache);
            }

            // Matching the existing cache's ArrayType keeps the IdKey[] cast and UpdateAllValues
            // on one element type.
            if (tableCache?.cache != null)
                ListType = tableCache.cache.ArrayType;

            lst = CopyArray(ListType, lst);
            if (loaded)
            {
                if (tableCache.cache != null)
                    tableCache.cache.UpdateAllValues((IdKey[])lst);
                else
                    tableCache.cache = new SQLCache((IdKey[])lst, true);
                // Anyone waiting on a load in progress receives this list as its result.
                var tcs = Interlocked.Exchange(ref tableCache.tcs, null);
                if (tcs != null)
                    tcs.TrySetResult(tableCache.cache);
            }
            else
            {
                tableCache = new TableCache(null) { cache = new SQLCache((IdKey[])lst, true) };
                // A new user-table entry is stored under both its id and its type, so either
                // lookup finds it.
                if (TableId != 0)
                {
                    lock (UserTableCache)
                        UserTableCache[TableId] = tableCache;
                }
                lock (StandardTableCache)
                    StandardTableCache[ObjectType] = tableCache;
            }
        }

        /// <summary>
        /// Same steps as the array overload for any sequence; the sequence is enumerated up to
        /// three times (FirstOrDefault, Count and the copy loop), so it must yield the same rows
        /// each time.
        /// </summary>
        public void UpdateCache(IEnumerable<TorlatecBaseEntity> lst)
        {
            var rec0 = lst.FirstOrDefault();
            if (rec0 == null)
                return;

            Type ObjectType, ListType;
            TableCache tableCache;
            bool loaded;
            int TableId;

            if (rec0.ClassId() == 61)
            {
                if (!(rec0 is TableDataWithKey tData))
                    return;
                TableId = tData.TableNo;
                ObjectType = ListType = rec0.GetType();
                if (UserTableCache != null)
                    loaded = UserTableCache.TryGetValue(TableId, out tableCache);
                else
                {
                    UserTableCache = new Dictionary<int, TableCache>();
                    loaded = false;
                    tableCache = null;
                }
                if (!loaded)
                    loaded = StandardTableCache.TryGetValue(ObjectType, out tableCache);
            }
            else
            {
                TableId = 0;
                ListType = ObjectType = rec0.BaseEntityType();
                loaded = StandardTableCache.TryGetValue(ObjectType, out tableCache);
            }

            if (tableCache?.cache != null)
                ListType = tableCache.cache.ArrayType;

            // The target array has the cache's element type; storing a row of another type into it
            // throws.
            var lstCopy = (TorlatecBaseEntity[])Array.CreateInstance(ListType, lst.Count());
            int i = 0;
            foreach (var rec in lst)
                lstCopy[i++] = rec;

            if (loaded)
            {
                if (tableCache.cache != null)
                    tableCache.cache.UpdateAllValues((IdKey[])lstCopy);
                else
                    tableCache.cache = new SQLCache((IdKey[])lstCopy, true);
                var tcs = Interlocked.Exchange(ref tableCache.tcs, null);
                if (tcs != null)
                    tcs.TrySetResult(tableCache.cache);
            }
            else
            {
                tableCache = new TableCache(null) { cache = new SQLCache((IdKey[])lstCopy, true) };
                if (TableId != 0)
                {
                    lock (UserTableCache)
                        UserTableCache[TableId] = tableCache;
                }
                lock (StandardTableCache)
                    StandardTableCache[ObjectType] = tableCache;
            }
        }

        /// <summary>
        /// Cache support. This method will copy an array from TorlatecBaseEntity to an array of the type
        /// so it will only create a new array if the type is different.
        /// This prevents sorting the cache list if source list is also sorted
        /// </summary>
        /// <param name="records">A list to be cached</param>
        internal static TorlatecBaseEntity[] CopyArray(Type ObjectType, TorlatecBaseEntity[] records)
        {
            // Always allocates a new array whose element type is ObjectType and copies every
            // element; Array.Copy throws if an element cannot be stored as that type, and the
            // result is typed TorlatecBaseEntity[] through array covariance.
            var Len = records.Length;
            var copy = (TorlatecBaseEntity[])Array.CreateInstance(ObjectType, Len);
            Array.Copy(records, copy, Len);
            return copy;
        }

        /// <summary>
        /// Load list of TorlatecBaseType into cache, no call is done if it is already loaded
        /// </summary>
        /// <param name="ObjectType">of TorlatecBaseType</param>
        /// <param name="api">QueryAPI</param>
        /// <returns>IEnumerable</returns>
        public Task<SQLCache> LoadCacheIfNotLoaded(Type ObjectType, QueryAPI api)
        {
            // Returns null rather than a task when any entry exists, including one still loading,
            // so callers must check for null before awaiting.
            if (!HasCache(ObjectType))
                return LoadCache(ObjectType, api);
            return null;
        }

        /// <summary>
        /// only used for UserTable using TableDataWithKey
        /// </summary>
        private int SetTableId(TableData rec)
        {
            // Finds the user table for rec, by UserDefinedId when that is non-zero and by the
            // record's class name otherwise, and writes the id into rec. When UserTables exists
            // but nothing matches, TableNo is set to 0 and 0 is returned.
            var UserTables = this.UserTables; // To avoide that it can be set to null in mulithread.
            if (UserTables != null)
            {
                var TableId = 0;
                var name = rec.GetType().Name;
                var userDefId = rec.UserDefinedId;
                foreach (var ut in UserTables)
                {
                    // A non-zero UserDefinedId never falls back to the name match.
                    if (userDefId != 0)
                    {
                        if (userDefId == ut._UserDefinedId)
                        {
                            TableId = ut.RowId;
                            break;
                        }
                        continue;
                    }
                    var ut_name = ut._Name;
                    if (ut_name == name)
                    {
                        TableId = ut.RowId;
                        break;
                    }
                }
                rec.SetTableNo(TableId);  // update the rec.TableNo so next time it will be found fast
                return TableId;
            }
            return 0;
        }

        /// <summary>
        /// Load list of TorlatecBaseType into Company.Standard cachearea - No Call is done if TableCache is already loaded
        /// </summary>
        /// <param name="ObjectType">must be TorlatecBaseType</param>
        /// <param name="api">QueryAPI</param>
        /// <returns>IEnumerable</returns>
        public Task<SQLCache> LoadCache(Type ObjectType, QueryAPI api)
        {
            return LoadCache(ObjectType, api, false);
        }

        /// <summary>
        /// Returns a task for the cache of ObjectType and starts a query only when nothing is
        /// loaded or loading. Under the lock it reuses a pending load, or a finished cache unless
        /// force is set, then maps the type to the company's user type. When that type's base type
        /// differs, a user-table type goes to LoadUserTableCache; otherwise the base type's entry
        /// is checked, or with SaveCacheOnBaseType the loop restarts on the base type. The query
        /// starts outside the lock.
        /// </summary>
        public Task<SQLCache> LoadCache(Type ObjectType, QueryAPI api, bool force)
        {
            TableCache tableCache;
            TaskCompletionSource<SQLCache> tcs;
            TorlatecBaseEntity rec;

            lock (StandardTableCache)
            {
                while (true)
                {
                    if (StandardTableCache.TryGetValue(ObjectType, out tableCache))
                    {
                        // A pending load is shared even when force is set.
                        tcs = tableCache.tcs;
                        if (tcs != null)
                            return tcs.Task;
                        if (tableCache.cache != null && !force)
                        {
                            // RunContinuationsAsynchronously keeps awaiting code from running
                            // inline while this lock is held.
                            tcs = new TaskCompletionSource<SQLCache>(TaskCreationOptions.RunContinuationsAsynchronously);
                            tcs.SetResult(tableCache.cache);
                            return tcs.Task;
                        }
                    }
                    else
                        tableCache = null;

                    // Instantiates the most derived registered type so the query returns rows of
                    // that type.
                    var UT = api.CompanyEntity.GetUserTypeNotNull(ObjectType);
                    rec = (TorlatecBaseEntity)Activator.CreateInstance(UT);

                    // The requested type already is the base entity type, so it is loaded under
                    // its own key.
                    if (rec.BaseEntityType() == ObjectType)
                        break;

                    // User-table types are loaded through the id-keyed cache; a null from
                    // LoadUserTableCache means no table id was found, and the standard path below
                    // is used instead.
                    if (rec.ClassId() == 61)
                    {
                        // loading usertable, get table id
                        var t = LoadUserTableCache(UT, SetTableId((TableData)(object)rec), api);
                        if (t != null)
                            return t;
                        break;
                    }

                    // Without SaveCacheOnBaseType a derived type keeps its own entry, but a
                    // pending load or finished cache of its base type is reused; an idle base-type
                    // entry found here is the one given the new completion source below.
                    if (!SaveCacheOnBaseType)
                    {
                        if (StandardTableCache.TryGetValue(rec.BaseEntityType(), out tableCache))
                        {
                            tcs = tableCache.tcs;
                            if (tcs != null)
                                return tcs.Task;
                            if (tableCache.cache != null && !force)
                            {
                                tcs = new TaskCompletionSource<SQLCache>(TaskCreationOptions.RunContinuationsAsynchronously);
                                tcs.SetResult(tableCache.cache);
                                return tcs.Task;
                            }
                        }
                        break;
                    }
                    // With SaveCacheOnBaseType the loop repeats on the base type, so the cache
                    // ends up keyed by it.
                    ObjectType = rec.BaseEntityType();
                }
                // A new load: the entry is created, or its tcs replaced, while the lock is still
                // held so parallel callers find and share it.
                tcs = new TaskCompletionSource<SQLCache>(TaskCreationOptions.RunContinuationsAsynchronously);
                if (tableCache == null)
                {
                    tableCache = new TableCache(tcs);
                    StandardTableCache.Add(ObjectType, tableCache);
                }
                else
                    tableCache.tcs = tcs;
            }

            // might create more load calls for the same type of cache, but it is no issue
            loadCache(rec, tableCache, tcs, api);
            return tcs.Task;
        }

        /// <summary>
        /// Synchronous variant that never waits. An existing entry's cache is returned as it is,
        /// which is null while its first load is pending. Otherwise a new entry with an empty
        /// SQLCache is installed and returned at once, and the query started by loadCache later
        /// fills that same object through UpdateAllValues.
        /// </summary>
        public SQLCache GetOrLoadCache(Type ObjectType, QueryAPI api)
        {
            TableCache tableCache;
            TorlatecBaseEntity rec;
            SQLCache cache;
            lock (StandardTableCache)
            {
                while (true)
                {
                    if (StandardTableCache.TryGetValue(ObjectType, out tableCache))
                        return tableCache.cache;

                    var UT = api.CompanyEntity.GetUserTypeNotNull(ObjectType);
                    rec = (TorlatecBaseEntity)Activator.CreateInstance(UT);

                    if (rec.BaseEntityType() == ObjectType)
                        break;

                    // User-table types return the id-keyed cache when present; otherwise a load is
                    // started and null is returned, since nothing can be handed out yet.
                    if (rec.ClassId() == 61)
                    {
                        // loading usertable, get table id
                        var td = (TableData)rec;
                        cache = GetUserTableCache(td.TableNo);
                        if (cache != null)
                            return cache;
                        else
                        {
                            LoadUserTableCache(UT, td.TableNo, api);
                            return null;
                        }
                    }

                    // Without SaveCacheOnBaseType the derived type is cached under its own key.
                    if (!SaveCacheOnBaseType)
                        break;

                    ObjectType = rec.BaseEntityType();
                }
                if (StandardTableCache.TryGetValue(ObjectType, out tableCache))
                    return tableCache.cache;
                if (tableCache == null)
                {
                    tableCache = new TableCache(new TaskCompletionSource<SQLCache>());
                    StandardTableCache.Add(ObjectType, tableCache);
                }
                // Placeholder the caller can keep before any rows arrive.
                cache = new SQLCache(null, ObjectType, true);
                if (tableCache.cache == null)
                    tableCache.cache = cache;
            }
            // Passes the entry's own completion source, so the finished load releases anyone who
            // waits on the entry.
            loadCache(rec, tableCache, tableCache.tcs, api);
            return tableCache.cache;
        }


        /// <summary>
        /// Runs the query for the record's type and installs the rows when it finishes. Only IdKey
        /// records can be cached; anything else completes with null at once. The api's
        /// UpdateCacheOnQuery flag is switched off just for the Query call and restored as soon as
        /// the call returns its task.
        /// </summary>
        static void loadCache(TorlatecBaseEntity ObjectType, TableCache tcache, TaskCompletionSource<SQLCache> tcs, QueryAPI api)
        {
            // If we do not download succes, we should return null
            if (!(ObjectType is IdKey))
            {
                tcs.SetResult(null);
                return;
            }
            var old = api.UpdateCacheOnQuery;
            api.UpdateCacheOnQuery = false;
            var query = api.Query(ObjectType);
            api.UpdateCacheOnQuery = old;
            query.ContinueWith(e =>
            {
                // A faulted or cancelled query leaves the cache unchanged and completes the
                // waiters with the current cache, which may be null.
                var lst = e.Status == TaskStatus.RanToCompletion ? e.Result : null;
                if (lst != null)
                {
                    Type ListType;
                    // User-table rows are stored as TableDataWithKey arrays and other rows as
                    // their base entity type; the array is copied only when that type differs from
                    // the record's own type.
                    if (ObjectType.ClassId() == 61)
                        ListType = typeof(TableDataWithKey);
                    else
                        ListType = ObjectType.BaseEntityType();
                    if (ListType != ObjectType.GetType())
                        lst = CopyArray(ListType, lst);
                    // An existing cache object, such as the placeholder from GetOrLoadCache, is
                    // updated in place so everyone holding it sees the rows.
                    if (tcache.cache != null)
                        tcache.cache.UpdateAllValues((IdKey[])lst);
                    else
                        tcache.cache = new SQLCache((IdKey[])lst, ListType, true);
                }
                // Any source that replaced the entry's tcs during the load is released too; tcs is
                // completed last, and TrySetResult tolerates it being the same source or already
                // done.
                var waitingTasks = Interlocked.Exchange(ref tcache.tcs, null);
                if (waitingTasks != null && tcs != waitingTasks)
                    waitingTasks.TrySetResult(tcache.cache);
                tcs.TrySetResult(tcache.cache);
            }, TaskContinuationOptions.None);
        }

        #region UserTables

        public void ClearUserTableCache(int TableId)
        {
            // Removes only the id-keyed entry; an entry stored under the same table's type in
            // StandardTableCache remains.
            if (UserTableCache != null)
            {
                lock (UserTableCache)
                    UserTableCache.Remove(TableId);
            }
        }

        public SQLCache GetUserTableCache(int TableId)
        {
            // Reads without a lock; gives null for an unknown id or for a load still in progress.
            if (UserTableCache != null
                && UserTableCache.TryGetValue(TableId, out var tableCache))
                return tableCache.cache;
            return null;
        }

        public Task<SQLCache> LoadUserTableCache(int TableId, QueryAPI api)
        {
            return LoadUserTableCache(null, TableId, api);
        }

        public Task<SQLCache> LoadUserTableCache(Type UserType, QueryAPI api)
        {
            return LoadUserTableCache(UserType, 0, api);
        }

        int GetTableId(TableDataWithKey rec)
        {
            // Looks up the table id by UserDefinedId only and returns 0 when the record has none
            // or no header matches; unlike SetTableId it does not write to the record.
            var userDefId = rec.UserDefinedId;
            if (userDefId == 0)
                return 0;
            var UserTables = this.UserTables; // To avoide that it can be set to null in mulithread.
            if (UserTables != null)
            {
                for (int i = 0; i < UserTables.Count; i++)
                    if (UserTables[i]._UserDefinedId == userDefId)
                        return UserTables[i].RowId;
            }
            return 0;
        }

        /// <summary>
        /// No Call is done if it is already loaded, TableDataWithKey will be created
        /// </summary>
        public Task<SQLCache> LoadUserTableCache(Type UserType, int TableId, QueryAPI api)
        {
            // Loads a user table's rows into the id-keyed cache, named by TableId or, when that is
            // 0, by an instance of UserType. The id comes from the instance's TableNo, then its
            // UserDefinedId, then SetTableId's name match; null is returned when none gives an id.
            // Pending or finished entries are reused, looked up by id and then by the table's
            // type, and a new entry is registered under both keys. The query runs outside the
            // locks.
            TableCache tableCache;
            TableDataWithKey rec = null;

            // Created outside the locks, right before they are taken.
            if (UserTableCache == null)
                UserTableCache = new Dictionary<int, TableCache>();
            TaskCompletionSource<SQLCache> tcs;
            // Lock order is StandardTableCache then UserTableCache, the same as LoadCache, which
            // calls into here while already holding the first.
            lock (StandardTableCache)
            lock (UserTableCache)
            {
                if (TableId == 0)
                {
                    rec = Activator.CreateInstance(UserType) as TableDataWithKey;
                    if (rec == null)
                        return null;
                    TableId = rec.TableNo;
                    if (TableId == 0)
                        TableId = GetTableId(rec);
                    if (TableId == 0)
                    {
                        TableId = SetTableId(rec);
                        if (TableId == 0)
                            return null;
                    }
                }

                if (!UserTableCache.TryGetValue(TableId, out tableCache))
                {
                    // try again this time with the UserType
                    if (UserType == null && UserTables != null)
                    {
                        foreach (var us in UserTables)
                            if (us.RowId == TableId)
                            {
                                UserType = us.UserType;
                                break;
                            }
                    }

                    if (UserType != null)
                        StandardTableCache.TryGetValue(UserType, out tableCache);
                }

                if (tableCache != null)
                {
                    tcs = tableCache.tcs;
                    if (tcs != null)
                        return tcs.Task;
                    if (tableCache.cache != null)
                    {
                        tcs = new TaskCompletionSource<SQLCache>(TaskCreationOptions.RunContinuationsAsynchronously);
                        tcs.SetResult(tableCache.cache);
                        return tcs.Task;
                    }
                }
                else
                    tableCache = null; // to ensure this point to null

                tcs = new TaskCompletionSource<SQLCache>(TaskCreationOptions.RunContinuationsAsynchronously);
                if (tableCache == null)
                {
                    tableCache = new TableCache(tcs);
                    UserTableCache.Add(TableId, tableCache);
                    if (UserType != null)
                    {
                        // The standard cache map lock is already held here. It is taken before the
                        // user table lock, the same order as in LoadCache.
                        lock (StandardTableCache)
                        {
                            if (!StandardTableCache.ContainsKey(UserType))
                                StandardTableCache.Add(UserType, tableCache);
                        }
                    }
                }
                else
                    tableCache.tcs = tcs;
            }

            // The plain TableDataWithKey type names no particular table, so the query record is
            // built from TableId below.
            if (UserType == typeof(TableDataWithKey))
            {
                UserType = null;
                rec = null;
            }

            // Need to get the insterance type of the object if does not already exist
            if (rec == null)
            {
                if (UserType == null && UserTables != null)
                {
                    foreach (var us in UserTables)
                        if (us.RowId == TableId)
                        {
                            UserType = us.UserType;
                            break;
                        }
                }

                // With no specific type, a generic TableDataWithKey for the id is queried.
                if (UserType == null)
                    rec = new TableDataWithKey(TableId);
                else if (rec == null)
                {
                    rec = Activator.CreateInstance(UserType) as TableDataWithKey;
                    if (rec == null)
                        return null;
                }

                // Makes the query record point at the resolved table.
                if (rec.TableNo == 0)
                    rec.SetTableNo(TableId);
            }

            var old = api.UpdateCacheOnQuery;
            api.UpdateCacheOnQuery = false;
            var query = api.Query(rec);
            api.UpdateCacheOnQuery = old;
            query.ContinueWith(e =>
            {
                var lst = e.Status == TaskStatus.RanToCompletion ? e.Result : null;
                // New rows replace the entry's cache object instead of updating it, stored with
                // TableDataWithKey as element type; after a failure the old cache stays and
                // waiters receive it.
                if (lst != null)
                    tableCache.cache = new SQLCache(lst, typeof(TableDataWithKey), true);
                var waitingTasks = Interlocked.Exchange(ref tableCache.tcs, null);
                if (waitingTasks != null && tcs != waitingTasks)
                    waitingTasks.TrySetResult(tableCache.cache);
                tcs.TrySetResult(tableCache.cache);
            }, TaskContinuationOptions.None);
            return tcs.Task;
        }

        #endregion

        #region StandardTableData
        /// <summary>
        /// Returned as object so callers can keep it and later resolve types through
        /// GetCache(object, Type) without looking up the company again.
        /// </summary>
        public static object GetStandardTableCache(int CompanyId)
        {
            return Company.Get(CompanyId)?.StandardTableCache;
        }

        public static SQLCache GetCache(object Cache, Type ObjectType)
        {
            TableCache tableCache;
            // Gives null when Cache is not such a dictionary or holds no entry for the type.
            if (Cache is Dictionary<Type, TableCache> stdCache
                && stdCache.TryGetValue(ObjectType, out tableCache))
                return tableCache.cache;
            return null;
        }

        public static SQLCache GetCache(int CompanyId, Type ObjectType)
        {
            TableCache tableCache;
            var comp = Company.Get(CompanyId);
            // No lock; gives null for an unknown company, an absent entry or an entry still
            // loading.
            if (comp != null 
                && comp.StandardTableCache.TryGetValue(ObjectType, out tableCache))
                return tableCache.cache;
            return null;
        }

        /// <summary>
        /// Get Standard Table Cache for this company, create empty cache if none exesist of this type
        /// </summary>
        public SQLCache GetCache(Type ObjectType)
        {
            TableCache tableCache;
            // Returns the loaded cache for the type. When none is stored, types of a switched-off
            // feature get a new empty cache so callers see no rows instead of null; that empty
            // cache is not stored. Any other type without an entry gives null, and an entry still
            // loading returns its null cache.
            if (StandardTableCache.TryGetValue(ObjectType, out tableCache))
                return tableCache.cache;

            // Empty standard types
            if (ObjectType == typeof(InvWarehouse))
            {
                if (!Warehouse)
                    return new SQLCache(new InvWarehouse[0]);
            }
            else if (ObjectType == typeof(InvLocation))
            {
                if (!Location)
                    return new SQLCache(new InvLocation[0]);
            }
            else if (ObjectType == typeof(InvItem))
            {
                if (!Inventory)
                    return new SQLCache(new InvItem[0]);
            }
            else if (ObjectType == typeof(Creditor))
            {
                if (!Creditor)
                    return new SQLCache(new Creditor[0]);
            }
            else if (ObjectType == typeof(Debtor))
            {
                if (!Debtor)
                    return new SQLCache(new Debtor[0]);
            }
            else if (ObjectType == typeof(GLDimType1))
            {
                // Dimension types above NumberOfDimensions are empty; with 2 dimensions,
                // GLDimType3 to GLDimType5 get empty caches.
                if (NumberOfDimensions < 1)
                    return new SQLCache(new GLDimType1[0]);
            }
            else if (ObjectType == typeof(GLDimType2))
            {
                if (NumberOfDimensions < 2)
                    return new SQLCache(new GLDimType2[0]);
            }
            else if (ObjectType == typeof(GLDimType3))
            {
                if (NumberOfDimensions < 3)
                    return new SQLCache(new GLDimType3[0]);
            }
            else if (ObjectType == typeof(GLDimType4))
            {
                if (NumberOfDimensions < 4)
                    return new SQLCache(new GLDimType4[0]);
            }
            else if (ObjectType == typeof(GLDimType5))
            {
                if (NumberOfDimensions < 5)
                    return new SQLCache(new GLDimType5[0]);
            }
            else if (ObjectType == typeof(Project))
            {
                if (!Project)
                    return new SQLCache(new Project[0]);
            }
            else if (ObjectType == typeof(PrCategory))
            {
                if (!Project)
                    return new SQLCache(new PrCategory[0]);
            }
            else if (ObjectType == typeof(InvVariant1))
            {
                // Variant types above NumberOfVariants are empty, and all of them are empty while
                // ItemVariants is off.
                if (!ItemVariants || NumberOfVariants < 1)
                    return new SQLCache(new InvVariant1[0]);
            }
            else if (ObjectType == typeof(InvVariant2))
            {
                if (!ItemVariants || NumberOfVariants < 2)
                    return new SQLCache(new InvVariant2[0]);
            }
            else if (ObjectType == typeof(InvVariant3))
            {
                if (!ItemVariants || NumberOfVariants < 3)
                    return new SQLCache(new InvVariant3[0]);
            }
            else if (ObjectType == typeof(InvVariant4))
            {
                if (!ItemVariants || NumberOfVariants < 4)
                    return new SQLCache(new InvVariant4[0]);
            }
            else if (ObjectType == typeof(InvVariant5))
            {
                if (!ItemVariants || NumberOfVariants < 5)
                    return new SQLCache(new InvVariant5[0]);
            }
            else if (ObjectType == typeof(InvStandardVariant))
            {
                if (!ItemVariants)
                    return new SQLCache(new InvStandardVariant[0]);
            }
            else if (ObjectType == typeof(InvItemNameGroup))
            {
                if (!InvClientName)
                    return new SQLCache(new InvItemNameGroup[0]);
            }
            else if (ObjectType == typeof(InvUnitGroup))
            {
                if (!UnitConversion)
                    return new SQLCache(new InvUnitGroup[0]);
            }
            else if (ObjectType == typeof(InvDutyGroup))
            {
                if (!InvDuty)
                    return new SQLCache(new InvDutyGroup[0]);
            }
            else if (ObjectType == typeof(DebtorPriceList))
            {
                if (!InvPrice)
                    return new SQLCache(new DebtorPriceList[0]);
            }
            else if (ObjectType == typeof(ShipmentType))
            {
                if (!Shipments)
                    return new SQLCache(new ShipmentType[0]);
            }
            else if (ObjectType == typeof(CrmProspect))
            {
                if (!CRM)
                    return new SQLCache(new CrmProspect[0]);
            }
           else if (ObjectType == typeof(CrmGroup))
            {
                if (!CRM)
                    return new SQLCache(new CrmGroup[0]);
            }
            else if (ObjectType == typeof(CrmInterest))
            {
                if (!CRM)
                    return new SQLCache(new CrmInterest[0]);
            }
            else if (ObjectType == typeof(CrmProduct))
            {
                if (!CRM)
                    return new SQLCache(new CrmProduct[0]);
            }
            else if (ObjectType == typeof(CrmCampaignGroup))
            {
                if (!CRM)
                    return new SQLCache(new CrmCampaignGroup[0]);
            }
            else if (ObjectType == typeof(CreditorPriceList))
            {
                if (!CreditorPrice)
                    return new SQLCache(new CreditorPriceList[0]);
            }
            else if (ObjectType == typeof(InvDiscountGroup))
            {
                // Discount groups are empty only when both sales prices and creditor prices are
                // off.
                if (!InvPrice && !CreditorPrice)
                    return new SQLCache(new InvDiscountGroup[0]);                
            }
            else if (ObjectType == typeof(InvStatisticsGroup))
            {
                if (!_InvGroups)
                    return new SQLCache(new InvStatisticsGroup[0]);
            }
            else if (ObjectType == typeof(InvBrandGroup))
            {
                if (!_InvGroups)
                    return new SQLCache(new InvBrandGroup[0]);
            }
            else if (ObjectType == typeof(InvCategoryGroup))
            {
                if (!_InvGroups)
                    return new SQLCache(new InvCategoryGroup[0]);
            }
            else if (ObjectType == typeof(TMEmpCalendar))
            {
                if (!Project || !TimeManagement)
                    return new SQLCache(new TMEmpCalendar[0]);
            }
            else if (ObjectType == typeof(ProjectBudgetGroup))
            {
                if (!Project || !ProjectBudget)
                    return new SQLCache(new ProjectBudgetGroup[0]);
            }
            else if (ObjectType == typeof(PrWorkSpace))
            {
                if (!Project)
                    return new SQLCache(new PrWorkSpace[0]);
            }
            else if (ObjectType == typeof(PrTaskGroup))
            {
                if (!Project || !ProjectTask)
                    return new SQLCache(new PrTaskGroup[0]);
            }
            else if (ObjectType == typeof(FAM))
            {
                if (!FixedAsset)
                    return new SQLCache(new FAM[0]);
            }
            else if (ObjectType == typeof(FAMGroup))
            {
                if (!FixedAsset)
                    return new SQLCache(new FAMGroup[0]);
            }
            else if (ObjectType == typeof(DebtorOrder))
            {
                if (!Order)
                    return new SQLCache(new DebtorOrder[0]);
            }
            else if (ObjectType == typeof(DebtorOffer))
            {
                if (!Order)
                    return new SQLCache(new DebtorOffer[0]);
            }
            else if (ObjectType == typeof(CreditorOrder))
            {
                if (!Purchase)
                    return new SQLCache(new CreditorOrder[0]);
            }
            else if (ObjectType == typeof(AccountantClientInfo))
            {
                // Accountant client info is available only when a global session exists and its
                // user's role value is 2.
                if (Session.GlobalSession == null || (int)Session.GlobalSession.user._Role != 2)
                    return new SQLCache(new AccountantClientInfo[0]);
            }
            else if (ObjectType == typeof(DebtorPackingShipmentModel))
            {
                if (!InvPackaging)
                    return new SQLCache(new DebtorPackingShipmentModel[0]);
            }

            return null;
        }

        public SQLCache GetCache(TorlatecBaseEntity rec)
        {
            TableCache tableCache;
            // A user-table row is looked up by its TableNo; other rows by base entity type first,
            // then by their own type. Nothing is loaded here.
            if (rec.ClassId() == 61)
            {
                var tData = rec as TableData;
                return GetUserTableCache(tData.TableNo);
            }
            if (StandardTableCache.TryGetValue(rec.BaseEntityType(), out tableCache))
                return tableCache.cache;
            if (StandardTableCache.TryGetValue(rec.GetType(), out tableCache))
                return tableCache.cache;
            return null;
        }

        /// <summary>
        /// Get Standard Table Cache for this company, try to load from server if none exesist
        /// </summary>
        public SQLCache GetCache(Type ObjectType, QueryAPI qapi)
        {
            // Blocking variant that loads on the calling thread when needed. A loaded cache is
            // returned at once and a load started elsewhere is waited for; otherwise this call
            // installs a completion source, runs the query synchronously and completes any waiters
            // with the result, which is null when the record is not an IdKey or the query returned
            // null.
            TableCache tableCache;
            TaskCompletionSource<SQLCache> tcs;
            Task<SQLCache> loadingTask = null;

            lock (StandardTableCache)
            {
                if (StandardTableCache.TryGetValue(ObjectType, out tableCache))
                {
                    if (tableCache.cache != null)
                        return tableCache.cache;
                    tcs = tableCache.tcs;
                    if (tcs != null)
                        loadingTask = tcs.Task;
                    else
                    {
                        tcs = new TaskCompletionSource<SQLCache>(TaskCreationOptions.RunContinuationsAsynchronously);
                        tableCache.tcs = tcs;
                    }
                }
                else
                {
                    tcs = new TaskCompletionSource<SQLCache>(TaskCreationOptions.RunContinuationsAsynchronously);
                    tableCache = new TableCache(tcs);
                    StandardTableCache.Add(ObjectType, tableCache);
                }
            }

            // Blocks this thread until the other load finishes.
            if (loadingTask != null)
                return loadingTask.GetAwaiter().GetResult();

            SQLCache result = null;

            var UT = qapi.CompanyEntity.GetUserTypeNotNull(ObjectType);
            var rec = Activator.CreateInstance(UT);

            if (rec is IdKey)
            {
                // we might create more load calls for the same type of cache, but it is not an issue.
                var old = qapi.UpdateCacheOnQuery;
                qapi.UpdateCacheOnQuery = false;
                var lst = qapi.Query((TorlatecBaseEntity)rec).GetAwaiter().GetResult();
                qapi.UpdateCacheOnQuery = old;
                if (lst != null)
                {
                    // Rows of a registered user type are copied into an array whose element type
                    // is the requested type.
                    if (UT != ObjectType)
                        lst = CopyArray(ObjectType, lst);
                    result = new SQLCache((IdKey[])lst, ObjectType, true);
                    tableCache.cache = result;
                }
            }

            var waitingTasks = Interlocked.Exchange(ref tableCache.tcs, null);
            if (waitingTasks != null && tcs != waitingTasks)
                waitingTasks.TrySetResult(result);
            tcs.TrySetResult(result);
            return result;
        }

        #endregion

        /// <returns>Create an instance of usertable type from list of master - type is returned if not a usertable</returns>
        public T CreateUserType<T>() where T : class, TorlatecBaseEntity, new()
        {
            // Creates the registered user type for T when one exists, otherwise a plain T; the
            // registered type must derive from T for the cast to succeed.
            var tp = GetUserType(typeof(T));
            if (tp != null)
                return (T)Activator.CreateInstance(tp);
            return new T();
        }

        public Type HasReplacedType(Type ObjectType)
        {
            // Returns only mappings made by ReplaceType; null for any other type.
            if (ReplacedTypes != null && ReplacedTypes.TryGetValue(ObjectType, out var type))
                return type;
            return null;
        }
        Dictionary<Type, Type> ReplacedTypes;

        public void ReplaceType(Type BaseType, Type NewType)
        {
            // Registers NewType as the type to create for BaseType. The mapping goes into
            // ReplacedTypes, into Client2UserTypes under the client type (or BaseType when there
            // is none), and into Base2UserTypes when the client type differs, where GetUserType
            // looks. A later GenerateUserType replaces both type maps and so drops these two
            // entries, while ReplacedTypes keeps them.
            if (ReplacedTypes == null)
                ReplacedTypes = new Dictionary<Type, Type>();

            ReplacedTypes[BaseType] = NewType;
            var ClientType = Global.BaseType2ClientRefType(BaseType) ?? BaseType;

            if (ClientType != null)
            {
                if (Activator.CreateInstance(NewType) is ITableFieldData data)
                {
                    var fields = GetUserField(data.UserFieldTableId());
                    if (fields != null)
                    {
                        var newFields = new List<TableField>(fields.Length);
                        for (int i = 0; i < fields.Length; i++)
                        {
                            var field = fields[i];
                            var name = field._Name;
                            if (NewType.GetProperty(name) == null)
                                newFields.Add(field); // user field also exist as a property - use the property value
                        }
                        if (newFields.Count != 0 && fields.Length != newFields.Count)
                            fields = newFields.ToArray();
                    }
                }

                if (Client2UserTypes == null)
                    Client2UserTypes = new Dictionary<Type, Type>();
                Client2UserTypes[ClientType] = NewType;
            }

            if (Base2UserTypes == null)
                Base2UserTypes = new Dictionary<Type, Type>();
            if (BaseType != ClientType)
                Base2UserTypes[BaseType] = NewType;

        }

        public Type GetUserTypeNotNull(Type ObjectType)
        {
            // Falls back to the type itself, so the result is never null for a non-null argument.
            return GetUserType(ObjectType) ?? ObjectType;
        }

        public Type GetUserType(Type BaseType)
        {
            // Client map first, then base map, then Global's client-reference type, which may
            // itself be null.
            if (Client2UserTypes != null && Client2UserTypes.TryGetValue(BaseType, out var type))
                return type;
            if (Base2UserTypes != null && Base2UserTypes.TryGetValue(BaseType, out type))
                return type;

            return Global.BaseType2ClientRefType(BaseType);
        }

        public IEnumerable<Type> GetUserTypes()
        {
            // Null when no user types have been generated.
            return Base2UserTypes?.Values;
        }

        private Dictionary<Type, Type> Base2UserTypes;
        private Dictionary<Type, Type> Client2UserTypes;

        /// <summary>
        /// Will generate user types after all usertables has been updated
        /// Need to be called before user fields are used
        /// </summary>
        public void GenerateUserType()
        {
            // Rebuilds user-table types and both type maps. The first phase visits user tables
            // that have a primary key but no generated type, deferring a table while one of its
            // fields refers by name to a table still without a type, for at most ten passes. The
            // second phase asks Global for every standard table's type with user fields and
            // replaces Base2UserTypes and Client2UserTypes with new maps, which stay null when no
            // table has one.
            var UserTables = this.UserTables;

            if (UserTables != null)  // Link items to table depending  there no control of creation
            {
                bool loopAgain = true;
                int counter = 10;
                // The & does not short-circuit, so counter drops on every test; it runs from 9
                // down to 0, giving at most ten passes, and stops early once a pass defers
                // nothing.
                while ((--counter >= 0) & loopAgain)
                {
                    loopAgain = false;

                    foreach (TableHeader tab in UserTables)
                    {
                        if (tab._generatedType != null)
                            continue;

                        if (tab._HasPrimaryKey == false)
                            continue;

                        // On the last pass (counter 0) references are no longer checked, so every
                        // remaining table reaches the UserType read even if the tables it refers
                        // to still lack a type.
                        if (counter != 0)
                        {
                            var tableId = BaseUserTable.GetClassIdSpecial(tab.RowId);
                            var fields = GetUserField(tableId);
                            if (fields != null)
                            {
                                // Check if user fields points to not yet defined tables - we will run one more time
                                bool hasUnDefinedRefs = false;
                                foreach (var field in fields)
                                {
                                    
                                    var findTable = field._RefTable;
                                    if (findTable == null)
                                        continue;

                                    // A referenced table that exists but has no generated type yet
                                    // forces another pass; a name that matches no table does not.
                                    var any = UserTables.Where(r => r._generatedType == null && r._Name == findTable).Any();
                                    if (any)
                                    {
                                        hasUnDefinedRefs = true;
                                        loopAgain = true;
                                        break;
                                    }
                                }

                                if (hasUnDefinedRefs)
                                    continue;
                            }
                        }

                        // Reads the table's UserType; the value is not kept here.
                        var tp = tab.UserType;
                    }
                }
            }

            Type[] tables = Global.Tables;
            Dictionary<Type, Type> newBase2UserTypes = null;
            Dictionary<Type, Type> newClient2UserTypes = null;
            var tablesLen = tables.Length;
            for (int i = 0; i < tablesLen; i++)
            {
                TorlatecBaseEntity rec;
                var type = Global.GetTableWithUserFields(this, tables[i], out rec);
                if (type != null)
                {
                    if (newBase2UserTypes == null)
                    {
                        newBase2UserTypes = new Dictionary<Type, Type>();
                        newClient2UserTypes = new Dictionary<Type, Type>();
                    }
                    // Several client types can share one base type; the first found keeps the base
                    // mapping.
                    if (!newBase2UserTypes.ContainsKey(rec.BaseEntityType()))
                        newBase2UserTypes.Add(rec.BaseEntityType(), type);

                    // Add throws if two tables report the same client type.
                    newClient2UserTypes.Add(rec.GetType(), type);
                }
            }

            // Both maps are swapped as whole references, so readers see either the old set or the
            // new one.
            Base2UserTypes = newBase2UserTypes;
            Client2UserTypes = newClient2UserTypes;
        }

        public void SetMaster(TorlatecBaseEntity MasterEntity)
        {
            // Takes the row id from the master record's CompanyId; a null master leaves it
            // unchanged.
            if (MasterEntity != null)
                this._RowId = MasterEntity.CompanyId;
        }

        public void SetCompanyId(Company Comp)
        {
            this._RowId = Comp._RowId;
        }
        #endregion

        /// <summary>
        /// returns full email like 'scan12345@scan-inbox.example'
        /// </summary>
        public string ScanEmail
        {
            // Format is fixed and published - do not change!
            get {
                // Example: row id 1 gives (1 + 113) * 11017 + 7 = 1255945, which
                // NumberConvert.ToString turns into the text placed after the prefix. The
                // arithmetic is done in long, so no int row id can overflow it.
                long tricky = (_RowId + 113L) * 11017L + 7L;
                return "scan" + NumberConvert.ToString(tricky) + "@scan-inbox.example";
            }
        }

        public bool RereadOnEdit
        {
            get
            {
                // Always true for companies.
                return true;
            }
        }

        /// <summary>
        /// Set for currencies without decimals; the inverse of HasDecimals.
        /// </summary>
        public bool RoundTo100 { get { return !CurrencyUtil.HasDecimals(_Currency); } }
        public bool HasDecimals { get { return CurrencyUtil.HasDecimals(_Currency); } }

        public bool SameCurrency(byte cur, byte cur2)
        {
            // Two currencies match when they are equal, or when each is either 0 or the company
            // currency. With company currency 5: (0, 5) is true, (5, 6) is false, and (6, 6) is
            // true by equality alone.
            if (cur == cur2)
                return true;
            return SameCurrency(cur) && SameCurrency(cur2);
        }
        public bool SameCurrency(Currencies cur, Currencies cur2)
        {
            if (cur == cur2)
                return true;
            return SameCurrency((byte)cur) && SameCurrency((byte)cur2);
        }

        public bool SameCurrency(Currencies cur)
        {
            // 0 stands for the company currency.
            return (byte)cur == 0 || (byte)cur == _Currency;
        }
        public bool SameCurrency(byte cur)
        {
            return cur == 0 || cur == _Currency;
        }

        public bool _HasWithholding
        {
            get
            {
                return _Country == 202 || _Country == 213;  // 202=Norway, 213=Sweden
            }
        }

        public CountryCode _CountryId
        {
            get { return (CountryCode)_Country; }
            // Stored as a byte, so the setter keeps only the low eight bits of the enum value.
            set { _Country = (byte)value; }
        }

        public Currencies _CurrencyId
        {
            get { return (Currencies)_Currency; }
            set { _Currency = (byte)value; }
        }

        public int NumberOfDimensions
        {
            // Low three bits of _Flags, so 0 to 7. The setter masks its value: setting 9 stores 1
            // (9 & 7) and leaves every other bit alone.
            get { return (int)(_Flags & 7); }
            set { _Flags = (_Flags & ~7L) | (value & 7); }
        }

        /// <summary>
        /// Access discord resellers
        /// </summary>
        public bool _ResellerAccess
        {
            // Inverted bit 3: a cleared bit grants access, so a zero flag word allows it.
            get { return (_Flags & 8) == 0; }
            set { _Flags = (value != false ? _Flags & ~8L : _Flags | 8); }
        }

        public bool _LogTableChanges
        {
            get { return (_Flags & 16) != 0; }
            set { _Flags = (value ? _Flags | 16L : _Flags & ~16L); }
        }
        public int _PaymentCodeOption
        {
            // Two bits at positions 6 and 7, values 0 to 3; GenerateFIK picks its prefix from it
            // and GenerateFIKInstruction the reference length. A flag word of 0xC0 reads as 3.
            get { return (int)(_Flags >> 6) & 3; }
            set { _Flags = (_Flags & ~(3L << 6)) | ((value & 3L) << 6); }
        }

        /// <summary>
        /// Ledger access
        /// </summary>
        public bool Ledger
        {
            // Inverted bit 8. Every module switch from here to InvClientName uses the same
            // inverted pattern, so a zeroed flag word enables them all.
            get { return (_Flags & 256) == 0; }
            set { _Flags = (value ? _Flags & ~256L : _Flags | 256); }
        }

        /// <summary>
        /// Bank statement access
        /// </summary>
        public bool BankStatement
        {
            get { return (_Flags & 512) == 0; }
            set { _Flags = (value ? _Flags & ~512L : _Flags | 512); }
        }

        /// <summary>
        /// Physical voucher access (in blockchain based voucher system)
        /// base.**_Flags
        /// </summary>
        public bool PhycicalVoucher
        {
            get { return (_Flags & 1024) == 0; }
            set { _Flags = (value ? _Flags & ~1024L : _Flags | 1024); }
        }

        /// <summary>
        /// Access to contacts
        /// </summary>
        public bool Contacts
        {
            get { return (_Flags & 2048) == 0; }
            set { _Flags = (value ? _Flags & ~2048L : _Flags | 2048); }
        }

        public bool Attachments
        {
            get { return (_Flags & 4096) == 0; }
            set { _Flags = (value ? _Flags & ~4096L : _Flags | 4096); }
        }

        public bool Debtor
        {
            get { return (_Flags & 8192) == 0; }
            set { _Flags = ((value) ? _Flags & ~8192L : _Flags | 8192); }
        }

        public bool Order
        {
            get { return (_Flags & 16384) == 0; }
            set { _Flags = ((value) ? _Flags & ~16384L : _Flags | 16384); }
        }

        public bool Creditor
        {
            get { return (_Flags & 32768) == 0; }
            set { _Flags = ((value) ? _Flags & ~32768L : _Flags | 32768); }
        }

        public bool Purchase
        {
            get { return (_Flags & 65536) == 0; }
            set { _Flags = ((value) ? _Flags & ~65536L : _Flags | 65536); }
        }

        public bool Inventory
        {
            get { return (_Flags & 131072) == 0; }
            set { _Flags = ((value) ? _Flags & ~131072L : _Flags | 131072); }
        }


        public bool InvBOM
        {
            get { return (_Flags & 262144) == 0; }
            set { _Flags = ((value) ? _Flags & ~262144L : _Flags | 262144); }
        }

        /// <summary>
        /// InvoiceCost
        /// </summary>
        public bool InvPrice
        {
            get { return (_Flags & 524288) == 0; }
            set { _Flags = ((value) ? _Flags & ~524288L : _Flags | 524288); }
        }

        /// <summary>
        /// InvItemCustomer
        /// </summary>
        public bool InvClientName
        {
            get { return (_Flags & 1048576) == 0; }
            set { _Flags = ((value) ? _Flags & ~1048576L : _Flags | 1048576); }
        }

        public bool Project
        {
            // Bit 21 with normal sense, unlike the switches above: set means on, so a zeroed flag
            // word starts with projects off.
            get { return (_Flags & 2097152L) != 0; }
            set { _Flags = ((value) ? _Flags | 2097152L : _Flags & ~2097152L); }
        }

        /// <summary>
        /// Indicates that Storages are enabled.
        /// </summary>
        public bool Storage
        {
            // Bit 22; Warehouse, Location and StorageOnAll all require it as well.
            get { return (_Flags & 4194304L) != 0; }
            set { _Flags = ((value) ? _Flags | 4194304L : _Flags & ~4194304L); }
        }

        public bool Warehouse
        {
            // True only when bits 22 and 23 are both set, while the setter touches only bit 23;
            // setting Warehouse to true reads back false unless Storage is also on.
            get { return (_Flags & (1 << 23 | 1 << 22)) == (1 << 23 | 1 << 22); }
            set { _Flags = ((value) ? _Flags | (1 << 23) : _Flags & ~(1L << 23)); }
        }

        /// <summary>
        /// If not multi warehouse then also multi warehouse
        /// </summary>
        public bool Location
        {
            // Requires bits 24, 23 and 22, so it implies Warehouse and Storage; the setter changes
            // only bit 24.
            get { return (_Flags & (1 << 24 | 1 << 23 | 1 << 22)) == (1 << 24 | 1 << 23 | 1 << 22); }
            set { _Flags = ((value) ? _Flags | (1 << 24) : _Flags & ~(1L << 24)); }
        }

        public bool ItemVariants
        {
            get { return (_Flags & (1 << 25)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 25) : _Flags & ~(1L << 25)); }
        }

        public bool CRM
        {
            get { return (_Flags & (1 << 26)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 26) : _Flags & ~(1L << 26)); }
        }

        public bool SerialBatchNumbers
        {
            get { return (_Flags & (1 << 27)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 27) : _Flags & ~(1L << 27)); }
        }

        /// <summary>
        /// Creditor prices (dimension on cost) is on
        /// Only used in content with currencyADO. 
        /// </summary>
        public bool CreditorPrice
        {
            get { return (_Flags & (1 << 28)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 28) : _Flags & ~(1L << 28)); }
        }

        public bool Shipments
        {
            get { return (_Flags & (1 << 29)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 29) : _Flags & ~(1L << 29)); }
        }

        public bool StorageOnAll
        {
            // Requires bit 30 plus the Warehouse bits 23 and 22; the setter changes only bit 30.
            get { return (_Flags & (1 << 30 | 1 << 23 | 1 << 22)) == (1 << 30 | 1 << 23 | 1 << 22); }
            set { _Flags = ((value) ? _Flags | (1 << 30) : _Flags & ~(1L << 30)); }
        }

        public bool DeliveryAddress  // true= show delivery address
        {
            // Inverted bit 31; the 1L matters, because an int 1 << 31 is negative and would
            // sign-extend into every higher bit.
            get { return (_Flags & (1L << 31)) == 0; }
            set { _Flags = ((value) ? _Flags & ~(1L << 31) : _Flags | (1L << 31)); }
        }

        public bool _CheckEAN
        {
            get { return (_Flags & (1L << 32)) == 0; }
            set { _Flags = ((value) ? _Flags & ~(1L << 32) : _Flags | (1L << 32)); }
        }

        public bool PurchaseCharges
        {
            get { return (_Flags & (1L << 33)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 33) : _Flags & ~(1L << 33)); }
        }

        public bool AllowMinusDebCre
        {
            get { return (_Flags & (1L << 34)) == 0; }
            set { _Flags = ((value) ? _Flags & ~(1L << 34) : _Flags | (1L << 34)); }
        }

        public bool _RestateCostPerLocation
        {
            get { return (_Flags & (1L << 35)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 35) : _Flags & ~(1L << 35)); }
        }

        /// <summary>
        /// Updatere kostprisen i varekartoteket ved k¯b
        /// </summary>
        public bool _UpdateCostOnPurchase // updateCostOnPurchase
        {
            get { return (_Flags & (1L << 36)) == 0; }
            set { _Flags = ((value) ? _Flags & ~(1L << 36) : _Flags | (1L << 36)); }
        }

        public bool _AllowNegativStock
        {
            get { return (_Flags & (1L << 37)) == 0; }
            set { _Flags = ((value) ? _Flags & ~(1L << 37) : _Flags | (1L << 37)); }
        }

        public bool Packnote
        {
            get { return (_Flags & (1L << 38)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 38) : _Flags & ~(1L << 38)); }
        }

        public bool Production
        {
            get { return (_Flags & (1L << 39)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 39) : _Flags & ~(1L << 39)); }
        }

        /// <summary>
        /// Order and Offer lines
        /// </summary>
        public StorageRegister _OrderLineStorage
        {
            // Two bits at 40 and 41 hold a StorageRegister value from 0 to 3, and the setter masks
            // to two bits; _PurchaseLineStorage uses the same layout at 42 and 43.
            get {  return (StorageRegister)((_Flags >> 40) & 3); }
            set {  _Flags = (_Flags & ~(3L << 40)) | (((int)value & 3L) << 40);  }
        }

        /// <summary>
        /// Purchase and CreditorOffer lines
        /// </summary>
        public StorageRegister _PurchaseLineStorage
        {
            get { return (StorageRegister)((_Flags >> 42) & 3); }
            set { _Flags = (_Flags & ~(3L << 42)) | (((int)value & 3L) << 42); }
        }

        public bool _OrderLineOne
        {
            // Inverted bit 44: on while the bit is clear.
            get { return (_Flags & (1L << 44)) == 0; }
            set { _Flags = ((value) ? _Flags & ~(1L << 44) : _Flags | (1L << 44)); }
        }

        public bool _PurchaseLineOne
        {
            get { return (_Flags & (1L << 45)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 45) : _Flags & ~(1L << 45)); }
        }

        public bool _OnHandScreenInOrder
        {
            // Bit 49; in this region the bits are not in declaration order (44, 45, 49, 46, 47,
            // 50, 51 to 52, 48), so check the shift count before reusing a position.
            get { return (_Flags & (1L << 49)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 49) : _Flags & ~(1L << 49)); }
        }

        public bool _OrderLineEditDelivered
        {
            get { return (_Flags & (1L << 46)) == 0; }
            set { _Flags = ((value) ? _Flags & ~(1L << 46) : _Flags | (1L << 46)); }
        }

        public bool _PurchaseLineEditDelivered
        {
            get { return (_Flags & (1L << 47)) == 0; }
            set { _Flags = ((value) ? _Flags & ~(1L << 47) : _Flags | (1L << 47)); }
        }

        public bool _OnHandScreenInPurchase
        {
            get { return (_Flags & (1L << 50)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 50) : _Flags & ~(1L << 50)); }
        }

        public int _AutoSettlement
        {
            // Two bits at 51 and 52, values 0 to 3.
            get { return (int)((_Flags >> 51) & 3); }
            set { _Flags = (_Flags & ~(3L << 51)) | ((value & 3L) << 51); }
        }
        public bool _InvoiceAccountOnInvTrans
        {
            get { return (_Flags & (1L << 48)) == 0; }
            set { _Flags = ((value) ? _Flags & ~(1L << 48) : _Flags | (1L << 48)); }
        }

        public int _ConvertedFrom
        {
            // Four-bit value split over two words: bits 53 to 55 of _Flags hold the low three bits
            // and bit 20 of _Flags3 the fourth. Setting 9 (binary 1001) stores 1 in _Flags and 1
            // in _ConvertedBit, and the getter returns 1 + (1 << 3) = 9; values above 15 lose
            // their higher bits.
            get { return (int)((_Flags >> 53) & 7) + (_ConvertedBit << 3); }
            set { 
                _Flags = (_Flags & ~(7L << 53)) | ((long)(value & 7) << 53);
                _ConvertedBit = (value >> 3) & 1;
            }
        }

        public bool _BlockSendEmail
        {
            get { return (_Flags & (1L << 56)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 56) : _Flags & ~(1L << 56)); }
        }

        public bool _FullPrimo
        {
            get { return (_Flags & (1L << 57)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 57) : _Flags & ~(1L << 57)); }
        }
        public bool _InvoiceUseQtyNow
        {
            get { return (_Flags & (1L << 58)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 58) : _Flags & ~(1L << 58)); }
        }

        public bool _InvoiceShowEmptyLines
        {
            get { return (_Flags & (1L << 59)) != 0; }
            set { _Flags = ((value) ? _Flags | (1L << 59) : _Flags & ~(1L << 59)); }
        }

        public bool FirstInvoice
        {
            // From here to _AllowTransGUID the properties read _Flags2.
            get { return (_Flags2 & 1) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | 1 : _Flags2 & ~1); }
        }

        public bool ProjectTask
        {
            get { return (_Flags2 & (1 << 1)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 1) : _Flags2 & ~(1L << 1)); }
        }

        public bool ProjectBudget
        {
            get { return (_Flags2 & (1 << 2)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1 << 2) : _Flags2 & ~(1L << 2)); }
        }

        public bool Payroll
        {
            get { return (_Flags2 & (1 << 3)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 3) : _Flags2 & ~(1L << 3)); }
        }

        public bool _UseActualCostPrice
        {
            get { return (_Flags2 & (1 << 4)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 4) : _Flags2 & ~(1L << 4)); }
        }

        public bool _UseQtyInLedger
        {
            get { return (_Flags2 & (1 << 5)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 5) : _Flags2 & ~(1L << 5)); }
        }

        /// <summary>
        /// Paper Format: vatProfile used to calculate localvat for transactions
        /// </summary>
        public bool _UseVatOperation
        {
            get { return (_Flags2 & (1L << 6)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 6) : _Flags2 & ~(1L << 6)); }
        }

        public bool _DirectDebit
        {
            get { return (_Flags2 & (1L << 7)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 7) : _Flags2 & ~(1L << 7)); }
        }

        public bool _UseUnrealizedVat
        {
            get { return (_Flags2 & (1L << 8)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 8) : _Flags2 & ~(1L << 8)); }
        }
        
        public bool UnitConversion
        {
            get { return (_Flags2 & (1L << 9)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 9) : _Flags2 & ~(1L << 9)); }
        }
         
        public int NumberOfVariants
        {
            get
            {
                // Three bits at 10 to 12 of _Flags2, but the result is 0 whenever ItemVariants is
                // off and at least 1 when it is on: a stored 0 with ItemVariants on reads as 1, a
                // stored 3 with it off reads as 0.
                if (!ItemVariants)
                    return 0;
                return Math.Max((int)(_Flags2 >> 10) & 7, 1);
            }
            // The uint cast and mask keep exactly three bits, so -1 is stored as 7.
            set { _Flags2 = (_Flags2 & ~(7L << 10)) | (((uint)value & 7) << 10); }
        }

        public bool TimeManagement
        {
            get { return (_Flags2 & (1L << 13)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 13) : _Flags2 & ~(1L << 13)); }
        }

        /// <summary>
        /// Do we use 2 accounts for purchases Purchase and Carriage
        /// </summary>
        public bool PurchaseAccounts
        {
            get { return (_Flags2 & (1L << 14)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 14) : _Flags2 & ~(1L << 14)); }
        }

        /// <summary>
        /// If master do not want to allow delete of record with lines
        /// </summary>
        public bool _AllowDeleteOrderWithLines
        {
            get { return (_Flags2 & (1L << 15)) == 0; }
            set { _Flags2 = ((value) ? _Flags2 & ~(1L << 15) : _Flags2 | (1L << 15)); }
        }

        /// <summary>
        /// If master do not want to allow delete of record with lines
        /// </summary>
        public bool _AllowDeletePurchaseWithLines
        {
            get { return (_Flags2 & (1L << 16)) == 0; }
            set { _Flags2 = ((value) ? _Flags2 & ~(1L << 16) : _Flags2 | (1L << 16)); }
        }

        public bool TraceFieldChanges
        {
            get { return (_Flags2 & (1L << 17)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 17) : _Flags2 & ~(1L << 17)); }
        }

        public bool InvDuty
        {
            get { return (_Flags2 & (1L << 18)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 18) : _Flags2 & ~(1L << 18)); }
        }

        public bool Profiles
        {
            get { return (_Flags2 & (1L << 19)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 19) : _Flags2 & ~(1L << 19)); }
        }

        public bool FixedAsset
        {
            get { return (_Flags2 & (1L << 20)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 20) : _Flags2 & ~(1L << 20)); }
        }

        public bool ProjectMaterial
        {
            get { return (_Flags2 & (1L << 21)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 21) : _Flags2 & ~(1L << 21)); }
        }

        public bool _InvoiceUseQtyNowCre
        {
            get { return (_Flags2 & (1L << 22)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 22) : _Flags2 & ~(1L << 22)); }
        }

        public bool Bilagscan
        {
            get { return (_Flags2 & (1L << 23)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 23) : _Flags2 & ~(1L << 23)); }
        }

        public bool CreditorPacknote
        {
            get { return (_Flags2 & (1L << 24)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 24) : _Flags2 & ~(1L << 24)); }
        }

        public bool SetupSizes
        {
            get { return (_Flags2 & (1L << 25)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 25) : _Flags2 & ~(1L << 25)); }
        }
        public bool ApproveSalesOrders
        {
            get { return (_Flags2 & (1L << 26)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 26) : _Flags2 & ~(1L << 26)); }
        }
        public bool ApprovePurchaseOrders
        {
            get { return (_Flags2 & (1L << 27)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 27) : _Flags2 & ~(1L << 27)); }
        }
        /// <summary>
        /// If onhand not finds load item variants at impact stock calulation (bug mentioned in v9)
        /// </summary>
        public bool _LoadVariantsInCounting
        {
            get { return (_Flags2 & (1L << 28)) == 0; }
            set { _Flags2 = ((value) ? _Flags2 & ~(1L << 28) : _Flags2 | (1L << 28)); }
        }
        public bool _DimFromProject
        {
            get { return (_Flags2 & (1L << 29)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 29) : _Flags2 & ~(1L << 29)); }
        }
        public int SendApproveReminder
        {
            // Seven bits at 31 to 37 of _Flags2, values 0 to 127; the setter masks, so 130 is
            // stored as 2.
            get { return (int)((_Flags2 >> 31) & 127); }
            set { _Flags2 = (_Flags2 & ~(127L << 31)) | ((value & 127L) << 31); }
        }
        public bool ProductCatalog
        {
            get { return (_Flags2 & (1L << 38)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 38) : _Flags2 & ~(1L << 38)); }
        }
        public bool InvBOMVariant
        {
            // True only when its own bit is set and both InvBOM and ItemVariants are on.
            get { return (_Flags2 & (1L << 39)) != 0 && InvBOM && ItemVariants; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 39) : _Flags2 & ~(1L << 39)); }
        }
        public bool MyProjects
        {
            get { return (_Flags2 & (1L << 40)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 40) : _Flags2 & ~(1L << 40)); }
        }
        public bool _PacknoteShowEmptyLines
        {
            get { return (_Flags2 & (1L << 41)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 41) : _Flags2 & ~(1L << 41)); }
        }
        public bool _UpdateDeliveryDate
        {
            get { return (_Flags2 & (1L << 42)) == 0; }
            set { _Flags2 = ((value) ? _Flags2 & ~(1L << 42) : _Flags2 | (1L << 42)); }
        }
        public bool _ProjShowPctAcontoInvoice
        {
            get { return (_Flags2 & (1L << 43)) == 0; }
            set { _Flags2 = ((value) ? _Flags2 & ~(1L << 43) : _Flags2 | (1L << 43)); }
        }
        public bool _ProjZeroInvoice
        {
            get { return (_Flags2 & (1L << 44)) == 0; }
            set { _Flags2 = ((value) ? _Flags2 & ~(1L << 44) : _Flags2 | (1L << 44)); }
        }
        public bool _ProjOrderInvoice
        {
            get { return (_Flags2 & (1L << 45)) == 0; }
            set { _Flags2 = ((value) ? _Flags2 & ~(1L << 45) : _Flags2 | (1L << 45)); }
        }
        public bool _AllowDocumentGuid
        {
            get { return (_Flags2 & (1L << 46)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 46) : _Flags2 & ~(1L << 46)); }
        }
        public bool _CheckWarehouse
        {
            get { return (_Flags2 & (1L << 47)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 47) : _Flags2 & ~(1L << 47)); }
        }
        public bool _RestateCostPerWarehouse
        {
            get { return (_Flags2 & (1L << 48)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 48) : _Flags2 & ~(1L << 48)); }
        }
        public bool _DebtorBudget
        {
            get { return (_Flags2 & (1L << 49)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 49) : _Flags2 & ~(1L << 49)); }
        }
        public bool _CreditorBudget
        {
            get { return (_Flags2 & (1L << 50)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 50) : _Flags2 & ~(1L << 50)); }
        }
        public bool _ProjQuickInvoice
        {
            get { return (_Flags2 & (1L << 51)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 51) : _Flags2 & ~(1L << 51)); }
        }
        public bool _ProjectPlanning
        {
            get { return (_Flags2 & (1L << 53)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 53) : _Flags2 & ~(1L << 53)); }
        }
        public bool _UpdatePurchasePrice
        {
            get { return (_Flags2 & (1L << 54)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 54) : _Flags2 & ~(1L << 54)); }
        }
        public bool FullPackage
        {
            // Inverted bit 55: on while the bit is clear.
            get { return (_Flags2 & (1L << 55)) == 0; }
            set { _Flags2 = ((value) ? _Flags2 & ~(1L << 55) : _Flags2 | (1L << 55)); }
        }
        public bool _CollectionLetter
        {
            get { return (_Flags2 & (1L << 56)) == 0; }
            set { _Flags2 = ((value) ? _Flags2 & ~(1L << 56) : _Flags2 | (1L << 56)); }
        }
        public bool Aiia
        {
            get { return (_Flags2 & (1L << 57)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 57) : _Flags2 & ~(1L << 57)); }
        }
        public bool IntegrationPack
        {
            get { return (_Flags2 & (1L << 58)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 58) : _Flags2 & ~(1L << 58)); }
        }
        public bool _AllowTransGUID
        {
            get { return (_Flags2 & (1L << 59)) != 0; }
            set { _Flags2 = ((value) ? _Flags2 | (1L << 59) : _Flags2 & ~(1L << 59)); }
        }
        public bool _ApproveOnEmail
        {
            // From here the properties read _Flags3; bit 0 is inverted, so this option is on in a
            // zeroed word.
            get { return (_Flags3 & 1) == 0; }
            set { _Flags3 = ((value) ? _Flags3 & ~1L : _Flags3 | 1); }
        }
        public bool _MandatoryOnAccountItem
        {
            get { return (_Flags3 & 2) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | 2 : _Flags3 & ~2L); }
        }
        public bool _InvGroups
        {
            get { return (_Flags3 & 4) == 0; }
            set { _Flags3 = ((value) ? _Flags3 & ~4L : _Flags3 | 4); }
        }
        public bool _ProjPrintInvoice
        {
            get { return (_Flags3 & 8) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | 8 : _Flags3 & ~8L); }
        }
        public int _BankStatus
        {
            // Two bits at 4 and 5 of _Flags3, values 0 to 3.
            get { return (int)((_Flags3 >> 4) & 3); }
            set { _Flags3 = (_Flags3 & ~(3L << 4)) | ((uint)(value & 3) << 4); }
        }
        public bool _PaperFlowSaveCreditors
        {
            get { return (_Flags3 & 64) == 0; }
            set { _Flags3 = ((value) ? _Flags3 & ~64L : _Flags3 | 64); }
        }
        public OIOUBLIncludeOptions _OIOUBLIncludeOptions
        {
            // Two bits at 7 and 8 of _Flags3, masked by the setter.
            get { return (OIOUBLIncludeOptions)((_Flags3 >> 7) & 3); }
            set { _Flags3 = (_Flags3 & ~(3L << 7)) | (((long)value & 3L) << 7); }
        }
        public bool DATEV
        {
            get { return (_Flags3 & 512) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | 512 : _Flags3 & ~512L); }
        }
        /// <summary>
        /// Private; changed only through DocumentScanner.
        /// </summary>
        bool AzureScan
        {
            get { return (_Flags3 & 1024) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | 1024 : _Flags3 & ~1024L); }
        }
        public bool InvPackaging
        {
            get { return (_Flags3 & 2048) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | 2048 : _Flags3 & ~2048L); }
        }
        public bool InvLastMovement
        {
            get { return (_Flags3 & 4096) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | 4096 : _Flags3 & ~4096L); }
        }
        public bool _AutoScanVoucher
        {
            get { return (_Flags3 & 8192) == 0; }
            set { _Flags3 = ((value) ? _Flags3 & ~8192L : _Flags3 | 8192); }
        }
        public bool _DeactivateSendNemhandel
        {
            get { return (_Flags3 & 16384) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | 16384 : _Flags3 & ~16384L); }
        }
        public bool _AllowPurchaseVatOnSales
        {
            get { return (_Flags3 & 32768) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | 32768 : _Flags3 & ~32768L); }
        }
        public bool _UnivisorUpload
        {
            get { return (_Flags3 & 65536) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | 65536 : _Flags3 & ~65536L); }
        }

        public bool _ScanPaymentData
        {
            get { return (_Flags3 & 131072) == 0; }
            set { _Flags3 = ((value) ? _Flags3 & ~131072L : _Flags3 | 131072); }
        }

        public bool CreditorBankApprovement
        {
            get { return (_Flags3 & 262144) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | 262144 : _Flags3 & ~262144); }
        }
        public bool _ScanMatchBank
        {
            get { return (_Flags3 & 524288) == 0; }
            set { _Flags3 = ((value) ? _Flags3 & ~524288L : _Flags3 | 524288); }
        }

        int _ConvertedBit
        {
            // Bit 20 of _Flags3, the high bit of _ConvertedFrom, whose setter passes only 0 or 1.
            get { return (int)(_Flags3 >> 20) & 1; }
            set { _Flags3 = (_Flags3 & ~(1L << 20)) | ((long)value << 20); }
        }    

        public bool eDeliveryMapping
        {
            get { return (_Flags3 & (1 << 21)) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | (1 << 21) : _Flags3 & ~(1 << 21)); }
        }

        public bool _NemhandelUpdateBankDetails
        {
            get { return (_Flags3 & (1 << 22)) != 0; }
            set { _Flags3 = ((value) ? _Flags3 | (1 << 22) : _Flags3 & ~(1 << 22)); }
        }
        /// <summary>
        /// True when sending is not deactivated and the country byte is a value defined in
        /// PeppolSupportedCountries.
        /// </summary>
        public bool _OIOUBLSendOnServer => !_DeactivateSendNemhandel && Enum.IsDefined(typeof(PeppolSupportedCountries), _Country);
        
        public bool _ProjectBudgetMonth
        {
            // Also requires ProjectBudget.
            get { return (_Flags3 & (1 << 23)) != 0 && ProjectBudget; }
            set { _Flags3 = ((value) ? _Flags3 | (1 << 23) : _Flags3 & ~(1 << 23)); }
        }

        public bool SaveRowIdForReference
        {
            get { return (_Flags3 & (1 << 24)) != 0 ; }
            set { _Flags3 = ((value) ? _Flags3 | (1 << 24) : _Flags3 & ~(1 << 24)); }
        }
        public bool _NemhandelAutoCreateCreditor
        {
            // Inverted bit 25: on while the bit is clear.
            get { return (_Flags3 & (1 << 25)) == 0; }
            set { _Flags3 = ((value) ? _Flags3 & ~(1L << 25) : _Flags3 | (1 << 25)); }
        }
        public PayableDocumentScanners DocumentScanner
        {
            // Two bits encode three states. Bilagscan wins when both are set, so such a word reads
            // as Paperflow; the setter always clears the other bit, and a value outside the three
            // cases changes nothing.
            get
            {
                if (Bilagscan)
                    return PayableDocumentScanners.Paperflow;
                else
                    return AzureScan ? PayableDocumentScanners.Azure : PayableDocumentScanners.None;
            }
            set
            {
                switch (value)
                {
                    case PayableDocumentScanners.Paperflow:
                        Bilagscan = true;
                        AzureScan = false;
                        break;
                    case PayableDocumentScanners.Azure:
                        Bilagscan = false;
                        AzureScan = true;
                        break;
                    case PayableDocumentScanners.None:
                        AzureScan = Bilagscan = false;
                        break;
                }
            }
        }
        public Type BaseEntityType()
        {
            return typeof(Company);
        }
        public override bool Equals(object obj)
        {
            // Row ids decide as soon as either side has one; two unsaved companies (both 0) are
            // equal only when they are the same object, and a null or non-Company argument gives
            // false.
            var o = obj as Company;
            if (o != null)
            {
                if (o._RowId != 0 || _RowId != 0)
                    return _RowId == o._RowId;
            }
            return (object)this == (object)o;
        }
        public override int GetHashCode()
        {
            // Uses the same row id as Equals, so equal companies hash alike.
            return _RowId;
        }
        #region save/load
        static public int _version(int ClientAPIVersion)
        {
            // Maps a client API version to the newest stream format it understands, from 8 to 16:
            // 91 gives 15, and 92 or above gives 16; loadFields accepts exactly this range.
            if (ClientAPIVersion >= 92) return 16;
            if (ClientAPIVersion >= 90) return 15;
            if (ClientAPIVersion >= 89) return 14;
            if (ClientAPIVersion >= 77) return 13;
            if (ClientAPIVersion >= 76) return 12;
            if (ClientAPIVersion >= 70) return 11;
            if (ClientAPIVersion >= 68) return 10;
            if (ClientAPIVersion >= 67) return 9;
            return 8;
        }

        public int Version(int ClientAPIVersion)
        {
            return _version(ClientAPIVersion);
        }

        public int ClassId() { return CLASSID; }
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            // Saves every field with the company's own rights value.
            saveFields(w, SaveVersion, true, _Rights);
        }

        public void saveFields(CustomWriter w, int SaveVersion, bool AllFields, long UserRights)
        {
            // Writes the record in the layout loadFields reads: a flags word telling which
            // optional values follow, fixed header values, a format-dependent block, a byte saying
            // whether the full field set follows, and then the remaining optional fields when
            // AllFields is set. Each optional value is written only when its flag bit is set, and
            // the order of writes must match the reads in loadFields exactly.
            long flags = 0;
            if (_Id != null)
                flags |= 1 << 3;
            if (_Deactivated.HasValue())
                flags |= 1 << 18;
            if (_Accountant != 0)
                flags |= 1 << 19;
            if (_Deleted.HasValue())
                flags |= 1 << 20;
            if (_BackupFrom != 0)
                flags |= 1 << 21;
            if (AttachmentFlags != 0)
                flags |= 1 << 22;

            if (_ClientId != null)
                flags |= 1L << 32;
            if (_EORI != null)
                flags |= 1L << 33;

            // Bit 42 is set only for format 16, the only format whose header has a slot for this
            // string.
            if (_IndustryCode != null && SaveVersion >= 16)
                flags |= 1L << 42;

            // Bits 48 and 49 hold SQLdb minus 1, and loadFields adds 1 back: SQLdb 3 stores 2 and
            // reads back as 3, while SQLdb 0 or 1 stores nothing and reads back as 1.
            if (SQLdb > 1)
                flags |= (long)((SQLdb - 1) & 3) << 48;

            // Bits for the remaining fields are set only when AllFields, so a partial save never
            // announces them.
            if (AllFields)
            {
                if (_Address1 != null)
                    flags |= 1;
                if (_Address2 != null)
                    flags |= 1 << 1;
                if (_Address3 != null)
                    flags |= 1 << 2;
                if (_Dim1 != null)
                    flags |= 1 << 4;
                if (_Dim2 != null)
                    flags |= 1 << 5;
                if (_Dim3 != null)
                    flags |= 1 << 6;
                if (_Dim4 != null)
                    flags |= 1 << 7;
                if (_Dim5 != null)
                    flags |= 1 << 8;
                if (_Phone != null)
                    flags |= 1 << 9;
                if (_NationalBank != null)
                    flags |= 1 << 10;
                if (_SWIFT != null)
                    flags |= 1 << 11;
                if (_IBAN != null)
                    flags |= 1 << 12;
                if (_FIK != null)
                    flags |= 1 << 13;
                if (_Duns != null)
                    flags |= 1 << 14;
                if (_Variant1 != null)
                    flags |= 1 << 15;
                if (_Variant2 != null)
                    flags |= 1 << 16;
                if (_Withholding != null)
                    flags |= 1 << 17;

                // Fields from later formats are flagged only when the target format has them; the
                // writes below test only the flag, so this gate is what keeps them out of older
                // streams.
                if (SaveVersion >= 9)
                {
                    if (_Director != null)
                        flags |= 1L << 23;
                    if (_Chairman != null)
                        flags |= 1 << 24;
                    if (_VatNumber != null)
                        flags |= 1 << 25;
                    if (_CreditorIdNumber != null)
                        flags |= 1 << 26;
                    if (_Www != null)
                        flags |= 1 << 27;
                    if (_Email != null)
                        flags |= 1 << 28;
                    if (_Fax != null)
                        flags |= 1 << 29;
                }
                if (_Court != null && SaveVersion >= 10)
                    flags |= 1 << 30;
                if (_GLN != null && SaveVersion >= 11)
                    flags |= 1L << 31;
                if (SaveVersion >= 13)
                {
                    if (_BankName != null)
                        flags |= 1L << 34;
                    // The user-field bit is set when either the raw bytes or a live row exist.
                    if (_CustomFields != null)
                        flags |= 1L << 35;
                    else if (userFields != null)
                        flags |= 1L << 35;
                    if (_Variant3 != null)
                        flags |= 1L << 36;
                    if (_Variant4 != null)
                        flags |= 1L << 37;
                    if (_Variant5 != null)
                        flags |= 1L << 38;
                    if (_StartupUrl != null)
                        flags |= 1L << 39;
                    if (_MobilePay != 0)
                        flags |= 1L << 40;
                    if (_ForwardEmail != null)
                        flags |= 1L << 41;
                    if (_Accountant2 != 0 && SaveVersion >= 16)
                        flags |= 1L << 43;
                    if (_GroupCurrency != 0 && SaveVersion >= 16)
                        flags |= 1L << 44;
                    if (_Invoices != 0 && SaveVersion >= 16)
                        flags |= 1L << 45;
                    if (_BrandGroup != null && SaveVersion >= 16)
                        flags |= 1L << 46;
                    if (_CategoryGroup != null && SaveVersion >= 16)
                        flags |= 1L << 47;
                    if (_LastOpen.HasValue() && SaveVersion >= 16)
                        flags |= 1L << 50;
                }
            }

            w.writeNum(flags);

            w.writeNum(_RowId);
            w.writeNum(_OwnerUid);
            w.writeByte(_Country);
            w.writeByte(_Currency);
            w.writeByte(_FlagsAdmin);
            w.writeNum(_Flags);
            w.write(_Name);
            // Constant written into the slot that loadFields reads into _ident.
            w.writeByte(123);
            w.writeNum(UserRights);
            w.writeByte((byte)_CompanyType);
            Streaming.writeSmallDate(_Created, w);
            // These tests use the flags just computed, so each value is written exactly when its
            // bit was set.
            if ((flags & (1 << 20)) != 0)
                Streaming.writeSmallDate(_Deleted, w);
            if ((flags & (1 << 18)) != 0)
                Streaming.writeSmallDate(_Deactivated, w);
            if ((flags & (1 << 19)) != 0)
                w.writeNum(_Accountant);
            Streaming.writeSmallDate(_LastInvoice, w);
            if ((flags & (1 << 21)) != 0)
                w.writeNum(_BackupFrom);
            if ((flags & (1 << 22)) != 0)
                w.writeByte(AttachmentFlags);
            // _Invoices sits in the header, but its bit is set only for full saves in format 16.
            if ((flags & (1L << 45)) != 0)
                w.writeByte(_Invoices);
            if (SaveVersion >= 12)
            {
                w.writeByte(_VatPeriod);
                if ((flags & (1 << 3)) != 0)
                    w.writeNotNullStr(_Id);
                if ((flags & (1L << 32)) != 0)
                    w.writeNotNullStr(_ClientId);
                if ((flags & (1L << 33)) != 0)
                    w.writeNotNullStr(_EORI);
                if (SaveVersion >= 14)
                {
                    Streaming.writeSmallDate(_LastPosting, w);
                    Streaming.writeSmallDate(_LastBanking, w);
                    w.writeNum(_NInbox);
                    w.writeNum(_Flags2);
                    if (SaveVersion >= 15)
                    {
                        w.writeNum(_NJournal);
                        if (SaveVersion >= 16)
                        {
                            w.writeNum(_Flags3);
                            if ((flags & (1L << 42)) != 0)
                                w.writeNotNullStr(_IndustryCode);
                        }
                    }
                }
            }
            // Marker the reader checks before reading the rest; 0 ends the record here.
            w.writeByte((byte)(AllFields ? 1 : 0));
            if (AllFields)
            {
                // Formats 11 to 13 keep _Flags2 in this position; from 14 it is in the header
                // instead.
                if (SaveVersion < 14 && SaveVersion >= 11)
                    w.writeNum(_Flags2);
                // Stored in hundreds: 12345 is written as 123 and reads back as 12300.
                if (SaveVersion >= 10)
                    w.writeNum(_TransInYear / 100);
                if ((flags & 1) != 0)
                    w.writeNotNullStr(_Address1);
                if ((flags & (1 << 1)) != 0)
                    w.writeNotNullStr(_Address2);
                if ((flags & (1 << 2)) != 0)
                    w.writeNotNullStr(_Address3);
                // _Id is written here only before format 12; from 12 it is in the header.
                if (SaveVersion < 12 && (flags & (1 << 3)) != 0)
                    w.writeNotNullStr(_Id);
                if ((flags & (1 << 4)) != 0)
                    w.writeNotNullStr(_Dim1);
                if ((flags & (1 << 5)) != 0)
                    w.writeNotNullStr(_Dim2);
                if ((flags & (1 << 6)) != 0)
                    w.writeNotNullStr(_Dim3);
                if ((flags & (1 << 7)) != 0)
                    w.writeNotNullStr(_Dim4);
                if ((flags & (1 << 8)) != 0)
                    w.writeNotNullStr(_Dim5);
                if ((flags & (1 << 9)) != 0)
                    w.writeNotNullStr(_Phone);
                if ((flags & (1 << 10)) != 0)
                    w.writeNotNullStr(_NationalBank);
                if ((flags & (1 << 11)) != 0)
                    w.writeNotNullStr(_SWIFT);
                if ((flags & (1 << 12)) != 0)
                    w.writeNotNullStr(_IBAN);
                if ((flags & (1 << 13)) != 0)
                    w.writeNotNullStr(_FIK);
                if ((flags & (1 << 14)) != 0)
                    w.writeNotNullStr(_Duns);
                w.writeByte(_FIKDebtorIdPart);
                if ((flags & (1 << 17)) != 0)
                    w.writeNotNullStr(_Withholding);
                // _Created is written a second time here, and loadFields reads it again at the
                // same place.
                Streaming.writeSmallDate(_Created, w);

                if ((flags & (1 << 15)) != 0)
                    w.writeNotNullStr(_Variant1);
                if ((flags & (1 << 16)) != 0)
                    w.writeNotNullStr(_Variant2);
                if ((flags & (1L << 23)) != 0)
                    w.writeNotNullStr(_Director);
                if ((flags & (1 << 24)) != 0)
                    w.writeNotNullStr(_Chairman);
                if ((flags & (1 << 25)) != 0)
                    w.writeNotNullStr(_VatNumber);
                if ((flags & (1 << 26)) != 0)
                    w.writeNotNullStr(_CreditorIdNumber);
                if ((flags & (1 << 27)) != 0)
                    w.writeNotNullStr(_Www);
                if ((flags & (1 << 28)) != 0)
                    w.writeNotNullStr(_Email);
                if ((flags & (1 << 29)) != 0)
                    w.writeNotNullStr(_Fax);
                if ((flags & (1 << 30)) != 0)
                    w.writeNotNullStr(_Court);
                if ((flags & (1L << 31)) != 0)
                    w.writeNotNullStr(_GLN);
                if ((flags & (1L << 34)) != 0)
                    w.writeNotNullStr(_BankName);
                if ((flags & (1L << 36)) != 0)
                    w.writeNotNullStr(_Variant3);
                if ((flags & (1L << 37)) != 0)
                    w.writeNotNullStr(_Variant4);
                if ((flags & (1L << 38)) != 0)
                    w.writeNotNullStr(_Variant5);
                if ((flags & (1L << 39)) != 0)
                    w.writeNotNullStr(_StartupUrl);
                if ((flags & (1L << 40)) != 0)
                    w.writeNum(_MobilePay);
                if ((flags & (1L << 41)) != 0)
                    w.writeNotNullStr(_ForwardEmail);
                if ((flags & (1L << 43)) != 0)
                    w.writeNum(_Accountant2);
                if ((flags & (1L << 44)) != 0)
                    w.writeByte(_GroupCurrency);
                if ((flags & (1L << 46)) != 0)
                    w.writeNotNullStr(_BrandGroup);
                if ((flags & (1L << 47)) != 0)
                    w.writeNotNullStr(_CategoryGroup);
                if ((flags & (1L << 50)) != 0)
                    Streaming.writeSmallDate(_LastOpen, w);
                // A live user-field row is packed against the current definitions and its buffer
                // is released after writing, or a single zero byte is written when packing gives
                // null; without a live row the raw bytes from the last load are written back
                // unchanged.
                if ((flags & (1L << 35)) != 0)
                {
                    if (userFields != null)
                    {
                        var um = userFields.PackFieldsInStreamingManager(UserFieldDef());
                        if (um != null)
                        {
                            w.writeBytes(um);
                            um.Release();
                        }
                        else
                            w.writeByte0();
                    }
                    else
                    {
                        Streaming.writeBytes(_CustomFields, w);
                    }
                }
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Reads what saveFields wrote in the same order and hands any format outside 8 to 16
            // to VersionException.Exit. Each optional field is read only when its bit is set and
            // is otherwise reset to null or 0, so a reused object keeps no stale values. The
            // registered company with the same row id, or this object, supplies the previous value
            // passed to Streaming.readString for every string.
            if (SavedWithVersion < 8 || SavedWithVersion > 16)
                VersionException.Exit(this, SavedWithVersion);
            long flags = r.readNum();

            _RowId = (int)r.readNum();
            // Resolved right after the row id is read, because every later string read refers to
            // it.
            var comp = Get(_RowId) ?? this;
            _OwnerUid = (int)r.readNum();
            _Country = r.readByte();
            _Currency = r.readByte();
            _FlagsAdmin = r.readByte();
            _Flags = r.readNum();
            _Name = Streaming.readString(r, comp._Name, 60);
            _ident = r.readByte();
            SQLdb = (int)(flags >> 48) & 3;
            SQLdb++;
            long tempRights = r.readNum();
            // A zero rights value keeps the rights already on this object.
            if (tempRights != 0)
                _Rights = tempRights;
            _CompanyType = (CompanyTypeType)r.readByte();
            // Optional header values are reset first so the absent ones end up empty.
            _Deleted = DateTime.MinValue;
            _Deactivated = DateTime.MinValue;
            _Accountant = 0;
            _BackupFrom = 0;
            AttachmentFlags = 0;
            _Created = Streaming.readSmallDate(r);
            if ((flags & (1L << 20)) != 0)
                _Deleted = Streaming.readSmallDateNull(r);
            if ((flags & (1L << 18)) != 0)
                _Deactivated = Streaming.readSmallDateNull(r);
            if ((flags & (1L << 19)) != 0)
                _Accountant = Streaming.readNum32Null(r);
            _LastInvoice = Streaming.readSmallDateNull(r);
            if ((flags & (1L << 21)) != 0)
                _BackupFrom = Streaming.readNum32Null(r);
            if ((flags & (1L << 22)) != 0)
                AttachmentFlags = r.readByte();
            if ((flags & (1L << 45)) != 0)
                _Invoices = r.readByte();

            if (SavedWithVersion >= 12)
            {
                _VatPeriod = r.readByte();
                if ((flags & (1L << 3)) != 0)
                    _Id = Streaming.readString(r, comp._Id, 20);
                else
                    _Id = null;
                if ((flags & (1L << 32)) != 0)
                    _ClientId = Streaming.readString(r, comp._ClientId, 20);
                else
                    _ClientId = null;
                if ((flags & (1L << 33)) != 0)
                    _EORI = Streaming.readString(r, comp._EORI, 20);
                else
                    _EORI = null;

                if (SavedWithVersion >= 14)
                {
                    _LastPosting = Streaming.readSmallDate(r);
                    _LastBanking = Streaming.readSmallDate(r);
                    _NInbox = (int)r.readNum();
                    _Flags2 = r.readNum();
                    if (SavedWithVersion >= 15)
                        _NJournal = (int)r.readNum();
                    if (SavedWithVersion >= 16)
                    {
                        _Flags3 = r.readNum();
                        if ((flags & (1L << 42)) != 0)
                            _IndustryCode = r.readString(_IndustryCode);
                        else _IndustryCode = null;
                    }
                }
            }

            // The all-fields marker; when it is 0, every field below keeps its current value.
            if (r.readByte() != 0)
            {
                if (SavedWithVersion < 14 && SavedWithVersion >= 11)
                    _Flags2 = r.readNum();
                // Multiplied back by 100 to match the save.
                if (SavedWithVersion >= 10)
                    _TransInYear = (int)r.readNum() * 100;
                if ((flags & 1) != 0)
                    _Address1 = Streaming.readString(r, comp._Address1, 40);
                else
                    _Address1 = null;

                if ((flags & (1 << 1)) != 0)
                    _Address2 = Streaming.readString(r, comp._Address2, 40);
                else
                    _Address2 = null;
                if ((flags & (1 << 2)) != 0)
                    _Address3 = Streaming.readString(r, comp._Address3, 40);
                else
                    _Address3 = null;
                if (SavedWithVersion < 12 && (flags & (1 << 3)) != 0)
                    _Id = Streaming.readString(r, comp._Id, 20);
                if ((flags & (1 << 4)) != 0)
                    _Dim1 = Streaming.readString(r, comp._Dim1, 15);
                else
                    _Dim1 = null;
                if ((flags & (1 << 5)) != 0)
                    _Dim2 = Streaming.readString(r, comp._Dim2, 15);
                else
                    _Dim2 = null;
                if ((flags & (1 << 6)) != 0)
                    _Dim3 = Streaming.readString(r, comp._Dim3, 15);
                else
                    _Dim3 = null;
                if ((flags & (1 << 7)) != 0)
                    _Dim4 = Streaming.readString(r, comp._Dim4, 15);
                else
                    _Dim4 = null;
                if ((flags & (1 << 8)) != 0)
                    _Dim5 = Streaming.readString(r, comp._Dim5, 15);
                else
                    _Dim5 = null;
                if ((flags & (1 << 9)) != 0)
                    _Phone = Streaming.readString(r, comp._Phone, 30);
                else
                    _Phone = null;
                if ((flags & (1 << 10)) != 0)
                    _NationalBank = Streaming.readString(r, comp._NationalBank, 30);
                else
                    _NationalBank = null;
                if ((flags & (1 << 11)) != 0)
                    _SWIFT = Streaming.readString(r, comp._SWIFT, 11);
                else
                    _SWIFT = null;
                if ((flags & (1 << 12)) != 0)
                    _IBAN = Streaming.readString(r, comp._IBAN, 40);
                else
                    _IBAN = null;
                if ((flags & (1 << 13)) != 0)
                    _FIK = Streaming.readString(r, comp._FIK, 10);
                else
                    _FIK = null;
                if ((flags & (1 << 14)) != 0)
                    _Duns = Streaming.readString(r, comp._Duns, 9);
                else
                    _Duns = null;
                _FIKDebtorIdPart = r.readByte();
                // Read with Streaming.ReadKeyStr for the Withholding type rather than with a
                // length limit.
                if ((flags & (1 << 17)) != 0)
                    _Withholding = Streaming.ReadKeyStr(r, typeof(Withholding));
                else
                    _Withholding = null;
                _Created = Streaming.readSmallDate(r);
                if ((flags & (1 << 15)) != 0)
                    _Variant1 = Streaming.readString(r, comp._Variant1, 15);
                else
                    _Variant1 = null;
                if ((flags & (1 << 16)) != 0)
                    _Variant2 = Streaming.readString(r, comp._Variant2, 15);
                else
                    _Variant2 = null;
                if ((flags & (1 << 23)) != 0)
                    _Director = Streaming.readString(r, comp._Director, 100);
                else
                    _Director = null;
                if ((flags & (1 << 24)) != 0)
                    _Chairman = Streaming.readString(r, comp._Chairman, 60);
                else
                    _Chairman = null;
                if ((flags & (1 << 25)) != 0)
                    _VatNumber = Streaming.readString(r, comp._VatNumber, 20);
                else
                    _VatNumber = null;
                if ((flags & (1 << 26)) != 0)
                    _CreditorIdNumber = Streaming.readString(r, comp._CreditorIdNumber, 20);
                else
                    _CreditorIdNumber = null;
                if ((flags & (1 << 27)) != 0)
                    _Www = Streaming.readString(r, comp._Www, 50);
                else
                    _Www = null;
                if ((flags & (1 << 28)) != 0)
                    _Email = Streaming.readString(r, comp._Email, 60);
                else
                    _Email = null;
                if ((flags & (1 << 29)) != 0)
                    _Fax = Streaming.readString(r, comp._Fax, 20);
                else
                    _Fax = null;
                if ((flags & (1 << 30)) != 0)
                    _Court = Streaming.readString(r, comp._Court, 40);
                else
                    _Court = null;
                if ((flags & (1L << 31)) != 0)
                    _GLN = Streaming.readString(r, comp._GLN, 13);
                else
                    _GLN = null;
                if ((flags & (1L << 34)) != 0)
                    _BankName = Streaming.readString(r, comp._BankName, 50);
                else
                    _BankName = null;
                if ((flags & (1L << 36)) != 0)
                    _Variant3 = Streaming.readString(r, comp._Variant3, 15);
                else
                    _Variant3 = null;
                if ((flags & (1L << 37)) != 0)
                    _Variant4 = Streaming.readString(r, comp._Variant4, 15);
                else
                    _Variant4 = null;
                if ((flags & (1L << 38)) != 0)
                    _Variant5 = Streaming.readString(r, comp._Variant5, 15);
                else
                    _Variant5 = null;
                if ((flags & (1L << 39)) != 0)
                    _StartupUrl = Streaming.readString(r, comp._StartupUrl, 200);
                else
                    _StartupUrl = null;
                if ((flags & (1L << 40)) != 0)
                    _MobilePay = r.readNum();
                else _MobilePay = 0;
                if ((flags & (1L << 41)) != 0)
                    _ForwardEmail = Streaming.readString(r, comp._ForwardEmail, 60);
                else _ForwardEmail = null;
                if ((flags & (1L << 43)) != 0)
                    _Accountant2 = Streaming.readNum32Null(r);
                else
                    _Accountant2 = 0;
                if ((flags & (1L << 44)) != 0)
                    _GroupCurrency = Streaming.readByteNull(r);
                else
                    _GroupCurrency = 0;
                if ((flags & (1L << 46)) != 0)
                    _BrandGroup = Streaming.readString(r, comp._BrandGroup, 30);
                else
                    _BrandGroup = null;
                if ((flags & (1L << 47)) != 0)
                    _CategoryGroup = Streaming.readString(r, comp._CategoryGroup, 30);
                else
                    _CategoryGroup = null;
                // When the bit is clear, _LastOpen keeps its current value.
                if ((flags & (1L << 50)) != 0)
                    _LastOpen = Streaming.readSmallDate(r);
                // Reads the raw bytes with the registered company's bytes as the previous value.
                // When the reader reports the same instance and this is not an internal read, that
                // company's parsed row is shared; otherwise userFields is dropped and rebuilt from
                // the bytes on demand.
                if ((flags & (1L << 35)) != 0)
                {
                    bool commonInstance;
                    _CustomFields = Streaming.readBytes(comp._CustomFields, r, out commonInstance);
                    if (commonInstance && r.InternalUse == false)
                        userFields = comp.userFields;
                    else
                        userFields = null;
                }
                else
                    _CustomFields = null;
            }
        }
        #endregion

        #region UserData

        /// <summary>
        /// Get value from index. index must be 0,1,2,3,4... 
        /// NOTE that no validation of company, table and index will be done
        /// </summary>
        public object GetUserFieldIdx(int index)
        {
            // Uses the live row when present and builds it from the stored bytes only when there
            // are some; a company with neither gives null and no row is created.
            if (userFields != null)
                return userFields[index];
            if (_CustomFields != null)
                return UserField[index];
            return null;
        }
        public long GetUserFieldInt64(int index)
        {
            // A company with neither a live row nor stored bytes passes null to the reader instead
            // of creating an empty row; each typed getter below follows the same rule.
            var rf = userFields ?? ((_CustomFields == null) ? null : UserField);
            return TableFieldDataRowBase._getInt64(rf, index);
        }
        public DateTime GetUserFieldDateTime(int index)
        {
            var rf = userFields ?? ((_CustomFields == null) ? null : UserField);
            return TableFieldDataRowBase._getDateTime(rf, index);
        }
        public DateTime? GetUserFieldDateTimeNull(int index)
        {
            var rf = userFields ?? ((_CustomFields == null) ? null : UserField);
            return TableFieldDataRowBase._getDateTimeNull(rf, index);
        }
        public double GetUserFieldDouble(int index)
        {
            var rf = userFields ?? ((_CustomFields == null) ? null : UserField);
            return TableFieldDataRowBase._getDouble(rf, index);
        }
        public float GetUserFieldSingle(int index)
        {
            var rf = userFields ?? ((_CustomFields == null) ? null : UserField);
            return TableFieldDataRowBase._getSingle(rf,index);
        }
        public bool GetUserFieldBoolean(int index)
        {
            var rf = userFields ?? ((_CustomFields == null) ? null : UserField);
            return TableFieldDataRowBase._getBoolean(rf, index);
        }
        public string GetUserFieldString(int index)
        {
            var rf = userFields ?? ((_CustomFields == null) ? null : UserField);
            return TableFieldDataRowBase._getString(rf, index);
        }

        public long GetUserFieldInt64(string Name)
        {
            // The name is resolved through TableField.GetUserFieldIndex with this row id and
            // CLASSID, then the index overload does the read.
            return GetUserFieldInt64(GetUserFieldIndex(Name));
        }
        public DateTime GetUserFieldDateTime(string Name)
        {
            return GetUserFieldDateTime(GetUserFieldIndex(Name));
        }
        public DateTime? GetUserFieldDateTimeNull(string Name)
        {
            return GetUserFieldDateTimeNull(GetUserFieldIndex(Name));
        }
        public double GetUserFieldDouble(string Name)
        {
            return GetUserFieldDouble(GetUserFieldIndex(Name));
        }
        public float GetUserFieldSingle(string Name)
        {
            return GetUserFieldSingle(GetUserFieldIndex(Name));
        }
        public bool GetUserFieldBoolean(string Name)
        {
            return GetUserFieldBoolean(GetUserFieldIndex(Name));
        }
        public string GetUserFieldString(string Name)
        {
            return GetUserFieldString(GetUserFieldIndex(Name));
        }

        public void SetUserFieldInt64(string Name, long value)
        {
            // The name is resolved the same way as for the getters, then the index overload stores
            // the value.
            SetUserFieldInt64(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldDateTime(string Name, DateTime value)
        {
            SetUserFieldDateTime(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldDateTimeNull(string Name, DateTime? value)
        {
            SetUserFieldDateTimeNull(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldDouble(string Name, double value)
        {
            SetUserFieldDouble(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldSingle(string Name, float value)
        {
            SetUserFieldSingle(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldBoolean(string Name, bool value)
        {
            SetUserFieldBoolean(GetUserFieldIndex(Name), value);
        }
        public void SetUserFieldString(string Name, string value)
        {
            SetUserFieldString(GetUserFieldIndex(Name), value);
        }

        /// <summary>
        /// Set value at field index, index must be a value 0,1,2,3,4...
        /// NOTE that it can not check if a user field really points to a Company
        /// </summary>
        public void SetUserFieldInt64(int index, long value)
        {
            // Without a live row or stored bytes, a default value (0 here) is not stored, since an
            // unset field reads the same; any other value creates the row through UserField.
            // SetUserFieldInt64(2, 0) on a company with no user data does nothing, and the setters
            // below keep the same rule for their types.
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldDateTime(int index, DateTime value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != DateTime.MinValue || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldDateTimeNull(int index, DateTime? value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != null || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldDouble(int index, double value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0.0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldSingle(int index, float value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != 0f || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldBoolean(int index, bool value)
        {
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != false || _CustomFields != null)
                UserField.setValue(index, value);
        }
        public void SetUserFieldString(int index, string value)
        {
            // For strings both null and the empty string count as the default.
            if (userFields != null)
                userFields.setValue(index, value);
            else if (value != null && value.Length > 0 || _CustomFields != null)
                UserField.setValue(index, value);
        }
        #endregion
        #region TableFieldRecord

        /// <summary>
        /// Get the corresponding tableId of this type of record, normal tables will not have a tableId (zero is returned)
        /// It will return 0 for TableData that inherited from a normal table, use GetClassId() to unique detect the table
        /// </summary>
        /// <returns>tableid or zero</returns>
        public int UserFieldTableId() { return CLASSID; }
        /// <summary>
        /// Description of UserFields.
        /// </summary>
        [JsonIgnore]
        public IEnumerable<UserDefinedField> UserFields
        {
            get
            {
                return UserFieldDef();
            }
        }

        /// <summary>
        /// Description of UserFields.
        /// </summary>
        public TableField[] UserFieldDef()
        {
            // Definitions come from TableFieldDataRow by this row id and CLASSID, not from this
            // object's Fields map.
            return TableFieldDataRow.GetFieldDef(_RowId, CLASSID);
        }

        public int GetUserFieldIndex(string Name)
        {
            return TableField.GetUserFieldIndex(_RowId, CLASSID, Name);
        }

        /// <summary>
        /// Get named field - will throw exception if db company is not found
        /// Valid company need to be in GlobalSession.CompanyManager.CompanyStore
        /// </summary>
        public object GetUserField(string Name)
        {
            return TableField.GetUserField(_RowId, CLASSID, UserField, Name);
        }

        /// <summary>
        /// Set named value - will throw exception if db company is not found, falure is silent
        /// Valid company need to be in GlobalSession.CompanyManager.CompanyStore
        /// </summary>
        public bool SetUserField(string Name, object value)
        {
            return TableField.SetUserField(_RowId, CLASSID, UserField, Name, value);
        }

        /// <summary>
        /// Set value from index. index must be 0,1,2,3,4...
        /// NOTE - no check on type is done
        /// </summary>
        public void SetUserFieldIdx(int index, object value)
        {
            // Goes through UserField, so the row is built from the stored bytes first when needed.
            UserField[index] = value;
        }

        public void SetUserFields(object[] Values)
        {
            // Replaces the live row with one built from the given values; _CustomFields stays as
            // it is, and saveFields writes the live row instead.
            userFields = new TableFieldDataRow(Values);
        }

        [JsonIgnore]
        public TableFieldDataRow UserField
        {
            get
            {
                if (userFields == null)
                    userFields = new TableFieldDataRow(_CustomFields, _RowId, CLASSID);  // One can not lock here - will create deadlock
                return userFields;
            }
            set
            {
                userFields = value;
            }
        }

        /// <summary>
        /// Returns the byte that loadFields read into _ident.
        /// </summary>
        public byte IdKey { get { return _ident; } }
        public string KeyStr { get { return _Name; } set { _Name = value; } }
        public string PropertyOfKeyStr { get { return "Name"; } }

        #endregion

        #region No UpdatedAt

        public System.DateTime UpdatedAt
        {
            // Companies carry no update time: always MinValue, and assignments are ignored.
            get { return DateTime.MinValue; }
            set { }
        }

        #endregion

        #region Notes/Docs

        public bool HasNotes
        {
            // Bit 0 of AttachmentFlags; HasDocs below uses bit 1.
            get { return (AttachmentFlags & 1) != 0; }

            set
            {
                AttachmentFlags = (byte)((AttachmentFlags & ~1) | (value ? 1 : 0));
            }
        }

        public bool HasDocs
        {
            get { return (AttachmentFlags & 2) != 0; }

            set
            {
                AttachmentFlags = (byte)((AttachmentFlags & ~2) | (value ? 2 : 0));
            }
        }

        #endregion

        #region IRowId

        /// <summary>
        /// Settable only while the row id is still 0; RowId below sets it unconditionally.
        /// </summary>
        public int CompanyId { get { return _RowId; } set { if (_RowId == 0) _RowId = value; } }
        public int RowId { get { return _RowId; } set { _RowId = value; } }

        public string Name { get { return _Name; } }

        public long Rights { get { return _Rights; } }

        /// <summary>
        /// Get certified standard company
        /// </summary>
        public bool Standard
        {
            // Admin bits read from _FlagsAdmin and saved as one byte: 1 Standard, 2 DemoView, 4
            // _DoInvoice, 16 _Delete, 32 _Deactive.
            get { return (_FlagsAdmin & 1) != 0; }
        }

        /// <summary>
        /// Only view available - no data - temporary until logon has option for demo
        /// </summary>
        public bool DemoView
        {
            get { return (_FlagsAdmin & 2) != 0; }
        }

        /// <summary>
        /// Invoice on
        /// </summary>
        public bool _DoInvoice
        {
            get { return (_FlagsAdmin & 4) != 0; }

            set
            {
                _FlagsAdmin = (byte)((_FlagsAdmin & ~4) | (value ? 4 : 0));
            }
        }


        /// <summary>
        /// Delete on
        /// </summary>
        public bool _Delete
        {
            get { return (_FlagsAdmin & 16) != 0; }

            set
            {
                _FlagsAdmin = (byte)((_FlagsAdmin & ~16) | (value ? 16 : 0));
            }
        }

        /// <summary>
        /// Deactive on
        /// </summary>
        public bool _Deactive
        {
            get { return (_FlagsAdmin & 32) != 0; }

            set
            {
                _FlagsAdmin = (byte)((_FlagsAdmin & ~32) | (value ? 32 : 0));
            }
        }

        #endregion


        /// <summary>
        /// Copy all functions currency, localization etc from another company
        /// </summary>
        public void CopyFunctions(Company FromCompany)
        {                           
            // Only the first flag word is copied; _Flags2, _Flags3 and the currency fields stay as
            // they were.
            _Flags = FromCompany._Flags;
         }

        public void SetFlags(byte FlagsAdmin, long Flags, long Flags2, long Flags3)
        {
            // Replaces all four flag fields at once.
            _FlagsAdmin = FlagsAdmin;
            _Flags = Flags;
            _Flags2 = Flags2;
            _Flags3 = Flags3;
        }


        /// <summary>
        /// Ledger module/export
        /// </summary>
        public bool ShowLedger
        {
            // Inverted menu bits: 2 Ledger, 4 Debtor, 8 Creditor, 16 Inventory, 32 Project, 128
            // Company, 256 Tools, 512 Crm, 1024 Dashboard; a cleared bit shows the menu.
            get { return (menuFlags & 2) == 0; }
        }

        /// <summary>
        /// Debtor (email, serial no, layout, faktura module)
        /// </summary>
        public bool ShowDebtor
        {
            get { return (menuFlags & 4) == 0; }
        }

        /// <summary>
        /// Creditor
        /// </summary>
        public bool ShowCreditor
        {
            get { return (menuFlags & 8) == 0; }
        }

        public bool ShowInventory
        {
            get { return (menuFlags & 16) == 0; }
        }

        public bool ShowProject
        {
            get { return (menuFlags & 32) == 0; }
        }

        /// <summary>
        /// debitortype, kreditortype, lagertype, lokationstype, brugergruppetype, vollegrupper
        /// </summary>
        public bool ShowCompany
        {
            get { return (menuFlags & 128) == 0; }
        }

        public bool ShowTools
        {
            get { return (menuFlags & 256) == 0; }
        }

        public bool ShowCrm
        {
            get { return (menuFlags & 512) == 0; }
        }
        public bool ShowDashboard
        {
            get { return (menuFlags & 1024) == 0; }
        }
        /// <summary>
        /// True if user not must have access to purchase price
        /// </summary>
        public bool HideCostPrice
        {
            // From here the menu bits have normal sense: 4096, 8192, 16384, 32768 and 65536 take
            // effect when set.
            get { return (menuFlags & 4096) != 0; }
        }

        /// <summary>
        /// True if user can not delete, add or change layout. 
        /// </summary>
        public bool BlockLayout
        {
            get { return (menuFlags & 8192) != 0; }
        }

        /// <summary>
        /// True if user not should see internal projects during selection
        /// </summary>
        public bool HideInternalProjects
        {
            get { return (menuFlags & 16384) != 0; }
        }

        public bool AllowApproval
        {
            get { return (menuFlags & 32768) != 0; }
        }
        public bool AllowSkipCreditMax
        {
            get { return (menuFlags & 65536) != 0; }
        }

        public void Copy(Company o)
        {
            // Copies the record fields and per-company definitions from o. Reference members such
            // as userFields, the type maps, UserTables, FieldRights, Fields and the sorted-field
            // cache are shared, not cloned, so changes to their contents through either object
            // show in both; the table caches and the document cache are not touched.
            userFields = o.userFields;

            Base2UserTypes = o.Base2UserTypes;
            Client2UserTypes = o.Client2UserTypes;

            UserTables = o.UserTables;
            FieldRights = o.FieldRights;
            Fields = o.Fields;
            _sortedFields = o._sortedFields;
            _Rights = o._Rights;
            _ident = o._ident;
            AttachmentFlags = o.AttachmentFlags;
            _LastPosting = o._LastPosting;
            _LastBanking = o._LastBanking;
            _NInbox = o._NInbox;
            userMenuDefs = o.userMenuDefs;
            XmlMenu = o.XmlMenu;
            menuFlags = o.menuFlags;
            _RowId = o._RowId;
            _OwnerUid = o._OwnerUid;
            _Name = o._Name;
            _Address1 = o._Address1;
            _Address2 = o._Address2;
            _Address3 = o._Address3;
            _Country = o._Country;
            _Currency = o._Currency;
            _Invoices = o._Invoices;
            _FlagsAdmin = o._FlagsAdmin;
            _Flags = o._Flags;
            _Flags2 = o._Flags2;
            _Id = o._Id;
            _Dim1 = o._Dim1;
            _Dim2 = o._Dim2;
            _Dim3 = o._Dim3;
            _Dim4 = o._Dim4;
            _Dim5 = o._Dim5;
            _Phone = o._Phone;
            _NationalBank = o._NationalBank;
            _SWIFT = o._SWIFT;
            _IBAN = o._IBAN;
            _FIK = o._FIK;
            _FIKDebtorIdPart = o._FIKDebtorIdPart;
            _Withholding = o._Withholding;
            _Created = o._Created;
            _Deleted = o._Deleted;
            _Deactivated = o._Deactivated;
            _Variant1 = o._Variant1;
            _Variant2 = o._Variant2;
            _Accountant = o._Accountant;
            _Accountant2 = o._Accountant2;
            _LastInvoice = o._LastInvoice;
            _CompanyType = o._CompanyType;
            _Duns = o._Duns;
            _BackupFrom = o._BackupFrom;
            _Director = o._Director;
            _Chairman = o._Chairman;
            _VatNumber = o._VatNumber;
            _CreditorIdNumber = o._CreditorIdNumber;
            _Www = o._Www;
            _Email = o._Email;
            _Fax = o._Fax;
            _Court = o._Court;
            _TransInYear = o._TransInYear;
            _GLN = o._GLN;
            _ClientId = o._ClientId;
            _VatPeriod = o._VatPeriod;
            _EORI = o._EORI;
            _BankName = o._BankName;
            _CustomFields = o._CustomFields;
            _Variant3 = o._Variant3;
            _Variant4 = o._Variant4;
            _Variant5 = o._Variant5;
            _BrandGroup = o._BrandGroup;
            _CategoryGroup = o._CategoryGroup;
            _StartupUrl = o._StartupUrl;
            _MobilePay = o._MobilePay;
            _ForwardEmail = o._ForwardEmail;
            _IndustryCode = o._IndustryCode;
            _Flags3 = o._Flags3;
            _GroupCurrency = o._GroupCurrency;
            _LastOpen = o._LastOpen;
        }

        public int CountUserFields
        {
            get 
            {
                // Sums the field counts over all tables; 0 when no definitions are set.
                var len = 0;
                if (Fields != null)
                {
                    foreach (var fld in Fields.Values)
                        len += fld.Length;
                }
                return len;
            }
        }

        public void SetUserField(Dictionary<int, TableField[]> Fields)
        {
            // Installs new user-field definitions for all tables. For each enum field with a
            // format, the enum list of the field at the same position in the current definitions
            // is reused when the formats are equal; otherwise the format is split into a new list.
            // The sorted-name cache is then cleared and the shared comparer created if it does not
            // exist yet.
            if (Fields != null)
            {
                foreach (var list in Fields.Values)
                {
                    for (int i = 0; i < list.Length; i++)
                    {
                        var fld = list[i];
                        if (fld._FieldType == CustomTypeCode.Enum && fld._Format != null)
                        {
                            // Reads the definitions still installed, before this.Fields is
                            // replaced below.
                            var empty = GetUserField(fld.TableId);
                            if (empty != null && empty.Length > i)
                            {
                                var e = empty[i];
                                if (e._Format == fld._Format)
                                {
                                    fld._Format = e._Format;
                                    if (e.EnumLst != null)
                                    {
                                        fld.EnumLst = e.EnumLst;
                                        continue;
                                    }
                                }
                            }
                            // Split with IdObject.SemicolonArr into a new list for this field.
                            fld.EnumLst = fld._Format.Split(IdObject.SemicolonArr);
                        }
                    }
                }
            }
            this.Fields = Fields;
            _sortedFields?.Clear();
            if (sorter == null)
                sorter = new sortTableField();
        }

        public TableField[] GetUserField(int TableId)
        {
            // Null when no definitions are set or none exist for the table.
            if (Fields != null && Fields.TryGetValue(TableId, out var fld))
                return fld;
            return null;
        }

        public int GetUserFieldIndex(int TableId, string Name)
        {
            // Returns the zero-based value index of a table's named field, or -1. A name-sorted
            // clone of the table's fields is built on first use and cached in _sortedFields, then
            // searched with the same string.Compare the sorter uses.
            var sortedFields = _sortedFields?.Get(TableId);
            if (sortedFields == null)
            {
                var fields = GetUserField(TableId);
                if (fields != null)
                {
                    sortedFields = new SortedFields(TableId, fields.Clone() as TableField[]);
                    if (_sortedFields != null) 
                        _sortedFields.Add(sortedFields);
                    else
                    {
                        // When no cache exists yet, one is built holding this entry; the second
                        // null check covers another thread having created one in the meantime.
                        var cache = new Common.SQLCacheTemplateRow<SortedFields>(new SortedFields[] { sortedFields });
                        if (_sortedFields == null)
                            _sortedFields = cache;
                        else
                            _sortedFields.Add(sortedFields);
                    }
                }
            }

            if (sortedFields != null)
            {
                var fields = sortedFields.Flds;
                int first = 0, last = fields.Length - 1;
                // Narrows first..last while first < last and returns FieldNo - 1 on an exact
                // match, since FieldNo counts from 1; the last remaining element is checked after
                // the loop. Searching C among A, B, C: mid 1 gives B, first becomes 2, the loop
                // ends, and fields[2] matches.
                while (first < last)
                {
                    var mid = ((last - first) >> 1) + first;
                    var fld = fields[mid];
                    var res = string.Compare(Name, fld._Name);
                    if (res < 0)
                        last = mid;
                    else if (res > 0)
                        first = mid + 1;
                    else
                        return fld.FieldNo - 1;
                }

                // last is -1 only for a table with no fields.
                if (last >= 0)
                {
                    var fld = fields[last];
                    if (string.Compare(Name, fld._Name) == 0)
                        return fld.FieldNo - 1;
                }
            }

            return -1;
        }

        public string GenerateFIK(string Account, long InvoiceNumber)
        {
            // Builds the full payment line. Most countries get the reference from
            // GenerateFIKInstruction alone. Denmark, the Faroe Islands and Greenland get prefix,
            // reference, '+', FIK number and '<'; the prefix follows _PaymentCodeOption, with the
            // default case for 0 or any value outside 1 to 3, and eight zeros are used when no FIK
            // number is set.
            var sb = GenerateFIKInstruction(Account, InvoiceNumber);

            // Only denmark, faroe and Greenland have this FIK code - other countries just generate the reference number
            if (_CountryId == CountryCode.Denmark || _CountryId == CountryCode.FaroeIslands || _CountryId == CountryCode.Greenland)
            {
                string option;
                switch (_PaymentCodeOption)
                {
                    case 1:
                        option = "+73<";
                        break;
                    case 2:
                        option = "+75<";
                        break;
                    case 3:
                        option = "+04<";
                        break;
                    default:
                        option = "+71<";
                        break;
                }
                sb.Insert(0, option);
                sb.Append('+');

                if (_FIK != null)
                    sb.Append(_FIK);
                else
                    sb.Append('0', 8);

                sb.Append('<');
            }
            return sb.ToStringAndRelease();
        }

        public StringBuilderReuse GenerateFIKInstruction(string Account, long InvoiceNumber)
        {
            // Uses the company's debtor-id length, payment option and country.
            return GenerateFIKInstruction((int)_FIKDebtorIdPart, _PaymentCodeOption, Account, InvoiceNumber, _CountryId);
        }

        /// <summary>
        /// Calculate checksum
        /// </summary>
        /// <param name="sb">string with invoice/reference number (modified string)</param>
        private static int CalculateMod10Checksum(StringBuilderReuse sb)
        {
            // Walks the digits from the right, doubling every other digit starting with the last
            // and subtracting 9 from two-digit products, then returns what brings the sum to a
            // multiple of 10. "123" gives 6 + 2 + 2 = 10, so 0; "124" gives 8 + 2 + 2 = 12, so 8.
            // Only digit characters are expected.
            var len = sb.Length;
            var res = 0;
            var factor = 1;
            int a;
            int i = len;
            while (--i >= 0)
            {
                a = (sb[i] - '0') << factor;

                if (a > 9)
                    a -= 9;

                res += a;

                factor = 1 - factor;
            }

            var mod10 = 10 - res % 10;

            if (mod10 == 10)
                mod10 = 0;

            return mod10;
        }

        private static int GetQRRCheckDigit(StringBuilderReuse sb)
        {
            // Carries a running row through the table for each digit from left to right and
            // returns (10 - row) % 10; only digit characters are expected.
            var table = new int[] { 0, 9, 4, 6, 8, 2, 7, 1, 3, 5 };
            var currentRow = 0;
            int len = sb.Length;
            for (int i = 0; i < len; i++)
                currentRow = table[(currentRow + (sb[i] - '0')) % 10];
            return (10 - currentRow) % 10;
        }

        /// <summary>
        /// Create payment string as described in FIK, create reference number if not FIK number
        /// </summary>
        /// <returns>string as instructed in FIK</returns>
        public static StringBuilderReuse GenerateFIKInstruction(int Acclen, int _PaymentCodeOption, string Account, long InvoiceNumber, CountryCode country)
        {
            // Builds the reference digits: an account part of Acclen digits, then the invoice
            // number and, depending on the country, a check digit. Denmark, the Faroe Islands and
            // Greenland use 14 digits for payment options 0 and 1 and 15 otherwise, plus a modulus
            // 10 digit. Norway appends a weighted modulus 11 digit, and Switzerland pads to 20,
            // prefixes six zeros and adds a table-driven digit. Other countries get account part
            // and invoice number only.
            int i, res, factor, a;
            var sb = StringBuilderReuse.Create();
            if (Acclen > 0 && Account != null)
            {
                if (country == CountryCode.Denmark || country == CountryCode.FaroeIslands || country == CountryCode.Greenland)
                {
                    // The account part may not be longer than the reference, so Acclen is capped
                    // first.
                    int maxLen = (_PaymentCodeOption <= 1) ? 14 : 15;

                    if (Acclen > maxLen)
                        Acclen = maxLen;
                }

                // Only an all-digit account that fits is used, padded by PadLeft to Acclen with
                // '0': Acclen 6 and account "4711" give "004711", while "47-11" or a seven-digit
                // account leave the builder empty.
                if (Account.Length <= Acclen)
                {   // Check if account only digits - we can zero pad it
                    for (i = 0; i < Account.Length; i++)
                    {
                        var c = Account[i];
                        if (c < '0' || c > '9')
                        {
                            i = -1;
                            break;
                        }
                    }

                    // i ends at the account length for an all-digit account and at -1 after a
                    // non-digit; an empty account leaves i at 0 and is not used either.
                    if (i > 0) // Zero prefix
                        sb.PadLeft(Account, Acclen, '0');
                }
            }

            // An account that was not used becomes Acclen zeros, so the invoice number starts at
            // the same position either way.
            if (sb.Length == 0)
                sb.PadLeft(string.Empty, Acclen, '0');

            if (country == CountryCode.Denmark || country == CountryCode.FaroeIslands || country == CountryCode.Greenland)
            {
                var maxLen = (_PaymentCodeOption <= 1) ? 14 : 15;
                // The invoice number fills the remaining length, and anything beyond the maximum
                // is cut off.
                sb.AppendNum0(InvoiceNumber, maxLen - Acclen);

                if (sb.Length > maxLen)
                    sb.Length = maxLen;

                // Same doubling sum as CalculateMod10Checksum, run over exactly maxLen digits.
                res = 0;
                factor = 1;
                i = maxLen;
                while (--i >= 0)
                {
                    a = (sb[i] - '0') << factor;

                    if (a > 9)
                        a -= 9;

                    res += a;

                    factor = 1 - factor;
                }

                int checkDigit = 10 - (res % 10);

                if (checkDigit == 10)
                    checkDigit = 0;

                return sb.Append((char)('0' + checkDigit));
            }
            else
            {
                if (country == CountryCode.Norway)
                {
                    // Weights 2 to 7 repeat from the rightmost digit. With an empty account part
                    // and invoice 123: 3·2 + 2·3 + 1·4 = 16, 16 % 11 = 5, so the check digit is 6
                    // and the reference "1236". A remainder of 1 would call for 10, which is not
                    // one digit, so the modulus 10 digit is used then.
                    sb.AppendNum(InvoiceNumber);

                    res = 0;
                    int weight = 2;
                    i = sb.Length;
                    while (--i >= 0)
                    {
                        res += (sb[i] - '0') * weight;
                        if (++weight > 7)
                            weight = 2;
                    }
                    var mod11 = (res % 11);
                    int checkDigit;
                    if (mod11 == 0)
                        checkDigit = 0;
                    else if (mod11 == 1)
                        checkDigit = CalculateMod10Checksum(sb);
                    else
                        checkDigit = 11 - mod11;
                    return sb.Append((char)('0' + checkDigit));
                }

                if (country == CountryCode.Switzerland)
                {
                    var maxLen = 20;
                    sb.AppendNum0(InvoiceNumber, maxLen - Acclen);

                    if (sb.Length > maxLen)
                        sb.Length = maxLen;

                    // Six leading zeros make the reference 26 digits before the check digit, 27 in
                    // total, when the invoice part fills the 20 positions.
                    sb.Insert(0, "000000");

                    var checkDigit = GetQRRCheckDigit(sb);

                    sb.Append((char)('0' + checkDigit));
                    return sb;

                }

                // Other countries get no check digit.
                return sb.AppendNum(InvoiceNumber);
            }
        }

        /***********************************
                     TableValues
         ***********************************/
        public TableValue[] TableValues;

        public System.Threading.Tasks.Task LoadTableValues(QueryAPI api)
        {
            // Queries all table values and, unless the query faulted, stores them sorted with
            // TableValueSort; a faulted query leaves the previous array. The returned task is the
            // query itself, and the assignment happens in its continuation.
            var query = api.Query<TableValue>();
            query.ContinueWith((e) =>
            {
                if (!e.IsFaulted)
                {
                    TableValues = e.Result;
                    if (TableValues != null)
                        Array.Sort(TableValues, new ClientTools.DataModel.TableValueSort());
                }
            });
            return query;
        }

        public static ClientTools.DataModel.TableValueReader GetTableValues(QueryAPI api, object rec, int ClassId, Company comp = null)
        {
            // Finds the table-value entries for a record's class. The api's company takes
            // precedence over comp, and ClassId 61 and 400 records are first mapped to their
            // special class ids. With values loaded, the first entry whose TableId matches gives a
            // reader starting at that index, or null when none matches; without values, a load is
            // started and this call returns null.
            var c = comp;
            if (api != null)
                c = api.CompanyEntity;
            if (c == null)
                return null;
            if (c.TableValues != null)
            {
                if (ClassId == 61)
                    ClassId = ((TableData)rec).GetClassIdSpecial();
                else if (ClassId == 400)
                    ClassId = ((TableTrans)rec).GetClassIdSpecial();

                var lst = c.TableValues;  // to ensure it is not nulled in multithreading
                var len = lst.Length;
                for (int i = 0; i < len; i++)
                {
                    if (lst[i].TableId == ClassId)
                        return new ClientTools.DataModel.TableValueReader(lst, i, ClassId);
                }

                return null;
            }

            if (api != null) c.LoadTableValues(api);   // this can't be awaited, will only be ready the next time

            return null;
        }

        public static string CheckTableValueMandatoryFields(object rec, int ClassId, QueryAPI api, PropertyInfo[] properties)
        {
            // Returns the name of the first mandatory property whose value counts as empty, or
            // null when none is found, no table values exist, or anything throws. Empty means a
            // null or empty string, a DateTime that is MinValue or does not parse from its text, 0
            // for numbers, and null for nullable numbers, nullable dates and nullable enums. A
            // dimension property's name is replaced by the company's caption for it.
            var tableValue = GetTableValues(api, rec, ClassId);
            if (tableValue == null)
                return null;

            try
            {   // Create exception on type not defined - we prefer this, no mandatory constraint option defined will be ignored
                string propName;
                foreach (var item in tableValue)
                {
                    if (!item._Mandatory)
                        continue;

                    propName = item._Property;

                    // Mandatory properties absent from the given list are skipped.
                    var prop = properties.Where(i => i.Name == propName).FirstOrDefault();

                    if (prop != null)
                    {
                        var value = prop.GetValue(rec);
                        var tp = prop.PropertyType;
                        if (tp == typeof(string))
                        {
                            if (!string.IsNullOrEmpty(value as string))
                                continue;
                            // A mandatory empty "Dim2" is reported by the company's _Dim2 caption.
                            if (propName.StartsWith("Dim"))
                                propName = GetDimensionDisplayName(propName, api.CompanyEntity);

                            return propName;
                        }
                        if (tp == typeof(DateTime))
                        {
                            if (DateTime.TryParse(System.Convert.ToString(value), out var dt) && dt != DateTime.MinValue)
                                continue;
                            return propName;
                        }
                        if (tp == typeof(DateTime?))
                        {
                            var datetime = (value as DateTime?);
                            if (datetime == null)
                                return propName;

                            if (datetime.Value == DateTime.MinValue)
                                return propName;

                            continue;
                        }
                        if (tp == typeof(int))
                        {
                            if (int.TryParse(System.Convert.ToString(value), out var i) && i != 0)
                                continue;
                            return propName;
                        }
                        if (tp == typeof(int?))
                        {
                            var i = (value as int?);
                            if (i == null)
                                return propName;

                            if (i.Value == 0)
                                return propName;

                            continue;
                        }
                        if (tp == typeof(double))
                        {
                            if (double.TryParse(System.Convert.ToString(value), out var i) && i != 0)
                                continue;
                            return propName;
                        }
                        if (tp == typeof(double?))
                        {
                            var i = (value as double?);
                            if (i == null)
                                return propName;

                            if (i.Value == 0)
                                return propName;

                            continue;
                        }
                        if (tp.IsEnum || Nullable.GetUnderlyingType(tp).IsEnum)
                        {
                            if (value == null)
                                return propName;
                            continue;
                        }
                        // A mandatory property of any other type ends the whole check with null,
                        // so items after it are not examined.
                        return null;
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string GetDimensionDisplayName(string dimProp, Company comp)
        {
            // Picks the caption by the last character of the property name, 1 to 5; any other
            // ending returns the name unchanged. The caption is null when the company has not
            // named that dimension.
            var lastChar = dimProp.Substring(dimProp.Length - 1, 1);
            var dimPropertyValue = string.Empty;
            switch (lastChar)
            {
                case "1":
                    dimPropertyValue = comp._Dim1;
                    break;
                case "2":
                    dimPropertyValue = comp._Dim2;
                    break;
                case "3":
                    dimPropertyValue = comp._Dim3;
                    break;
                case "4":
                    dimPropertyValue = comp._Dim4;
                    break;
                case "5":
                    dimPropertyValue = comp._Dim5;
                    break;
                default:
                    dimPropertyValue = dimProp;
                    break;
            }
            return dimPropertyValue;
        }
    }
}
