/*
 * Declares attributes that mark data-model classes and properties, a typed row cache, and a static
 * hub for looking up records by company and key. Type-based lookups in ClientHelper go through
 * static delegates that an Init overload must install first. By default these delegates read the
 * company's SQL caches and, if a global session exists, load a missing cache synchronously. Cached
 * rows become the requested client type in one of several ways: returned as is, fetched from the
 * cache, converted by a delegate, or copied field by field. Placeholder empty rows are kept per
 * company and table type in the company's EmptyRows dictionary.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;
using ZenmeTor.System;

namespace Torlatec.ClientTools.DataModel
{
    public class AppEnumAttribute : Attribute
    {
        public string EnumName { get; set; }
        public Type Enumtype { get; set; }
        int minSelIndex = -1;
        /// <summary>
        /// Minimal selected index after which the rest are available
        /// </summary>
        public int MinSelectedIndex { get { return minSelIndex; } set { minSelIndex = value; } }

        /// <summary>
        /// Valid enumeration values
        /// </summary>
        public int[] ValidIndexes { get; set; }
    }

    public class InputFieldDataAttribute : Attribute
    {
        public object DefaultValue { get; set; }
        public bool Mandatory { get; set; }
    }

    public class ReportingAttribute : Attribute
    {
        public ReportingAttribute() { }
        /// <summary>Marks the kind of reporting field (a HelperClasses.REPORTINGTYPE value).</summary>
        public ReportingAttribute(object reportingType) { ReportingType = reportingType; }
        public object ReportingType { get; }
    }

    public class PriceAttribute : System.Attribute
    {
        public const string DEFAULT_PRICE_ATTRIBUTE = "##,##,##,##,##,##,##0.00###";

        public string Mask { get; set; }
        public PriceAttribute(string maskformat)
        {
            Mask = maskformat;
        }

        public PriceAttribute()
        {
            Mask = DEFAULT_PRICE_ATTRIBUTE;
        }
    }

    public class ClientTableAttribute : Attribute
    {
        /// <summary>
        /// Every permission flag and Backup start as true, so an attribute usage only needs to name
        /// the flags it turns off. LabelKey stays null unless it is set.
        /// </summary>
        public ClientTableAttribute()
        {
            CanDelete = true;
            CanInsert = true;
            CanUpdate = true;
            Backup = true;
        }

        public bool CanUpdate { get; set; }
        public bool CanInsert { get; set; }
        public bool CanDelete { get; set; }
        public bool Backup { get; set; }
        public string LabelKey { get; set; }
    }

    public class DefaultValuesFiller
    {
        public readonly CrudAPI api;
        public Object Parm;
        public DefaultValuesFiller(CrudAPI api) { this.api = api; }
    }

    /// <summary>
    /// Load or SetCache must run before Get, Add, Count or GetRecords, because those members read
    /// the cache field that only SetCache assigns. Each Load replaces the whole cache rather than
    /// merging into it.
    /// </summary>
    public class IRowIdCache<T> where T: class, IRowId, TorlatecBaseEntity, new()
    {
        SQLCacheTemplateRow<T> cache;

        public void Load(QueryAPI api)
        {
            SetCache(LoadArray(api));
        }

        public void Load(QueryAPI api, IEnumerable<PropValuePair> PropWhere)         
        {
            SetCache(LoadArray(api, PropWhere));
        }

        public T[] LoadArray(QueryAPI api, IEnumerable<PropValuePair> PropWhere=null)
        {
            // Blocks the calling thread until the async query completes. PropWhere defaults to
            // null and is passed through unchanged as the query's property filter.
            return api.Query<T>(api.CompanyEntity.CreateUserType<T>(), null, PropWhere).GetAwaiter().GetResult();
        }

        public void SetCache(IEnumerable<T> arr)
        {
            cache = new SQLCacheTemplateRow<T>(arr, typeof(T));
        }

        public T Get(int Rowid)
        {
            return cache.Get(Rowid);
        }

        public void Add(T Row)
        {
            cache.Add(Row);
        }

        public int Count { get { return cache.Count; } }
        public T[] GetRecords { get { return cache.GetRecords; } }
    }

    public static class ClientHelper
    {
        public delegate SQLCache GetCache(int CompanyId, Type TableType);
        public delegate TorlatecBaseEntity GetClientType(int CompanyId, IdKey baseRec, Type ClientType);
        public delegate TorlatecBaseEntity GetRecordCache(int CompanyId, Type TableType, string KeyStr);
        public delegate TorlatecBaseEntity GetRecordCacheRowId(int CompanyId, Type TableType, int RowId);
        public delegate IdKey GetRecordUser(int CompanyId, int TableType, string KeyStr);

        static bool SkipNames;
        /// <summary>
        /// When true, GetRecordClient and the string GetRefClient return the company's shared empty
        /// row instead of null for a missing record or a null key. The int GetRefClient still
        /// returns null for key 0, and a miss in an existing cache still returns null.
        /// </summary>
        public static bool ReturnEmptyRecord;
        /// <summary>
        /// Optional converter that turns a cached row into a client type. When it is null, GetRef
        /// returns the raw row, and GetRefClient and GetServerRef fall back to copying fields.
        /// </summary>
        static GetClientType dlgGetType;
        public static GetRecordCacheRowId dlgGetRecordCacheRowId;
        public static GetRecordCache dlgGetRecordCache;
        public static GetRecordUser dlgGetRecordUser;
        public static GetCache dlgGetCache;

        /// <summary>
        /// Type.GetType is given no assembly name, so it only finds types in the calling assembly
        /// or the core library and returns null otherwise.
        /// </summary>
        public static Type GetType(string Name)
        {
            return Type.GetType("Torlatec.DataModel." + Name);
        }

        /// <summary>
        /// Runs Init(GetCache) first, because that overload overwrites both record delegates. The
        /// two supplied record lookups are then set afterwards so they take effect.
        /// </summary>
        public static void Init(GetCache _dlgGetCache, GetRecordCache _dlgGetRecordCache, GetRecordCacheRowId _dlgGetRecordCacheRowId)
        {
            Init(_dlgGetCache);
            dlgGetRecordCache = _dlgGetRecordCache;
            dlgGetRecordCacheRowId = _dlgGetRecordCacheRowId;
        }

        /// <summary>
        /// Unlike Init(bool), this overload always overwrites all four delegates, so calling it
        /// after a custom setup discards any custom record lookups.
        /// </summary>
        public static void Init(GetCache _dlgGetCache)
        {
            Global.InitTypes();
            dlgGetCache = _dlgGetCache;
            dlgGetRecordCache = ApiGetRecordCache;
            dlgGetRecordCacheRowId = ApiGetRecordCacheRowId;
            dlgGetRecordUser = GetRefForceLoad;
        }

        public static void Init()
        {
            Init(false);
        }

        /// <summary>
        /// The default delegates are installed only while no cache delegate exists, so a host that
        /// called Init(GetCache) earlier keeps its provider. Global.InitTypes runs on every call.
        /// </summary>
        public static void Init(bool SkipNames)
        {
            ClientHelper.SkipNames = SkipNames;
            Global.InitTypes();
            if (dlgGetCache == null)
            {
                dlgGetCache = ApiGetCache;
                dlgGetRecordCache = ApiGetRecordCache;
                dlgGetRecordCacheRowId = ApiGetRecordCacheRowId;
                dlgGetRecordUser = GetRefForceLoad;
            }
        }

        public static void SetClientTypeGet(GetClientType dlgGetType)
        {
            ClientHelper.dlgGetType = dlgGetType;
        }

        /// <summary>
        /// Replaces only the user-table lookup used by GetRefUserTable. A later Init(GetCache)
        /// resets it to GetRefForceLoad.
        /// </summary>
        public static void SetGetRecordUser(GetRecordUser dlgGetRecordUser)
        {
            ClientHelper.dlgGetRecordUser = dlgGetRecordUser;
        }
        
        public static IdKey GetRefUserTable(int CompanyId, int TableId, string Key)
        {
            return dlgGetRecordUser(CompanyId, TableId, Key);
        }

        /// <summary>
        /// Default cache provider: it first returns the company's existing cache for the type.
        /// Failing that, it builds a cache from a placeholder row, but only when the company maps
        /// no user type for TableType and EmptyRows exists. The placeholder is an empty TableType
        /// row stamped with the company id, created once per company and type. It returns null for
        /// an unknown company, a mapped user type, or a TableType that is not an IdKey.
        /// </summary>
        static SQLCache ApiGetCache(int CompanyId, Type TableType)
        {
            Torlatec.DataModel.Company c = Torlatec.DataModel.Company.Get(CompanyId);
            if (c != null)
            {
                var cache = c.GetCache(TableType);
                if (cache != null)
                    return cache;

                var bType = c.GetUserType(TableType);
                if (bType == null && c.EmptyRows != null)
                {
                    c.EmptyRows.TryGetValue(TableType, out IdKey rec);
                    if (rec == null)
                    {
                        rec = Activator.CreateInstance(TableType) as IdKey;
                        if (rec == null)
                            return null;
                        ((TorlatecBaseEntity)rec).CompanyId = CompanyId;
                        c.EmptyRows.Add(TableType, rec);
                    }
                    return c.GetCache((TorlatecBaseEntity)rec);
                }
            }
            return null;
        }

        static TorlatecBaseEntity ApiGetRecordCache(int CompanyId, Type TableType, string KeyStr)
        {
            return (TorlatecBaseEntity)GetRefForceLoad(CompanyId, TableType, KeyStr);
        }

        static TorlatecBaseEntity ApiGetRecordCacheRowId(int CompanyId, Type TableType, int Key)
        {
            return (TorlatecBaseEntity)GetRefForceLoad(CompanyId, TableType, Key);
        }

        /// <summary>
        /// These go through the installed delegates, so Init must have run first and the result
        /// depends on which Init ran.
        /// </summary>
        internal static TorlatecBaseEntity GetRecord(int CompanyId, Type TableType, string Key)
        {
            return dlgGetRecordCache(CompanyId, TableType, Key);
        }

        internal static TorlatecBaseEntity GetRecord(int CompanyId, Type TableType, int Key)
        {
            return dlgGetRecordCacheRowId(CompanyId, TableType, Key);
        }

        /// <summary>
        /// A null or empty key returns null. Otherwise the key is looked up in the delegate's
        /// cache; on a miss, a key starting with '#' is retried as a row id from
        /// NumberConvert.ToInt(Key, 1). If the delegate gives no cache and the global session is
        /// logged in, the company builds the cache through a new QueryAPI and the same two steps
        /// repeat.
        /// </summary>
        public static IdKey GetRefForceLoad(int CompanyId, Type TableType, string Key)
        {
            if (Key != null && Key.Length > 0)
            {
                IdKey val = null;
                var cache = dlgGetCache(CompanyId, TableType);
                if (cache != null)
                {
                    val = cache.Get(Key);
                    if (val != null)
                        return val;
                    return (Key[0] == '#') ? cache.Get((int)NumberConvert.ToInt(Key, 1)) : null;
                }

                if (ZenmeTor.Service.Session.GlobalSession != null && ZenmeTor.Service.Session.GlobalSession._LoggendIn)
                {
                    var c = Torlatec.DataModel.Company.Get(CompanyId);
                    cache = c?.GetCache(TableType, new QueryAPI(ZenmeTor.Service.Session.GlobalSession, c));
                    if (cache != null)
                    {
                        val = cache.Get(Key);
                        if (val != null)
                            return val;
                        return (Key[0] == '#') ? cache.Get((int)NumberConvert.ToInt(Key, 1)) : null;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same flow keyed by row id: 0 returns null, and a miss in an existing cache is final.
        /// </summary>
        public static IdKey GetRefForceLoad(int CompanyId, Type TableType, int Key)
        {
            if (Key != 0)
            {
                var cache = dlgGetCache(CompanyId, TableType);
                if (cache != null)
                    return cache.Get(Key);
                if (ZenmeTor.Service.Session.GlobalSession != null && ZenmeTor.Service.Session.GlobalSession._LoggendIn)
                {
                    var c = Torlatec.DataModel.Company.Get(CompanyId);
                    return c?.GetCache(TableType, new QueryAPI(ZenmeTor.Service.Session.GlobalSession, c))?.Get(Key);
                }
            }
            return null;
        }

        /// <summary>
        /// Finds the company's cache for the numeric user-table id. If there is none, it loads the
        /// cache synchronously through the global session, which here only has to exist and need
        /// not be logged in. A null or empty key, table id 0, an unknown company or a failed load
        /// all return null. The '#' row-id fallback works as above.
        /// </summary>
        public static IdKey GetRefForceLoad(int CompanyId, int TableId, string Key)
        {
            if (Key != null && Key.Length > 0 && TableId != 0)
            {
                var c = Torlatec.DataModel.Company.Get(CompanyId);
                if (c != null)
                {
                    var cache = c.GetUserTableCache(TableId);
                    if (cache == null)
                    {
                        if (ZenmeTor.Service.Session.GlobalSession == null)
                            return null;
                        cache = c.LoadUserTableCache(null, TableId, new QueryAPI(ZenmeTor.Service.Session.GlobalSession, c)).GetAwaiter().GetResult();
                        if (cache == null)
                            return null;
                    }
                    var val = cache.Get(Key);
                    if (val != null)
                        return val;
                    return (Key[0] == '#') ? cache.Get((int)NumberConvert.ToInt(Key, 1)) : null;
                }
            }
            return null;
        }

        public static IdKey GetRefForceLoad(int CompanyId, int TableId, int Key)
        {
            if (Key != 0 && TableId != 0)
            {
                var c = Torlatec.DataModel.Company.Get(CompanyId);
                if (c != null)
                {
                    var cache = c.GetUserTableCache(TableId);
                    if (cache == null)
                    {
                        if (ZenmeTor.Service.Session.GlobalSession == null)
                            return null;
                        cache = c.LoadUserTableCache(null, TableId, new QueryAPI(ZenmeTor.Service.Session.GlobalSession, c)).GetAwaiter().GetResult();
                        if (cache == null)
                            return null;
                    }
                    return cache.Get(Key);
                }
            }
            return null;
        }

        /// <summary>
        /// Reads existing caches only and never loads one. A hit is passed through dlgGetType with
        /// a null client type when that delegate is set.
        /// </summary>
        public static IdKey GetRef(int CompanyId, Type TableType, string Key)
        {
            if (Key != null)
            {
                var rec = dlgGetCache(CompanyId, TableType)?.Get(Key);
                if (rec != null)
                {
                    if (dlgGetType == null)
                        return rec;
                    return (IdKey)dlgGetType(CompanyId, rec, null);
                }
            }
            return null;
        }

        /// <summary>
        /// These two user-table overloads only read an already loaded user-table cache and return
        /// null rather than load it.
        /// </summary>
        public static IdKey GetRef(int CompanyId, int TableId, string Key)
        {
            if (Key != null)
            {
                var comp = Torlatec.DataModel.Company.Get(CompanyId);
                var cache = comp?.GetUserTableCache(TableId);
                return cache?.Get(Key);
            }
            return null;
        }

        public static IdKey GetRef(int CompanyId, int TableId, int Key)
        {
            if (Key != 0)
            {
                var comp = Torlatec.DataModel.Company.Get(CompanyId);
                var cache = comp?.GetUserTableCache(TableId);
                return cache?.Get(Key);
            }
            return null;
        }

        /// <summary>
        /// Unlike the other overloads this one has no key guard, so key 0 goes straight to the
        /// cache.
        /// </summary>
        public static IdKey GetRef(int CompanyId, Type TableType, int Key)
        {
            return dlgGetCache(CompanyId, TableType)?.Get(Key);
        }

        /// <summary>
        /// Returns the company's shared placeholder row, creating it with CreateUserType&lt;T&gt;
        /// and the company id on first use. Rows are keyed by TableType rather than T, so a row of
        /// another type stored earlier makes the as-cast return null.
        /// </summary>
        internal static T GetEmptyRow<T>(int CompanyId, Type TableType) where T : class, IdKey, TorlatecBaseEntity, new()
        {
            var c = Torlatec.DataModel.Company.Get(CompanyId);
            var rows = c?.EmptyRows;
            if (rows == null)
                return default(T);

            if (rows.TryGetValue(TableType, out IdKey val))
                return val as T;

            var rec = c.CreateUserType<T>();
            ((TorlatecBaseEntity)rec).CompanyId = CompanyId;
            lock (rows)
                rows.Add(TableType, rec);
            return rec;
        }

        /// <summary>
        /// Untyped variant of GetEmptyRow: the placeholder is built from the company's mapped user
        /// type. It returns null when no mapping exists. It shares EmptyRows with ApiGetCache,
        /// which stores TableType rows itself.
        /// </summary>
        internal static IdKey GetEmptyRowType(int CompanyId, Type TableType)
        {
            var c = Torlatec.DataModel.Company.Get(CompanyId);
            var rows = c?.EmptyRows;
            if (rows == null)
                return null;

            if (rows.TryGetValue(TableType, out IdKey val))
                return val;

            Type bType = c.GetUserType(TableType);
            if (bType != null)
            {
                val = (IdKey)Activator.CreateInstance(bType);
                ((TorlatecBaseEntity)val).CompanyId = CompanyId;
                lock (rows)
                    rows.Add(TableType, val);
                return val;
            }
            return null;
        }

        /// <summary>
        /// A miss returns null, or the shared empty row when ReturnEmptyRecord is set. A result
        /// that already is T is returned unchanged. Otherwise StreamingManager.Copy fills a new T
        /// from the found record.
        /// </summary>
        internal static T GetRecordClient<T>(int CompanyId, Type TableType, int Key)
            where T : class, IdKey, TorlatecBaseEntity, new()
        {
            var val = dlgGetRecordCacheRowId(CompanyId, TableType, Key);
            if (val == null)
            {
                if (!ReturnEmptyRecord)
                    return null;
                return GetEmptyRow<T>(CompanyId, TableType);
            }

            T rec = val as T;
            if (rec != null)
                return rec;

            rec = Activator.CreateInstance<T>();
            StreamingManager.Copy((TorlatecBaseEntity)val, rec);
            return rec;
        }

        internal static T GetRecordClient<T>(int CompanyId, Type TableType, string Key)
            where T : class, IdKey, TorlatecBaseEntity, new()
        {
            var val = dlgGetRecordCache(CompanyId, TableType, Key);
            if (val == null)
            {
                if (!ReturnEmptyRecord)
                    return null;
                return GetEmptyRow<T>(CompanyId, TableType);
            }
            T rec = val as T;
            if (rec != null)
                return rec;

            rec = Activator.CreateInstance<T>();
            StreamingManager.Copy((TorlatecBaseEntity)val, rec);
            return rec;
        }

        /// <summary>
        /// For a cache hit the order is: return the row if it already is T; otherwise ask a
        /// writable cache for a T entry; otherwise call dlgGetType for a read-only cache; otherwise
        /// copy the fields into a new T. With no cache at all, the lookup falls to GetRecordClient.
        /// </summary>
        public static T GetRefClient<T>(int CompanyId, Type TableType, string Key)
            where T : class, IdKey, TorlatecBaseEntity, new()
        {
            if (Key == null)
            {
                if (!ReturnEmptyRecord)
                    return null;
                return GetEmptyRow<T>(CompanyId, TableType);
            }
            var cache = dlgGetCache(CompanyId, TableType);
            if (cache == null)
                return GetRecordClient<T>(CompanyId, TableType, Key);

            var val = cache.Get(Key);
            if (val == null)
                return null;

            if (val is T)
                return val as T;
            if (!cache.ReadOnly)
                return (T)cache.Get(Key, typeof(T));
            if (dlgGetType != null)
                return (T)dlgGetType(CompanyId, val, typeof(T));
            T rec = Activator.CreateInstance<T>();
            StreamingManager.Copy((TorlatecBaseEntity)val, rec);
            return rec;
        }

        /// <summary>
        /// Key 0 returns null regardless of ReturnEmptyRecord; everything else mirrors the string
        /// overload.
        /// </summary>
        public static T GetRefClient<T>(int CompanyId, Type TableType, int Key)
            where T : class, IdKey, TorlatecBaseEntity, new()
        {
            if (Key == 0)
                return null;
            var cache = dlgGetCache(CompanyId, TableType);
            if (cache == null)
                return GetRecordClient<T>(CompanyId, TableType, Key);

            var val = cache.Get(Key);
            if (val == null)
                return null;

            if (val is T)
                return val as T;
            if (!cache.ReadOnly)
                return (T)cache.Get(Key, typeof(T));
            if (dlgGetType != null)
                return (T)dlgGetType(CompanyId, val, typeof(T));
            T rec = Activator.CreateInstance<T>();
            StreamingManager.Copy((TorlatecBaseEntity)val, rec);
            return rec;
        }

        /// <summary>
        /// Looks up a detail row through its master: the cache key joins the master's row id and
        /// Key with an underscore. For example, row id 17 and key "A1" give "17_A1" if
        /// NumberConvert.ToString renders "17". A hit is always converted, even when it already is
        /// T.
        /// </summary>
        public static T GetServerRef<T>(IdKey MasterKey, Type TableType, string Key)
            where T : class, IdKey, TorlatecBaseEntity, new()
        {
            if (String.IsNullOrEmpty(Key))
                return null;
            var cache = dlgGetCache(MasterKey.CompanyId, TableType);
            if (cache != null)
            {
                var skey = $"{NumberConvert.ToString(MasterKey.RowId)}_{Key}";
                var rec = cache.Get(skey);
                if (rec != null)
                {
                    if (dlgGetType != null)
                        return (T)dlgGetType(MasterKey.CompanyId, rec, typeof(T));
                    T val = Activator.CreateInstance<T>();
                    StreamingManager.Copy((TorlatecBaseEntity)rec, val);
                    return val;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the existing cache, or builds a new one only when the global session is logged
        /// in.
        /// </summary>
        public static SQLCache ForceLoadCache(int CompanyId, Type TableType)
        {
            var c = Torlatec.DataModel.Company.Get(CompanyId);
            if (c != null)
            {
                var cache = c.GetCache(TableType);
                if (cache == null)
                {
                    if (ZenmeTor.Service.Session.GlobalSession == null || !ZenmeTor.Service.Session.GlobalSession._LoggendIn)
                        return null;
                    cache = c.GetCache(TableType, new QueryAPI(ZenmeTor.Service.Session.GlobalSession, c) 
                    { UpdateCacheOnQuery = false }); // dont update cache on return as this cache might be unsafe to use in another thread
                }
                return cache;
            }
            return null;
        }

        /// <summary>
        /// GetNameKey only reads existing caches. GetName and GetKey may load a cache through
        /// GetRefForceLoad.
        /// </summary>
        public static string GetNameKey(int CompanyId, Type TableType, string Key)
        {
            if (Key != null)
                return GetRef(CompanyId, TableType, Key)?.KeyName;
            return null;
        }

        public static string GetName(int CompanyId, Type TableType, string Key)
        {
            return GetRefForceLoad(CompanyId, TableType, Key)?.KeyName;
        }

        public static string GetName(int CompanyId, Type TableType, int Key)
        {
            return GetRefForceLoad(CompanyId, TableType, Key)?.KeyName;
        }

        public static string GetKey(int CompanyId, Type TableType, int Key)
        {
            return GetRefForceLoad(CompanyId, TableType, Key)?.KeyStr;
        }

        public static object GetProperty(object rec, string Prop)
        {
            return rec.GetType().GetProperty(Prop)?.GetValue(rec);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static DateTime? DateTestNull(DateTime Date)
        {
            return Date != DateTime.MinValue ? (DateTime?)Date : null;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        public static double? DoubleTestNull(double Num)
        {
            return Num != 0d ? (double?)Num : null;
        }

        /// <summary>
        /// A null first key equals an empty second key, but not the other way round: KeyEqual(null,
        /// "") is true, while KeyEqual("", null) is false.
        /// </summary>
        public static bool KeyEqual(string s1, string s2)
        {
            if (s1 == null && String.IsNullOrEmpty(s2))
                return true;
            return s1 == s2;
        }

        public static string IsNullOrEmpty(string s)
        {
            return s == null || s.Length <= 0 ? null : s;
        }
    }
}
