/*
 * Keeps an in-memory set of records sorted by RowId in one array and, optionally, by KeyStr in a
 * second array holding the same records, so lookups by number or by key are binary searches. Add,
 * Delete and Update lock the instance and change both orders together, while most read methods
 * take a snapshot of an array and search it without locking. When AllowNullEntries is set, the
 * arrays carry spare null slots so many inserts and deletes shift in place; otherwise each change
 * builds an exactly sized new array. The comparers are static per closed type T and are set by
 * Init or by the first constructor. CacheUpdate wraps one add, update or delete on an SQLCache as
 * an UpdateList entry that reports RunOnCommit as true.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Torlatec.Common;
using Torlatec.Common.Utility;
using Newtonsoft.Json;
using Torlatec.DataModel;

namespace Torlatec.Common
{
    /// <summary>
    /// Records must carry a RowId and a KeyStr; a RowId of 0 is never stored by Add and is rejected
    /// by Delete and Update.
    /// </summary>
    public class SQLCacheTemplate<T> where T : class, IdKey
    {
        /// <summary>
        /// Age in the cache
        /// </summary>
        public TimeSpan CacheAge { get { return DateTime.UtcNow - Loaded; } }

        /// <summary>
        /// Records ordered by ascending RowId; only the first UsedInArray slots are live, and later
        /// slots are spare capacity.
        /// </summary>
        private T[] arrInt;
        /// <summary>
        /// Number of live records in both arrays; searches and Count use it rather than the array
        /// lengths.
        /// </summary>
        private int UsedInArray;
        /// <summary>
        /// The same records ordered by KeyStr, then RowId, or null when the cache was built without
        /// string sorting, in which case every key lookup returns null or -1.
        /// </summary>
        private T[] arrStr;

        /// <summary>
        /// The object type of the array
        /// </summary>
        public readonly System.Type ArrayType;
        /// <summary>
        /// UTC time of the last full load; CacheAge is measured from it, and UpdateAllValues resets
        /// it.
        /// </summary>
        public DateTime Loaded;
        internal List<SQLCacheFilter> CacheFilters;
        public bool ReadOnly;
        public bool OtherStuffLoaded;
        /// <summary>
        /// Cleared by UpdateAllValues; nothing in this class sets it.
        /// </summary>
        public bool IsUpdated;
        /// <summary>
        /// When true, arrays grow by IncreaseSize slots at a time and deletes null the freed tail
        /// slot instead of reallocating.
        /// </summary>
        public bool AllowNullEntries;
        /// <summary>
        /// Highest RowId ever held; Delete and Clear leave it alone, so MaxRowId does not drop when
        /// the top record goes.
        /// </summary>
        public int _MaxRowIdEver;
        /// <summary>
        /// Spare slots added on growth with AllowNullEntries; the constructors that receive records
        /// set it to 30.
        /// </summary>
        public int IncreaseSize;

        public bool HasStringSorting { get { return arrStr != null; } }

        /// <summary>
        /// Judged from the first record only.
        /// </summary>
        public bool HasNameColumn { get { return (UsedInArray > 0 && arrInt[0] is IdKeyName); } }

        public int ClassId;
        public int version;
        protected byte[] Buffer;

        /// <summary>
        /// Runs on every content change, so Buffer is only ever kept for the current version.
        /// </summary>
        public void UpdateVersion()
        {
            version++;
            Buffer = null;
        }

        /// <summary>
        /// Only resets the count: the arrays, their entries and _MaxRowIdEver remain, and the next
        /// Add builds a new array because len is 0.
        /// </summary>
        public void Clear()
        {
            UsedInArray = 0;
        }

        public int Count { get { return UsedInArray; } }
        /// <summary>
        /// Returns the backing array itself, which can be longer than Count, so callers must stop
        /// at Count.
        /// </summary>
        public T[] GetRecords { get { return arrInt; } }

        /// <summary>
        /// Both return the key-sorted array when present, otherwise the RowId array; in either case
        /// this is the whole backing array.
        /// </summary>
        public T[] GetKeyStrRecords { get { return arrStr ?? arrInt; } }
        public T[] GetNotNullArray { get { return arrStr ?? arrInt; } }

        /// <summary>
        /// Walks the entire backing array, not just Count entries, and skips null slots; keys come
        /// out in KeyStr order when the string index exists.
        /// </summary>
        public void AppendKeyList(List<string> lst)
        {
            foreach (var rec in GetNotNullArray)
                if (rec != null)
                    lst.Add(rec.KeyStr);
        }

        public List<string> GetKeyList()
        {
            var lst = new List<string>(Count);
            AppendKeyList(lst);
            return lst;
        }

        /// <summary>
        /// The last live record holds the largest RowId because arrInt is sorted; taking the max
        /// with _MaxRowIdEver stops the value from falling after deletes. Example: ids 5 and 9,
        /// with 12 deleted earlier, give 12.
        /// </summary>
        public int MaxRowId
        {
            get
            {
                if (UsedInArray <= 0)
                    return _MaxRowIdEver;
                return Math.Max(arrInt[UsedInArray - 1].RowId, _MaxRowIdEver);
            }
        }

        public T Last
        {
            get
            {
                if (UsedInArray <= 0)
                    return null;
                return arrInt[UsedInArray - 1];
            }
        }

        /// <summary>
        /// Orders by KeyStr with the culture that was current at construction, putting null keys
        /// first, then by RowId so records with equal keys keep a fixed order; e.g. ("b",3) and
        /// ("B",1) under IgnoreCase sort as 1, then 3.
        /// </summary>
        public class CompareIdKeyStr : System.Collections.IComparer, IComparer<IdKey>
        {
            readonly CompareOptions sortLetters;
            readonly CompareInfo cmpInfo;

            public int CompareStr(string x, string y)
            {
                return cmpInfo.Compare(x, y, sortLetters);
            }

            public CompareIdKeyStr(StringComparison Sorting)
            {
                cmpInfo = CultureInfo.CurrentCulture.CompareInfo;
                // Only the IgnoreCase bit of the StringComparison is used, and the comparison is
                // always culture-based. Example: OrdinalIgnoreCase (5) has bit 1 set, so it yields
                // IgnoreCase with a culture compare.
                if ((Sorting & StringComparison.CurrentCultureIgnoreCase) == StringComparison.CurrentCultureIgnoreCase)
                    sortLetters = CompareOptions.IgnoreCase;
                else
                    sortLetters = CompareOptions.None;
            }

            public int Compare(IdKey x, IdKey y)
            {
                int comp;
                string orgX = x.KeyStr;
                string orgY = y.KeyStr;
                if (orgX != null && orgY != null)
                    comp = cmpInfo.Compare(orgX, orgY, sortLetters);
                else if (orgX == null && orgY == null)
                    comp = 0;
                else if (orgX == null)
                    comp = -1;
                else
                    comp = 1;

                if (comp != 0)
                    return comp;

                return x.RowId - y.RowId;
            }

            /// <summary>
            /// The non-generic entry casts through T, so it accepts only T instances.
            /// </summary>
            public int Compare(object x, object y)
            {
                return Compare((IdKey)(T)x, (IdKey)(T)y);
            }
        }


        /// <summary>
        /// Ascending RowId; this is the order that arrInt and Find(int) depend on.
        /// </summary>
        public class CompareInt : System.Collections.IComparer, IComparer<IdKey>
        {
            public int Compare(IdKey x, IdKey y)
            {
                return (int)(x.RowId - y.RowId);
            }

            public int Compare(object x, object y)
            {
                return Compare((IdKey)(T)x, (IdKey)(T)y);
            }
        }


        /// <summary>
        /// Static fields are per closed generic type, so all caches of the same T share one pair of
        /// comparers.
        /// </summary>
        internal static CompareIdKeyStr compareStr;
        internal static CompareInt compareInt;

        /// <summary>
        /// Has an effect only when no comparer exists yet; a constructor that runs first installs
        /// current-culture, case-insensitive key order instead.
        /// </summary>
        public static void Init(StringComparison Sorting)
        {
            if (compareStr == null)
            {
                compareStr = new CompareIdKeyStr(Sorting);
                compareInt = new CompareInt();
            }
        }

        /// <summary>
        /// Copies the sequence into a new array of ObjectType, packing non-null items to the front,
        /// so ObjectType must be given here as the element type. The tail slots left unfilled by
        /// skipped nulls are then trimmed from the count.
        /// </summary>
        public SQLCacheTemplate(IEnumerable<T> list, System.Type ObjectType, bool sortString)
        {
            Loaded = DateTime.UtcNow;
            if (compareInt == null)
            {
                compareInt = new CompareInt();
                compareStr = new CompareIdKeyStr(StringComparison.CurrentCultureIgnoreCase);
            }
            // Example: [a, null, b] gives a 3-slot array [a, b, null] and a count of 2.
            var ArrLen = list == null ? 0 : list.Count();
            var arr = (T[])(Array.CreateInstance(ObjectType, ArrLen));
            if (ArrLen > 0)
            {
                var idx = 0;
                foreach (var dbrow in list)
                    if (dbrow != null)
                        arr[idx++] = dbrow;
                while (ArrLen > 0 && arr[ArrLen - 1] == null) ArrLen--; // remove last null entries.
            }

            ArrayType = ObjectType;
            IncreaseSize = 30;
            arrInt = arr;
            UsedInArray = ArrLen;
            // The live range must be sorted before MaxRowId is read, because MaxRowId takes the
            // last element.
            Array.Sort(arr, 0, ArrLen, compareInt);
            _MaxRowIdEver = MaxRowId;
            if (sortString)
                arrStr = AddNameSorting(arr, ArrLen);
        }

        /// <summary>
        /// T[] arguments bind to the array constructor below rather than the IEnumerable one, so a
        /// null ObjectType there means the element type of the passed array.
        /// </summary>
        public SQLCacheTemplate(T[] list) : this(list, null, false) { }
        public SQLCacheTemplate(T[] list, bool sortString) : this(list, null, sortString) { }

        /// <summary>
        /// Keeps and sorts the caller's array in place instead of copying it; only trailing nulls
        /// are excluded from the count. With a null array only ArrayType is set.
        /// </summary>
        public SQLCacheTemplate(T[] arr, System.Type ObjectType, bool sortString)
        {
            if (compareInt == null)
            {
                compareInt = new CompareInt();
                compareStr = new CompareIdKeyStr(StringComparison.CurrentCultureIgnoreCase);
            }
            Loaded = DateTime.UtcNow;
            if (arr == null)
            {
                ArrayType = ObjectType;
                return;
            }
            IncreaseSize = 30;

            ArrayType = ObjectType ?? arr.GetType().GetElementType();
            var len = arr.Length;
            while (len > 0 && arr[len - 1] == null) len--; // remove last null entries.
            UsedInArray = len;
            arrInt = arr;
            Array.Sort(arr, 0, len, compareInt);
            _MaxRowIdEver = MaxRowId;
            if (sortString)
                arrStr = AddNameSorting(arr, len);
        }

        /// <summary>
        /// Replaces all contents with arr, which is sorted in place and kept as is. The key index
        /// is rebuilt only when one already exists, and that work is done before the lock, so the
        /// lock covers only the swap.
        /// </summary>
        public void UpdateAllValues(T[] arr)
        {
            var len = arr.Length;
            Array.Sort(arr, compareInt);
            T[] newarrStr = arrStr != null ? AddNameSorting(arr, len) : null;
            lock (this)
            {
                // Growing publishes the new arrays before the larger count, and shrinking lowers
                // the count first, so at no step is UsedInArray larger than the arrays in place.
                if (len > UsedInArray)
                {
                    arrInt = arr;
                    arrStr = newarrStr;
                    UsedInArray = len;
                }
                else
                {
                    UsedInArray = len;
                    arrInt = arr;
                    arrStr = newarrStr;
                }
                IsUpdated = false;
                UpdateVersion();
                Loaded = DateTime.UtcNow;
                _MaxRowIdEver = MaxRowId;
            }
        }

        /// <summary>
        /// Builds a separate ArrayType array holding the first len records and sorts it by key; the
        /// records themselves are shared with arrInt.
        /// </summary>
        private T[] AddNameSorting(T[] arr, int len)
        {
            var newarrStr = (T[])(Array.CreateInstance(ArrayType, len));
            Array.Copy(arr, newarrStr, len);
            Array.Sort(newarrStr, 0, len, compareStr);
            return newarrStr;
        }

        /// <summary>
        /// Re-sorts the live part of the key index in place, for use when cached records' keys have
        /// changed.
        /// </summary>
        internal void Resort()
        {
            if (arrStr != null)
            {
                Array.Sort((IdKey[])arrStr, 0, UsedInArray, compareStr);
            }
        }

        /// <summary>
        /// Binary search on RowId over the live slots. A hit returns its index; a miss returns the
        /// negated slot where the search stopped, or -1 when it stopped at 0. Example: ids 10,20,30
        /// with Id 25: off 1 holds 20, idx becomes 2, slot 2 holds 30, so the result is -2; Id 35
        /// also gives -2.
        /// </summary>
        static int Find(int Id, T[] items, int UsedInArray)
        {
            int idx = 0;
            int end = Math.Min(items.Length, UsedInArray) - 1;
            while (idx < end)
            {
                var off = ((end - idx) >> 1) + idx;
                var i = items[off].RowId;
                if (Id < i)
                    end = off;
                else if (Id > i)
                    idx = off + 1;
                else // returns the reference of the element
                    return off;
            }

            if (end >= 0)
            {
                var rec = items[end];
                if (rec.RowId == Id)
                    return end;
                else if (end > 0)
                    return -end;
            }
            return -1; // not found
        }

        public int GetIndex(int Id)
        {
            return Find(Id, arrInt, UsedInArray);
        }

        /// <summary>
        /// Lowest-RowId record, skipping any null slots within Count.
        /// </summary>
        public T First()
        {
            T[] arr = arrInt;
            for (int i = 0; i < arr.Length && i < UsedInArray; i++)
            {
                // first valid record, not NULL
                var rec = arr[i];
                if (rec != null)
                    return rec;
            }
            return null;
        }

        public T Get(int? Id)
        {
            if (Id == null) return null;
            return Get(Id.GetValueOrDefault());
        }

        public T Get(int Id)
        {
            // A local copy of arrInt means the search and the indexing read the same array even if
            // Add or Delete replaces arrInt meanwhile.
            T[] Arr = arrInt;
            int i = Find(Id, Arr, Math.Min(Arr.Length, UsedInArray));
            if (i >= 0)
                return Arr[i];
            else
                return null;
        }

        /// <summary>
        /// Returns the record when its runtime type equals RetType exactly; otherwise copies it
        /// into a new RetType instance and, unless ReadOnly, stores the copy in arrInt so later
        /// lookups get it directly.
        /// </summary>
        public T Get(int Id, System.Type RetType)
        {
            T[] Arr = arrInt;
            int i = Find(Id, Arr, Math.Min(Arr.Length, UsedInArray));
            if (i >= 0)
            {
                T c = Arr[i];
                if (c.GetType() == RetType)
                    return c;
                T o = (T)(object)StreamingManager.Copy((TorlatecBaseEntity)(object)c, (TorlatecBaseEntity)Activator.CreateInstance(RetType));
                if (!ReadOnly)
                    Arr[i] = o;
                return o;
            }
            return null;
        }

        /// <summary>
        /// A record already assignable to T2 is returned as is; otherwise a T2 copy is made and,
        /// unless ReadOnly, replaces the entry in arrInt.
        /// </summary>
        public T2 Get<T2>(int Id) where T2 : class, T, TorlatecBaseEntity, new()
        {
            T[] Arr = arrInt;
            int i = Find(Id, Arr, Math.Min(Arr.Length, UsedInArray));
            if (i >= 0)
            {
                T c = Arr[i];
                if (c != null)
                {
                    T2 ob = c as T2;
                    if (ob == null)
                    {
                        ob = new T2();
                        StreamingManager.Copy((TorlatecBaseEntity)(object)c, ob);
                        if (!ReadOnly)
                            Arr[i] = ob;
                    }
                    return ob;
                }
            }
            return null;
        }

        public string GetKeyStr(int Id)
        {
            T[] Arr = arrInt;
            int i = Find(Id, Arr, Math.Min(Arr.Length, UsedInArray));
            if (i >= 0)
                return Arr[i].KeyStr;
            else
                return null;
        }

        /// <summary>
        /// Same as Add, but does not concern itself with the sorting of the array
        /// Only used after the it is sorted, and verified there is enough room.
        /// </summary>
        /// <param name="arr"></param>
        /// <param name="obj"></param>
        private T AssignArray(T[] arr, int index, T obj)
        {
            // Carries HasNotes and HasDocs over from the record being replaced, and stores obj
            // directly only when its runtime type equals that record's type.
            var assign = true;
            var orgObj = arr[index];
            if (orgObj != null)
            {
                assign = orgObj.GetType() == obj.GetType();
                if (orgObj.HasNotes) obj.HasNotes = true;
                if (orgObj.HasDocs) obj.HasDocs = true;
            }
            if (assign)
            {
                // The array was created with ArrayType as its element type, so storing an object
                // of another type can throw ArrayTypeMismatchException, which falls through to the
                // conversion below.
                try
                {
                    arr[index] = obj;
                    return obj;
                }
                catch
                {
                }
            }
            // change to the existing class format
            try
            {
                // Converts obj into a new instance of the replaced record's type (or of ArrayType
                // for an empty slot) and reapplies the flags. If this also fails, obj is returned
                // without being stored.
                var value = (orgObj != null) ? (T)Activator.CreateInstance(orgObj.GetType()) : (T)Activator.CreateInstance(ArrayType);
                StreamingManager.Copy((TorlatecBaseEntity)(object)obj, (TorlatecBaseEntity)(object)value);
                obj = value;
                if (orgObj != null && orgObj.HasNotes)
                    obj.HasNotes = true;
                if (orgObj != null && orgObj.HasDocs)
                    obj.HasDocs = true;
                arr[index] = obj;
            }
            catch
            {
            }
            return obj;
        }

        /// <summary>
        /// Add a new record, or return current record that match the Id/unique key
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>Record stored in the cache</returns>
        public T Add(T obj)
        {
            // A RowId of 0 marks a record without an id; it is not cached, and the method returns
            // null.
            int Id = obj.RowId;
            if (Id == 0)
                return null;

            lock (this)
            {
                T[] arr2;

                int len = UsedInArray;
                T[] arr = arrInt;
                var arrLen = arr.Length;
                // With spare room: a RowId above the last one is appended in place, an equal one
                // returns the cached record, and a lower one shifts within the same array. Without
                // room, a new array of len + 1 slots, or len + IncreaseSize slots, is built.
                if (len > 0 && len < arrLen)
                {
                    var lastRowId = arr[len - 1].RowId;
                    if (lastRowId < Id)
                    {
                        obj = AssignArray(arr, len, obj);
                        goto assigned;
                    }
                    else if (lastRowId == Id)
                    {
                        return (arr[len - 1]);
                    }
                    else arr2 = arr;
                }
                else
                    arr2 = (T[])(Array.CreateInstance(ArrayType, AllowNullEntries ? len + IncreaseSize : len + 1));

                // Scans down from the top for the first smaller RowId. The first step also runs
                // Find: a hit returns the cached record, and a miss moves the scan to two slots
                // above where Find stopped. Example: with 100 records and Find returning -10, idx
                // becomes 13, so slot 12 is checked next.
                var idx = len;
                while ((idx = idx - 1) >= 0)
                {
                    // look for where to insert it
                    var rec = arr[idx];
                    int id = rec.RowId;
                    if (id < Id)
                    {
                        // When arr2 is a new array, the lower part is copied first. The upper part
                        // shifts up by one, which Array.Copy handles correctly even when arr2 is
                        // arr.
                        if (arr != arr2) Array.Copy(arr, arr2, idx + 1);
                        Array.Copy(arr, idx + 1, arr2, idx + 2, len - idx - 1);
                        obj = AssignArray(arr2, idx + 1, obj);
                        arrInt = arr2;
                        goto assigned;
                    }
                    else if (id == Id)
                    {
                        return rec;
                    }
                    else if (idx + 1 == len)
                    {
                        var i = Find(Id, arr, len);
                        if (i >= 0)
                            return arr[i];
                        idx = Math.Min(3 - i, idx);
                    }
                }

                // first of all
                Array.Copy(arr, 0, arr2, 1, len);
                // Every live RowId is above Id, so all records move up by one and obj takes slot
                // 0.
                obj = AssignArray(arr2, 0, obj);
                arrInt = arr2;
                // All insert paths join here. The key index is updated with the old count before
                // UsedInArray is raised.
                assigned:
                if (HasStringSorting)
                    AddNameSorted(len, obj);
                UsedInArray = len + 1;  // atomic
                UpdateVersion();
                // _MaxRowIdEver only rises here; Delete never lowers it.
                if (Id > _MaxRowIdEver)
                    _MaxRowIdEver = Id;
            }
            return obj;
        }

        /// <summary>
        /// Delete an entry and return the deleted value
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public T Delete(T obj)
        {
            int Id = obj.RowId;
            if (Id == 0)
                return null;
            lock (this)
            {
                // Works on the cached instance rather than the argument, so the key index is
                // searched with the stored KeyStr and the caller gets back the record that was
                // removed.
                obj = Get(Id);
                if (obj != null)
                {
                    T[] arr = arrInt;
                    int len = UsedInArray;
                    int idx = Find(Id, arr, len);
                    if (idx >= 0)
                    {
                        // With AllowNullEntries the tail shifts down in the same array and the
                        // freed last slot is nulled; otherwise a new array one slot shorter is
                        // built from the parts before and after idx.
                        if (AllowNullEntries)
                        {
                            Array.Copy(arr, idx + 1, arr, idx, len - idx - 1);
                            arr[len - 1] = null;
                            UsedInArray = len - 1;
                        }
                        else
                        {
                            T[] arr2 = (T[])(Array.CreateInstance(ArrayType, len - 1));
                            Array.Copy(arr, arr2, idx);
                            Array.Copy(arr, idx + 1, arr2, idx, len - idx - 1);
                            UsedInArray = len - 1;
                            arrInt = arr2;
                        }
                        // DeleteNameSorted gets the old count, because the key index still holds
                        // len records.
                        if (HasStringSorting)
                            DeleteNameSorted(len, obj);
                        UpdateVersion();
                        return obj;
                    }
                }
            }
            return null;
        }

        public bool Update(T obj)
        {
            return Update(obj, null);
        }

        /// <summary>
        /// Replaces the record that has the same RowId, and returns false when the RowId is 0 or
        /// not present. OrgKey, when given, is the key compared against the stored index entry. The
        /// version is not bumped here.
        /// </summary>
        public bool Update(T obj, string OrgKey)
        {
            if (obj.RowId == 0)
                return false;
            lock (this)
            {
                T oldVal;
                T[] arr = arrInt;
                int Length = UsedInArray;
                int idx = Find(obj.RowId, arr, Length);
                if (idx < 0)
                    return false;
                // oldVal is read before AssignArray overwrites the slot, because the key index is
                // located through its key.
                oldVal = arr[idx];
                obj = AssignArray(arr, idx, obj);

                if (HasStringSorting)
                    UpdateNameSorted(oldVal, obj, OrgKey);
            }
            return true;
        }

        /// <summary>
        /// Binary search on KeyStr with the shared comparer over Count slots; a null Id returns -1.
        /// The final check tolerates a null at the stop slot by trying the slot below it. A miss
        /// returns the negated stop slot, as in Find(int), or -1.
        /// </summary>
        public static int Find(string Id, T[] items, int Count)
        {
            if (Id == null)
                return -1;
            var cmpStr = compareStr;

            int idx = 0;
            int end = Count - 1;
            while (idx < end)
            {
                var off = ((end - idx) >> 1) + idx;
                var comp = cmpStr.CompareStr(Id, items[off].KeyStr);
                if (comp < 0)
                    end = off;
                else if (comp > 0)
                    idx = off + 1;
                else
                    return off;
            }

            if (end >= 0)
            {
                var rec = items[end];
                if (rec != null)
                {
                    if (cmpStr.CompareStr(Id, rec.KeyStr) == 0)
                        return end;
                }
                else if (end > 0)
                {
                    rec = items[end - 1];
                    if (rec != null)
                    {
                        if (cmpStr.CompareStr(Id, rec.KeyStr) == 0)
                            return end - 1;
                    }
                }

                if (end > 0)
                    return -end;
            }
            return -1; // not found
        }

        /// <summary>
        /// Same search for a key held in a char buffer of len characters, compared through
        /// SQLCache.Compare; every miss returns -1, with no position.
        /// </summary>
        static unsafe int Find(char* Id, int len, T[] items, int Count)
        {
            int idx = 0;
            int end = Count - 1;
            while (idx < end)
            {
                var off = ((end - idx) >> 1) + idx;
                var comp = SQLCache.Compare(Id, len, items[off].KeyStr);
                if (comp < 0)
                    end = off;
                else if (comp > 0)
                    idx = off + 1;
                else
                    return off;
            }

            if (end >= 0)
            {
                var rec = items[end];
                if (rec != null)
                {
                    if (SQLCache.Compare(Id, len, rec.KeyStr) == 0)
                        return end;
                }
                else if (end > 0)
                {
                    rec = items[end - 1];
                    if (rec != null)
                    {
                        if (SQLCache.Compare(Id, len, rec.KeyStr) == 0)
                            return end - 1;
                    }
                }
            }
            return -1; // not found
        }

        /// <summary>
        /// Find a specific record through a string, should be the first letters
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public unsafe T Get(char* Id, int len)
        {
            // Only the key index can be searched by key, so without string sorting this returns
            // null.
            T[] Arr = arrStr;
            if (Arr != null)
            {
                int i = Find(Id, len, Arr, Math.Min(Arr.Length, UsedInArray));
                if (i >= 0)
                    return Arr[i];
            }
            return null;
        }

        /// <summary>
        /// The index refers to the key index, not arrInt; without string sorting the result is -1.
        /// </summary>
        public int GetIndex(string Id)
        {
            T[] Arr = arrStr;
            return Arr != null ? Find(Id, Arr, Math.Min(Arr.Length, UsedInArray)) : -1;
        }

        public T Get(string Id)
        {
            T[] Arr = arrStr;
            if (Arr != null)
            {
                int i = Find(Id, Arr, Math.Min(Arr.Length, UsedInArray));
                if (i >= 0)
                    return Arr[i];
                else
                    return null;
            }
            return null;
        }

        /// <summary>
        /// A hit gives the record with the next key. A miss gives the record at the stop slot,
        /// which is at or next to where Id would fall. A miss reported as -1 returns null.
        /// </summary>
        public T GetNext(string Id)
        {
            T[] Arr = arrStr;
            if (Arr != null)
            {
                int arrLen = Math.Min(Arr.Length, UsedInArray);
                int i = Find(Id, Arr, arrLen);
                if (i >= 0)
                {
                    if ((i + 1) < arrLen)
                        return Arr[i + 1];
                }
                else if (i < -1)
                    return Arr[-i];
            }
            return null;
        }

        /// <summary>
        /// A hit at slot 0 returns null because i &gt; 0 fails. On a miss, the stop slot is used
        /// when its key is below Id, otherwise the slot before it. Example: with keys a, c, e and
        /// Id d, the search stops at slot 2 (e), e is above d, so c is returned.
        /// </summary>
        public T GetPrev(string Id)
        {
            T[] Arr = arrStr;
            if (Arr != null)
            {
                int i = Find(Id, Arr, Math.Min(Arr.Length, UsedInArray));
                if (i > 0)
                    return Arr[i - 1];
                else if (i < -1)
                    return (Arr[-i] == null || compareStr.CompareStr(Id, Arr[-i].KeyStr) < 0) ? Arr[-i - 1] : Arr[-i];
            }
            return null;
        }

        /// <summary>
        /// A key lookup that re-sorts or rebuilds the key index when it finds the index out of
        /// order.
        /// </summary>
        public T GetCheck(string Id)
        {
            T[] Arr = arrStr;
            if (Arr != null)
            {
                int i, Length;
                try
                {
                    i = Find(Id, Arr, Math.Min(Arr.Length, UsedInArray));
                    if (i >= 0)
                        return Arr[i];
                    Length = Math.Min(Arr.Length, UsedInArray);
                }
                catch
                {
                    // A throwing search is handled under the lock: the count is clamped to the
                    // array length, the live range is re-sorted by key, and the search is retried.
                    lock (this)
                    {
                        Arr = arrStr;
                        Length = UsedInArray;
                        if (Length > Arr.Length)
                            Length = UsedInArray = Arr.Length;
                        Array.Sort(Arr, 0, Length, compareStr);
                        i = Find(Id, Arr, Length);
                        if (i >= 0)
                            return Arr[i];
                    }
                }
                // If Id is still not found, every live slot is compared directly. A match that the
                // binary search missed means the order is off, so under the lock the index is
                // searched once more and, failing that, rebuilt from arrInt; the scanned record is
                // returned.
                if (!string.IsNullOrEmpty(Id))
                {
                    var cmpStr = compareStr;
                    while (--Length >= 0)
                    {
                        // Find the case sensity
                        // Bug: The correct one might be a different case, as only one case is located here in the buffer
                        if (cmpStr.CompareStr(Id, Arr[Length]?.KeyStr) == 0)
                        {
                            var result = Arr[Length];
                            lock (this)
                            {
                                i = Find(Id, arrStr, UsedInArray);
                                if (i >= 0)
                                    return arrStr[i];
                                arrStr = AddNameSorting(arrInt, UsedInArray);
                            }
                            return result;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Key counterpart of Get&lt;T2&gt;(int); an upgraded copy replaces only the key index
        /// slot, not arrInt.
        /// </summary>
        public T2 Get<T2>(string Id) where T2 : class, T, TorlatecBaseEntity, new()
        {
            T[] Arr = arrStr;
            if (Arr != null)
            {
                int i = Find(Id, Arr, UsedInArray);
                if (i >= 0)
                {
                    T c = Arr[i];
                    if (c != null)
                    {
                        T2 ob = c as T2;
                        if (ob == null)
                        {
                            ob = new T2();
                            StreamingManager.Copy((TorlatecBaseEntity)(object)c, ob);
                            if (!ReadOnly)
                                Arr[i] = ob;
                        }
                        return ob;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Key counterpart of Get(int, Type); as above, a converted copy is stored only in the key
        /// index.
        /// </summary>
        public T Get(string Id, System.Type RetType)
        {
            T[] Arr = arrStr;
            if (Arr != null)
            {
                int i = Find(Id, Arr, UsedInArray);
                if (i >= 0)
                {
                    T c = Arr[i];
                    if (c.GetType() == RetType)
                        return c;
                    T o = (T)(object)StreamingManager.Copy((TorlatecBaseEntity)(object)c, (TorlatecBaseEntity)Activator.CreateInstance(RetType));
                    if (!ReadOnly)
                        Arr[i] = o;
                    return o;
                }
            }
            return null;
        }

        /// <summary>
        /// Inserts obj into the key index given l, the count before insertion, reusing the array
        /// when it has room and growing it otherwise. An entry with an equal key and RowId is
        /// returned without inserting; a RowId of 0 on either side leaves equal keys unresolved, so
        /// they also count as the same entry.
        /// </summary>
        private T AddNameSorted(int l, T obj)
        {
            var cmpStr = compareStr;
            var orgS = obj.KeyStr;
            var len = l;
            T[] arrLocal = arrStr;

            T[] arr2;
            if (arrLocal == null || l >= arrLocal.Length)
                arr2 = (T[])(Array.CreateInstance(ArrayType, AllowNullEntries ? l + IncreaseSize : l + 1));
            else
                arr2 = arrLocal;

            if (len != 0)
            {
                // Trailing nulls are skipped so the scan starts at the last real record.
                while (len > 0 && arrLocal[len - 1] == null)
                    len--;

                for (int i = len; --i >= 0;)
                {
                    var rec = arrLocal[i];
                    var comp = cmpStr.CompareStr(rec.KeyStr, orgS);
                    if (comp == 0 && rec.RowId != 0 && obj.RowId != 0)
                        comp = (int)(rec.RowId - obj.RowId);

                    if (comp < 0)
                    {
                        if (arrLocal != arr2)
                            Array.Copy(arrLocal, arr2, i + 1);
                        Array.Copy(arrLocal, i + 1, arr2, i + 2, l - i - 1);
                        arr2[i + 1] = obj;
                        arrStr = arr2;
                        return obj;
                    }
                    else if (comp == 0)
                        return rec;
                    else if (i + 1 == l)
                    {
                        // On the first step, as in Add, a binary search either finds an entry with
                        // the same key, which is returned, or moves the scan to two slots above
                        // its stop slot.
                        var idx = Find(orgS, arrLocal, Math.Min(l, arrLocal.Length));
                        if (idx >= 0)
                            return arrLocal[idx];
                        i = Math.Min(3 - idx, i);
                    }
                }
                // No smaller key was found, so everything shifts up and obj goes to slot 0.
                Array.Copy(arrLocal, 0, arr2, 1, Math.Min(l, arrLocal.Length));
            }
            arr2[0] = obj;
            arrStr = arr2;
            return obj;
        }

        /// <summary>
        /// Locates the entry by key, falling back to a linear scan by RowId when the key hit is a
        /// different record with an equal key; nothing changes if neither search finds it.
        /// </summary>
        private void DeleteNameSorted(int l, T obj)
        {
            int Id = obj.RowId;
            T[] arr = arrStr;

            int i = Find(obj.KeyStr, arr, l);
            if (i < 0 || arr[i].RowId != Id)
            {
                for (int x = 0; x < arr.Length; x++)
                {
                    var rec = arr[x];
                    if (rec != null && rec.RowId == Id && x < l)
                    {
                        i = x;
                        break;
                    }
                }
            }
            if (i >= 0)
            {
                // Same choice as Delete: shift in place with a nulled tail slot, or build a
                // shorter array.
                if (AllowNullEntries)
                {
                    Array.Copy(arr, i + 1, arr, i, l - i - 1);
                    arr[l - 1] = null;
                }
                else
                {
                    T[] arr2 = (T[])(Array.CreateInstance(ArrayType, l - 1));
                    Array.Copy(arr, arr2, i);
                    Array.Copy(arr, i + 1, arr2, i, l - i - 1);
                    arrStr = arr2;
                }
            }
        }

        /// <summary>
        /// When the old record is found by key, it is replaced in place if the stored key equals
        /// OrgKey (or the new key when OrgKey is null); otherwise it is removed and re-inserted at
        /// its new key position. When only the linear scan finds it, the index is rebuilt from
        /// arrInt with a full key sort.
        /// </summary>
        private void UpdateNameSorted(T oldVal, T obj, string OrgKey)
        {
            bool findByLoop = false;
            int Id = oldVal.RowId;
            T[] arr = arrStr;
            int Len = UsedInArray;
            int i = Find(oldVal.KeyStr, arr, Len);
            if (i < 0 || arr[i].RowId != Id)
            {
                findByLoop = true;
                for (int x = 0; x < arr.Length; x++)
                {
                    var rec = arr[x];
                    if (rec != null && rec.RowId == Id && x < Len)
                    {
                        i = x;
                        break;
                    }
                }
            }
            if (i >= 0)
            {
                if (!findByLoop)
                {
                    if (compareStr.CompareStr(arr[i].KeyStr, OrgKey ?? obj.KeyStr) == 0)
                        arr[i] = obj;
                    else
                    {
                        // Removal keeps the array length, so AddNameSorted with Len - 1 has room
                        // and inserts in place.
                        Array.Copy(arr, i + 1, arr, i, Len - i - 1);
                        arr[Len - 1] = null;
                        AddNameSorted(Len - 1, obj);
                    }
                }
                else
                {
                    arr = arrInt;
                    T[] arr2 = (T[])(Array.CreateInstance(ArrayType, AllowNullEntries ? Math.Max(Len, arr.Length) : Len));
                    Array.Copy(arr, arr2, Len);
                    Array.Sort(arr2, 0, Len, compareStr);
                    arrStr = arr2;
                }
            }
        }
    }


    /// <summary>
    /// One pending change to an SQLCache, queued through UpdateList.
    /// </summary>
    public class CacheUpdate : Torlatec.Common.Utility.UpdateList
    {
        public override long Ident
        {
            get
            {
                // The object's hash sits in the upper 32 bits and the cache type's hash is added
                // below it, so the same record on the same cache type gives the same value.
                return ((long)obj.GetHashCode() << 32) + Cache.ArrayType.GetHashCode();
            }
        }

        public override bool RunOnCommit
        {
            get
            {
                return true;
            }
        }

        public override int CompanyId
        {
            get
            {
                return obj.CompanyId;
            }
        }

        public int RowId { get { return obj.RowId; } }
        public CacheUpdateAction UpdateType { get { return action; } }
        public System.Type ObjectType { get { return Cache.ArrayType; } }

        readonly SQLCache Cache;
        readonly IdKey obj;
        readonly CacheUpdateAction action;

        public CacheUpdate(SQLCache Cache, IdKey obj, CacheUpdateAction action)
        {
            this.Cache = Cache;
            this.obj = obj;
            this.action = action;
        }

        public override void Update()
        {
            // Each action maps to the matching SQLCache call; only the update case also calls
            // UpdateVersion itself.
            switch (action)
            {
                case CacheUpdateAction.add:
                    Cache.Add(obj);
                    break;
                case CacheUpdateAction.update:
                    Cache.Update(obj);
                    Cache.UpdateVersion();
                    break;
                case CacheUpdateAction.delete:
                    Cache.Delete(obj);
                    break;
            }
        }
    }
}
