/*
 * Provides a RowId-keyed in-memory row cache, a streamable key/name record, query-element builders
 * and object pools. SQLCacheTemplateRow keeps rows in one array sorted by RowId. Readers
 * binary-search it without locking, while Add, Delete and UpdateAllValues change it under
 * lock(this). PropValuePair turns property names, values and a small user filter syntax into
 * Where, OrderBy, Take, Skip and Parameter elements, and streams them with PropValueNode
 * conditions. ReuseList and ReuseObject recycle instances through UniLinkedList nodes that each
 * object carries, guarded by Monitor locks on a shared list or weak reference.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Reflection;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.Common
{
    /// <summary>
    /// Cache of rows ordered by ascending RowId. Only the first UsedInArray slots are live, and any
    /// slots after them are spare capacity or stale entries. Writers serialize on lock(this).
    /// Readers take a snapshot of arrInt and search it without locking.
    /// </summary>
    public class SQLCacheTemplateRow<T> where T : class, IRowId
    {
        /// <summary>
        /// Backing array sorted by RowId. Writers either fill its spare capacity in place or
        /// replace it with a newly allocated array.
        /// </summary>
        T[] arrInt;
        /// <summary>
        /// Number of live, sorted rows at the start of arrInt. Every read bounds itself by the
        /// smaller of this and arrInt.Length.
        /// </summary>
        int UsedInArray;
        /// <summary>
        /// Runtime element type used whenever Add or Delete allocates a replacement array, so new
        /// arrays keep the same element type as the original.
        /// </summary>
        public readonly Type ArrayType;
        public DateTime Loaded;
        public bool ReadOnly;
        /// <summary>
        /// Never lowered by Add, UpdateAllValues or a Delete that leaves rows behind. Only a Delete
        /// that removes the last remaining row resets it to 0.
        /// </summary>
        public int _MaxRowIdEver; // Maximum rowId ever assigned.

        /// <summary>
        /// Incremented on each successful Add, Delete and UpdateAllValues, so callers can detect
        /// that the contents changed.
        /// </summary>
        public int version;

        /// <summary>
        /// Resets only the live count. The array, version and _MaxRowIdEver are left unchanged.
        /// </summary>
        public void Clear()
        {
            UsedInArray = 0;
        }

        public int Count { get { return UsedInArray; } }
        public T[] GetRecords { get { return arrInt; } }

        /// <summary>
        /// Walks the whole backing array, not just the first Count slots, and skips null slots.
        /// </summary>
        public List<int> GetKeyList()
        {
            var list = new List<int>();
            foreach (T p in arrInt)
            {
                if (p == null)
                    continue;
                list.Add(p.RowId);
            }
            return list;
        }

        /// <summary>
        /// Returns the larger of the last sorted row's RowId and the stored historic maximum, or
        /// the historic maximum alone when empty.
        /// </summary>
        public int MaxRowId { get { return (UsedInArray <= 0) ? _MaxRowIdEver : Math.Max(arrInt[UsedInArray - 1].RowId, _MaxRowIdEver); } }
        public T Last { get { return (UsedInArray <= 0) ? null : arrInt[UsedInArray - 1]; } }

        /// <summary>
        /// Orders rows by ascending RowId using the sign of the difference between the two ids.
        /// </summary>
        public class CompareInt : System.Collections.IComparer, System.Collections.Generic.IComparer<IRowId>
        {
            public int Compare(IRowId x, IRowId y)
            {
                return x.RowId - y.RowId;
            }

            public int Compare(object x, object y)
            {
                // The non-generic overload casts both objects to T, so it can only compare cache
                // rows.
                return Compare((IRowId)(T)x, (IRowId)(T)y);
            }
        }
        static CompareInt compareInt;
        /// <summary>
        /// Lazily creates one comparer shared by every cache of the same T. The constructors also
        /// create it if it is missing.
        /// </summary>
        public static CompareInt KeyIntSorter { get { return compareInt ?? (compareInt = new CompareInt()); } }

        /// <summary>
        /// The array argument binds to the (T[], Type) overload, so the element type is taken from
        /// the first row, or from T when the array is empty.
        /// </summary>
        public SQLCacheTemplateRow(T[] list) : this(list, (Type)null) { }

        /// <summary>
        /// Copies the sequence into a new array of ObjectType, then sorts it. The sequence is
        /// enumerated twice, once by Count() and once by foreach.
        /// </summary>
        public SQLCacheTemplateRow(IEnumerable<T> list, Type ObjectType)
        {
            Loaded = DateTime.UtcNow;
            if (compareInt == null)
                compareInt = new CompareInt();

            var n = (list != null) ? list.Count() : 0;
            var arr = (T[])Array.CreateInstance(ObjectType, n);
            if (n > 0)
            {
                int i = 0;
                foreach (var tr in list)
                    arr[i++] = tr;
            }

            ArrayType = ObjectType;
            this.arrInt = arr;
            this.UsedInArray = n;
            // Sorts only the n copied rows before _MaxRowIdEver is seeded from the highest RowId.
            Array.Sort<IRowId>(arr, 0, n, compareInt);
            _MaxRowIdEver = MaxRowId;
        }

        /// <summary>
        /// Takes ownership of arr as the backing store without copying it, so the caller's array is
        /// sorted in place.
        /// </summary>
        public SQLCacheTemplateRow(T[] arr, Type ObjectType)
        {
            Loaded = DateTime.UtcNow;
            if (compareInt == null)
                compareInt = new CompareInt();

            // An empty or null input leaves a zero-length array of the resolved type, with Count 0
            // and _MaxRowIdEver 0.
            if (arr == null || arr.Length == 0)
            {
                if (ObjectType == null)
                    ObjectType = typeof(T);
                this.arrInt = (T[])Array.CreateInstance(ObjectType, 0);
                this.ArrayType = ObjectType;
                return;
            }

            // Without an explicit type, the runtime type of the first row becomes the element type
            // for any later reallocations.
            ArrayType = (ObjectType == null) ? arr[0].GetType() : ObjectType;
            UsedInArray = arr.Length;
            this.arrInt = arr;
            Array.Sort<IRowId>(arr, compareInt);
            _MaxRowIdEver = MaxRowId;
        }

        /// <summary>
        /// Replaces every row with arr, sorted in place, under the writer lock. ArrayType is kept
        /// as it was.
        /// </summary>
        public void UpdateAllValues(T[] arr)
        {
            lock (this)
            {
                Array.Sort<IRowId>(arr, compareInt);
                UsedInArray = arr.Length;
                this.arrInt = arr;
                version++;
                Loaded = DateTime.UtcNow;
                // MaxRowId already includes the old _MaxRowIdEver, so this can raise the historic
                // maximum but never lower it.
                _MaxRowIdEver = MaxRowId;
            }
        }

        /// <summary>
        /// Binary search over the first UsedInArray rows. Returns the index when the id is found,
        /// otherwise a negative value derived from where the search stopped. For ids 10,20,30: Id
        /// 25 stops at upper 2 and returns -2, Id 5 stops at 0 and returns -1, and an empty range
        /// returns -1.
        /// </summary>
        static int Find(int Id, T[] items, int UsedInArray)
        {
            // Bounding by items.Length as well guards against a snapshot array that is shorter
            // than the count read alongside it.
            var upper = Math.Min(items.Length, UsedInArray) - 1;
            int lower = 0;

            while (lower < upper)
            {
                int mid = lower + ((upper - lower) >> 1);
                int compid = items[mid].RowId;
                if (Id < compid)
                    upper = mid;
                else if (Id > compid)
                    lower = mid + 1;
                else
                    return mid;
            }

            // The loop exits with lower == upper without testing that slot, so it is checked here.
            if (upper >= 0)
            {
                if (items[upper].RowId == Id)
                    return upper;
                // Any negative result means not found. The value is not an exact insertion point,
                // because Id 25 and Id 35 both return -2 for ids 10,20,30.
                if (upper > 0)
                    return -upper;
            }
            return -1;
        }

        public int GetIndex(int Id)
        {
            var items = this.arrInt;
            return Find(Id, items, Math.Min(items.Length, UsedInArray));
        }

        /// <summary>
        /// Returns the row with the lowest RowId, skipping any null slot within the live range.
        /// </summary>
        public T First()
        {
            var items = arrInt;
            int length = Math.Min(items.Length, UsedInArray);
            for (int i = 0; i < length; i++)
            {
                var o = items[i];
                if (o != null)
                    return o;
            }
            return null;
        }

        public T Get(int? Id)
        {
            return (Id.HasValue ? Get(Id.Value) : null);
        }

        /// <summary>
        /// Lock-free read: it searches a snapshot of arrInt and returns null when the id is absent.
        /// </summary>
        public T Get(int Id)
        {
            var items = this.arrInt;
            int index = Find(Id, items, Math.Min(items.Length, UsedInArray));
            return (index >= 0) ? items[index] : null;
        }

        /// <summary>
        /// Finds the row and, if its runtime type differs from RetType, builds a RetType instance
        /// and copies the row into it through StreamingManager.Copy.
        /// </summary>
        public T Get(int Id, Type RetType)
        {
            var items = this.arrInt;
            int index = Find(Id, items, Math.Min(items.Length, UsedInArray));
            if (index >= 0)
            {
                var o = items[index];
                if (o.GetType() == RetType)
                    return o;
                else
                {
                    var n = StreamingManager.Copy((TorlatecBaseEntity)o, (TorlatecBaseEntity)Activator.CreateInstance(RetType)) as T;
                    // When not ReadOnly, the converted object replaces the cached slot, so later
                    // lookups return the RetType instance directly.
                    if (!ReadOnly)
                        items[index] = n;
                    return n;
                }
            }
            return null;
        }

        /// <summary>
        /// Inserts obj in RowId order and returns the instance actually stored. If a row with the
        /// same RowId already exists, that existing row is returned and obj is discarded.
        /// </summary>
        public T Add(T obj)
        {
            int Id = obj.RowId;
            // A RowId of 0 is never stored. obj is handed back unchanged and nothing is counted.
            if (Id == 0) // disable for standard array
                return obj;

            lock (this)
            {
                var arr = this.arrInt;
                int n = UsedInArray;
                T[] newArr;
                if (n > 0)
                {
                    // Fast path: spare capacity exists after the last live row, for example after
                    // a Delete of the last row left a null slot.
                    if (n < arr.Length)
                    {
                        int lastKey = arr[n - 1].RowId;
                        // Ids arriving in ascending order are written into the spare slot with no
                        // copy. Readers do not see the row until UsedInArray is raised at eof.
                        if (lastKey < Id) // should happend most of the times
                        {
                            arr[n] = obj;
                            goto eof;
                        }
                        else if (lastKey == Id)
                        {
                            // The last row already has this id, so the stored instance is returned
                            // and nothing changes.
                            obj = arr[n - 1];
                            goto exit;
                        }
                    }

                    // Slow path: allocate n+1 slots, then scan backwards from the end for the
                    // first row with a smaller id.
                    newArr = (T[])Array.CreateInstance(ArrayType, n + 1);
                    int index = n;
                    while (--index >= 0)
                    {
                        var cmp = arr[index];
                        int cmpId = cmp.RowId;
                        if (cmpId < Id)
                        {
                            // Rows 0..index are copied as they are, rows after index move up one
                            // slot, and obj fills the gap at index+1.
                            Array.Copy(arr, newArr, index + 1);
                            Array.Copy(arr, index + 1, newArr, index + 2, n - 1 - index);
                            newArr[index + 1] = obj;
                            this.arrInt = newArr;
                            goto eof;
                        }
                        else if (cmpId == Id)
                        {
                            obj = cmp;
                            goto exit;
                        }
                        else if (index + 1 == n)
                        {
                            // On the first step, when the last row is larger, a binary search
                            // either finds a duplicate or moves the scan start to min(3 - Index,
                            // index). For example, with ids 10..70 and Id 25, Find returns -2, so
                            // the scan resumes at 4 and inserts at slot 2.
                            var Index = Find(Id, arr, n);
                            if (Index >= 0)
                            {
                                obj = arr[Index];
                                goto exit;
                            }
                            else
                                index = Math.Min(3 - Index, index);
                        }
                    }
                }
                else
                    newArr = (T[])Array.CreateInstance(ArrayType, n + 1);

                // Reached when every live row is larger than Id, or when the cache is empty: obj
                // goes into slot 0 and the rest shift up.
                Array.Copy(arr, 0, newArr, 1, n);
                newArr[0] = obj;
                this.arrInt = newArr;

                eof:
                UsedInArray = n + 1; // Has to be set after newArr[0] = obj, when adding obj as first can otherwise result in a Get trying to access arr[0] that is null
                // Duplicates jump past this to exit, so they change neither version nor
                // _MaxRowIdEver.
                version++;
                if (Id > _MaxRowIdEver)
                    _MaxRowIdEver = Id;
                exit:;
            }
            return obj;
        }

        /// <summary>
        /// Removes the row whose RowId matches obj and returns obj, not the stored instance.
        /// Returns null when the id is 0 or absent.
        /// </summary>
        public T Delete(T obj)
        {
            int Id = obj.RowId;
            if (Id == 0)
                return null;

            lock (this)
            {
                var arr = this.arrInt;
                int n = UsedInArray;
                // Technically we could perform a binary search on UsedInArray and then shuffle the array, however since
                // deletes are relatively rare we leave it at this for now
                for (int i = 0; i < n; i++)
                {
                    if (arr[i].RowId == Id)
                    {
                        // A row in the middle is removed by copying into a smaller array. The last
                        // row is only set to null in place, which keeps its slot as spare capacity
                        // for Add's fast path.
                        if (i + 1 != n)
                        {
                            var newArr = (T[])Array.CreateInstance(ArrayType, n - 1);
                            Array.Copy(arr, newArr, i);
                            Array.Copy(arr, i + 1, newArr, i, n - i - 1);
                            UsedInArray = n - 1;
                            this.arrInt = newArr;
                        }
                        else
                            arr[i] = null;

                        version++;
                        UsedInArray = n - 1;

                        // Removing the only remaining row is the one case where the historic
                        // maximum goes back to 0.
                        if (n == 1)
                            _MaxRowIdEver = 0;
                        return obj;
                    }
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Streamable id/key/name record. Only RowId, KeyStr and KeyName are written. CompanyId comes
    /// from the reader's context, and the other interface members are fixed stubs whose setters do
    /// nothing.
    /// </summary>
    public class KeyNamePair : TorlatecStreamableEntity, IdKeyName, IRowId
    {
        public int _RowId;
        int _CompanyId;
        public string _KeyStr;
        public string _KeyName;

        public int RowId { get { return _RowId; } }
        public int CompanyId { get { return _CompanyId; } }
        public string KeyStr { get { return _KeyStr; } set { _KeyStr = value; } }
        public string PropertyOfKeyStr { get { return "KeyStr"; } }
        public DateTime UpdatedAt { get { return DateTime.MinValue; } set { } }
        public bool HasNotes { get { return false; } set { } }
        public bool HasDocs { get { return false; } set { } }
        public System.Object Attachment { get { return null; } set { } }
        public string Name { get { return _KeyName; } }
        public string KeyName { get { return _KeyName; } }

        /// <summary>
        /// Stream format version 1 is written for every client API version, and loadFields accepts
        /// nothing else.
        /// </summary>
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 123; }

        /// <summary>
        /// Field order here must match loadFields exactly: RowId as a number, then the key string,
        /// then the name.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            StreamingManager.writeNum(_RowId, w);
            StreamingManager.writeString(_KeyStr, w);
            StreamingManager.writeString(_KeyName, w);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Any other saved version throws VersionException before any field is read.
            if (SavedWithVersion != 1)
                throw new VersionException(this, SavedWithVersion);

            _CompanyId = r.CompanyId;
            _RowId = (int)StreamingManager.readNum(r);
            _KeyStr = StreamingManager.readString(r);
            _KeyName = StreamingManager.readString(r);
        }
    }

    /// <summary>
    /// One condition within a PropValuePair. Value is compared using Opr, SecundaryValue holds the
    /// upper bound for Between/NotBetween, and IsNot marks a negation that could not be folded into
    /// Opr.
    /// </summary>
    public class PropValueNode
    {
        public string Value;
        public object ObjectValue;
        public CompareOperator Opr;
        public string SecundaryValue;
        public object SecundaryObjectValue;
        public bool IsNot;
        public bool Invalid;
        public bool AlwaysFalse;

        public string GetValueOrDefault()
        {
            return Value;
        }
    }

    /// <summary>
    /// One query element whose Nodetype selects which fields matter: N for Take/Skip, Descending
    /// for OrderBy, Arg for WhereClause/Parameter, and OrList for the conditions on Prop.
    /// </summary>
    public class PropValuePair : TorlatecStreamableEntity
    {
        public String Prop;
        public SelectType Nodetype;
        public String Arg;
        public String GroupSelect;
        public IList<PropValueNode> OrList;
        public bool IsAll;
        public bool NoCheck;
        public bool Descending;
        public int N;
        public byte type;

        /// <summary>
        /// Clients below API version 36 get stream version 2, which omits the IsAll flag.
        /// </summary>
        public int Version(int ClientAPIVersion) { return (ClientAPIVersion < 36) ? 2 : 3; }

        public int ClassId() { return 122; }

        /// <summary>
        /// Layout: Prop, type code, node type, a node-specific field, the condition count, IsAll
        /// (version 3 only, when count &gt; 0), then Value, operator, SecundaryValue and IsNot for
        /// each condition. ObjectValue, Invalid and AlwaysFalse are not streamed.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(Prop);
            w.writeByte(type);
            w.writeByte((byte)Nodetype);
            // Only the field that matters for this node type is written. Other node types write
            // nothing here.
            switch (Nodetype)
            {
                case SelectType.OrderBy:
                    w.writeByte(Descending ? (byte)1 : (byte)0);
                    break;
                case SelectType.Take:
                case SelectType.Skip:
                    w.writeNum(N);
                    break;
                case SelectType.WhereClause:
                case SelectType.Parameter:
                    w.write(Arg);
                    break;
            }
            int n = (this.OrList != null) ? this.OrList.Count : 0;
            w.writeNum(n);
            if (n > 0)
            {
                // IsAll is written only when there is at least one condition, and loadFields
                // mirrors this.
                if (SaveVersion >= 3)
                    w.write(IsAll);
                foreach (var o in this.OrList)
                {
                    w.write(o.Value);
                    w.writeByte((byte)o.Opr);
                    w.write(o.SecundaryValue);
                    w.write(o.IsNot);
                }
            }
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Accepts only versions 2 and 3. Other versions go to VersionException.Exit.
            if (SavedWithVersion < 2 || SavedWithVersion > 3)
                VersionException.Exit(this, SavedWithVersion);

            Prop = r.readString();
            type = r.readByte();
            Nodetype = (SelectType)r.readByte();
            switch (Nodetype)
            {
                case SelectType.OrderBy:
                    Descending = r.readByte() != 0;
                    break;
                case SelectType.Take:
                case SelectType.Skip:
                    N = (int)r.readNum();
                    break;
                case SelectType.WhereClause:
                case SelectType.Parameter:
                    Arg = r.readString();
                    break;
            }
            int n = (int)r.readNum();
            // Counts outside 0..1000 throw before any array is allocated. A count of 0 still
            // leaves OrList as an empty array.
            if (n >= 0 && n <= 1000)
            {
                PropValueNode[] orList = new PropValueNode[n];
                OrList = orList;
                if (n > 0)
                {
                    // Version 2 streams carry no IsAll, so the field keeps its default of false.
                    if (SavedWithVersion >= 3)
                        IsAll = r.readByte() != 0;

                    for (int no = 0; no < n; no++)
                    {
                        var o = new PropValueNode();
                        o.Value = r.readString();
                        o.Opr = (CompareOperator)r.readByte();
                        o.SecundaryValue = r.readString();
                        o.IsNot = r.readByte() != 0;
                        orList[no] = o;
                    }
                }
            }
            else
                throw new TorlatecException("Too many OR/AND in where element: " + NumberConvert.ToString(n));
        }


        #region Generating Methods for PropValuePair
        /// <summary>
        /// Skip and Take elements set only Nodetype and N. Prop, Arg and OrList stay unset.
        /// </summary>
        public static PropValuePair GenereteSkipN(int N)
        {
            return new PropValuePair() { Nodetype = SelectType.Skip, N = N };
        }

        public static PropValuePair GenereteTakeN(int N)
        {
            return new PropValuePair() { Nodetype = SelectType.Take, N = N };
        }

        public static PropValuePair GenereteOrderByElement(String PropName, bool Descending)
        {
            return new PropValuePair() { Nodetype = SelectType.OrderBy, Prop = PropName, Descending = Descending };
        }

        public static PropValuePair GenereteWhere(String SQLWhereStatement)
        {
            return new PropValuePair() { Nodetype = SelectType.WhereClause, Arg = SQLWhereStatement };
        }

        /// <summary>
        /// Maps a CLR type to the streamed type code: 1 string, 2 int/int?/byte/short, 3
        /// long/long?, 4 double/double?/float, 5 DateTime/DateTime?, 6 bool. Any other type gives
        /// 0.
        /// </summary>
        static byte getType(Type type)
        {
            if (type == typeof(String))
                return 1;
            if (type == typeof(double) || type == typeof(double?) || type == typeof(float))
                return 4;
            if (type == typeof(System.Int32) || type == typeof(int?) || type == typeof(System.Byte) || type == typeof(System.Int16))
                return 2;
            if (type == typeof(System.Int64) || type == typeof(long?))
                return 3;
            if (type == typeof(System.DateTime) || type == typeof(System.DateTime?))
                return 5;
            if (type == typeof(System.Boolean))
                return 6;
            return 0;
        }

        /// <summary>
        /// Builds a Parameter element. It returns null when Value is null or cannot be parsed as
        /// PropType.
        /// </summary>
        public static PropValuePair GenereteParameter(String Name, Type PropType, String Value)
        {
            if (Value == null)
                return null;

            var OrgValue = Torlatec.Common.Utility.String2Object.Parse(Value, PropType);
            if (OrgValue == null)
                return null;
            var propType = getType(PropType);
            // For DateTime values, Arg becomes the parsed date's ToString() instead of the raw
            // input.
            if (propType == 5)
                Value = OrgValue.ToString();

            return new PropValuePair() { Nodetype = SelectType.Parameter, Prop = Name, Arg = Value, type = propType };
        }

        public static PropValuePair GenereteWhereElements(PropertyInfo Prop, String userInput)
        {
            return GenereteWhereElements(Prop.Name, Prop.PropertyType, userInput);
        }

        /// <summary>
        /// Parses filter text into conditions. Alternatives are separated by ';', a leading '!'
        /// negates, '..x' means &lt;= x, 'x..' means &gt;= x, and 'a..b' means between. The
        /// prefixes &gt;=, &gt;, &lt;=, &lt; act as written, '*x*' means contains, '*x' ends with,
        /// 'x*' starts with, and anything else means equal. For example, "1..10;!5" gives Between 1
        /// and 10 plus NotEqual 5.
        /// </summary>
        public static PropValuePair GenereteWhereElements(String PropName, Type PropType, String userInput)
        {
            var PropTypeCode = getType(PropType);
            PropValuePair Result = new PropValuePair();
            Result.Prop = PropName;
            Result.type = PropTypeCode;
            Result.OrList = new List<PropValueNode>();
            if (userInput == null)
                return Result;

            var defaultOpr = CompareOperator.Equal;

            string[] elements;
            // Each ';'-separated piece becomes its own PropValueNode. Empty pieces are skipped
            // after trimming.
            if (userInput.IndexOf(';') >= 0)
                elements = userInput.Split(new char[] { ';' });
            else
                elements = new string[] { userInput };

            foreach (var Element in elements)
            {
                var uE = Element.Trim();
                var l = uE.Length;
                if (l == 0) continue;

                var IsNot = false;
                // The '!' is removed and l is shortened, so the operator checks below see the rest
                // of the text.
                if (uE[0] == '!')
                {
                    IsNot = true;
                    l -= 1;
                    uE = uE.Substring(1, l);
                }

                var PropNode = new PropValueNode();
                string value;
                CompareOperator Cmpr;
                // Text shorter than two characters cannot carry an operator, so it is treated as
                // an equality value.
                if (l >= 2)
                {
                    // The open-ended range forms are tested before the prefix operators, so "..5"
                    // is read as <= 5.
                    if (uE[0] == '.' && uE[1] == '.') // contains '..'
                    {
                        value = uE.Substring(2, l - 2);
                        Cmpr = CompareOperator.LessThanOrEqual;
                    }
                    else if (uE[l - 1] == '.' && uE[l - 2] == '.') // contains '..'
                    {
                        // A trailing ".." gives an open upper bound, for example "5.." becomes >=
                        // 5.
                        value = uE.Substring(0, l - 2);
                        Cmpr = CompareOperator.GreaterThanOrEqual;
                    }
                    else if (uE[0] == '>')
                    {
                        if (uE[1] == '=')
                        {
                            value = uE.Substring(2, l - 2);
                            Cmpr = CompareOperator.GreaterThanOrEqual;
                        }
                        else
                        {
                            value = uE.Substring(1, l - 1);
                            Cmpr = CompareOperator.GreaterThan;
                        }
                    }
                    else if (uE[0] == '<')
                    {
                        if (uE[1] == '=')
                        {
                            value = uE.Substring(2, l - 2);
                            Cmpr = CompareOperator.LessThanOrEqual;
                        }
                        else
                        {
                            value = uE.Substring(1, l - 1);
                            Cmpr = CompareOperator.LessThan;
                        }
                    }
                    else if (uE[0] == '*')
                    {
                        // With '*' at both ends the inner text is lowercased for Contains. The
                        // single-sided forms keep their case.
                        if (uE[l - 1] == '*')
                        {
                            value = uE.Substring(1, l - 2).ToLower();
                            Cmpr = CompareOperator.Contains;
                        }
                        else
                        {
                            value = uE.Substring(1, l - 1);
                            Cmpr = CompareOperator.EndsWith;
                        }
                    }
                    else if (uE[l - 1] == '*')
                    {
                        value = uE.Substring(0, l - 1);
                        Cmpr = CompareOperator.StartsWith;
                    }
                    else
                    {
                        // A ".." after the first character separates the two bounds of a range.
                        // The part before it becomes Value and the part after it becomes
                        // SecundaryValue.
                        var Period = uE.IndexOf("..");
                        if (Period > 0)
                        {
                            value = uE.Substring(0, Period);
                            // Negation stays on the operator itself for ranges. SecundaryValue is
                            // then set, so the folding step below skips this node.
                            Cmpr = (IsNot) ? CompareOperator.NotBetween : CompareOperator.Between;
                            PropNode.SecundaryValue = uE.Substring(Period + 2, l - Period - 2).Trim();
                            var ObjektValue = Torlatec.Common.Utility.String2Object.Parse(PropNode.SecundaryValue, PropType);
                            // If the upper bound cannot be parsed as PropType, the whole parse
                            // returns null rather than a partial result.
                            if (ObjektValue == null)
                                return null; // Fejl vi kan ikke lave et objekt 
                            else if (PropTypeCode == 5)
                                PropNode.SecundaryValue = ObjektValue.ToString();
                        }
                        else
                        {
                            value = uE;
                            Cmpr = defaultOpr;
                        }
                    }
                }
                else
                {
                    value = uE;
                    Cmpr = defaultOpr;
                }

                value = value.Trim();
                // The literal "null" skips type parsing. Any other value that fails to parse makes
                // the method return null.
                if (value != "null")
                {
                    var OrgValue = Torlatec.Common.Utility.String2Object.Parse(value, PropType);
                    if (OrgValue == null)
                        return null; // Fejl vi kan ikke lave et objekt 
                    if (PropTypeCode == 5)
                        value = OrgValue.ToString();
                }

                // Negated comparisons are folded into the opposite operator, for example "!>5"
                // becomes LessThanOrEqual 5 with IsNot cleared.
                if (IsNot && PropNode.SecundaryValue == null)
                {
                    IsNot = false;
                    switch (Cmpr)
                    {
                        case CompareOperator.Equal:
                            Cmpr = CompareOperator.NotEqual;
                            break;
                        case CompareOperator.GreaterThan:
                            Cmpr = CompareOperator.LessThanOrEqual;
                            break;
                        case CompareOperator.GreaterThanOrEqual:
                            Cmpr = CompareOperator.LessThan;
                            break;
                        case CompareOperator.LessThan:
                            Cmpr = CompareOperator.GreaterThanOrEqual;
                            break;
                        case CompareOperator.LessThanOrEqual:
                            Cmpr = CompareOperator.GreaterThan;
                            break;
                        default:
                            // Contains, StartsWith and EndsWith have no opposite operator, so they
                            // keep IsNot set.
                            IsNot = true; // could not be negated
                            break;
                    }
                }

                PropNode.Value = value;
                PropNode.Opr = Cmpr;
                PropNode.IsNot = IsNot;
                Result.OrList.Add(PropNode);
            }

            return Result;
        }

        public static PropValuePair GenereteWhereElements(string PropName, Object Value, CompareOperator Cmpr)
        {
            return GenereteWhereElements(PropName, Value, Cmpr, null);
        }

        /// <summary>
        /// Builds a single-condition Where element from an already typed value. The type comes from
        /// PropType when given, otherwise from the value's runtime type.
        /// </summary>
        public static PropValuePair GenereteWhereElements(string PropName, Object Value, CompareOperator Cmpr, Type PropType)
        {
            string value;
            // A null value becomes the string "null" with the string type code.
            if (Value == null)
            {
                value = "null";
                PropType = typeof(string);
            }
            else
            {
                if (PropType == null)
                    PropType = Value.GetType();
                // Dates are encoded as a tick count instead of text.
                if (PropType == typeof(System.DateTime) || PropType == typeof(System.DateTime?))
                {
                    var d = (PropType == typeof(System.DateTime)) ? (DateTime)Value : ((DateTime?)Value).GetValueOrDefault();
                    // A date with no time part keeps its ticks unchanged.
                    if (d.TimeOfDay == TimeSpan.Zero)
                        value = NumberConvert.ToString(d.Ticks);
                    else
                    {
                        // A date with a time part is converted to UTC and moved one minute later
                        // before its ticks are taken. For example, 10:30 UTC becomes the ticks of
                        // 10:31.
                        var dUtc = d.ToUniversalTime();
                        dUtc = dUtc.AddMinutes(1);
                        value = NumberConvert.ToString(dUtc.Ticks);
                    }
                }
                else
                    value = Convert.ToString(Value);
            }

            return new PropValuePair()
            {
                Prop = PropName,
                type = getType(PropType),
                OrList = new List<PropValueNode>(1) {  new PropValueNode { Opr = Cmpr, Value = value } } 
            };
        }
        #endregion
    }

    /// <summary>
    /// Lock-protected queue of reusable objects, plus a second pool of released objects held only
    /// through a WeakReference. The garbage collector may discard that pool whenever nothing else
    /// holds it.
    /// </summary>
    public class ReuseList<T> : UniLinkedList<T> where T : class, IReuseClass<T>, new()
    {
        /// <summary>
        /// Holds the released-object pool weakly. It is also the Monitor object that Create and
        /// Release lock on.
        /// </summary>
        readonly WeakReference wf;

        public ReuseList() : base()
        {
            wf = new WeakReference(null);
        }

        /// <summary>
        /// Returns the pool, creating it if it was collected. While the caller holds the returned
        /// reference, the pool cannot be collected.
        /// </summary>
        public object FixList()
        {
            var o = wf.Target;
            if (o == null)
                wf.Target = o = new UniLinkedList<T>();
            return o;
        }

        public void ClearDisposed()
        {
            wf.Target = null;
        }

        /// <summary>
        /// Number of pooled objects, or 0 when the pool has been collected or never existed.
        /// </summary>
        public int Disposed
        {
            get
            {
                var lst = (UniLinkedList<T>)wf.Target;
                return lst != null ? lst.Count : 0;
            }
        }

        /// <summary>
        /// Reuses the first pooled object when the pool exists and its lock can be taken at once.
        /// Otherwise it constructs a new T and gives it its own node.
        /// </summary>
        public T Create()
        {
            var d = (UniLinkedList<T>)wf.Target;

            // Unlocked quick check. RemoveFirst is still null-checked under the lock because the
            // pool may have emptied in between.
            if (d?.head != null)
            {
                bool lockTaken = false;
                try
                {
                    // Zero-timeout TryEnter: if another thread holds the pool, a fresh object is
                    // built instead of waiting.
                    Monitor.TryEnter(wf, ref lockTaken);
                    if (lockTaken)
                    {
                        var node = d.RemoveFirst();
                        if (node != null)
                            return node.Value;
                    }
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(wf);
                }
            }

            T t = new T();
            t.node = new UniLinkedListNode<T>(t);
            return t;
        }

        /// <summary>
        /// Appends the object's own node to the main queue under lock(this), the same lock that Get
        /// uses.
        /// </summary>
        public void Add(T t)
        {
            lock (this)
            {
                AddLast(t.node);
            }
        }

        /// <summary>
        /// The unlocked head check avoids taking the lock when the queue looks empty. Returns null
        /// when nothing is queued.
        /// </summary>
        public T Get()
        {
            var h = this.head;
            if (h != null)
            {
                lock (this)
                {
                    var node = RemoveFirst();
                    return node != null ? node.Value : null;
                }
            }
            return null;
        }

        /// <summary>
        /// Clears the object, then appends its node to the weak pool, recreating the pool if it was
        /// collected.
        /// </summary>
        public void Release(T t)
        {
            t.Clear();
            bool lockTaken = false;
            try
            {
                // If the pool lock is busy, the object is not pooled and is left to the garbage
                // collector.
                Monitor.TryEnter(wf, ref lockTaken);
                if (lockTaken)
                {
                    var l = (UniLinkedList<T>)wf.Target;
                    if (l == null)
                    {
                        l = new UniLinkedList<T>();
                        wf.Target = l;
                    }
                    l.AddLast(t.node);
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(wf);
            }
        }
    }

    /// <summary>
    /// Pool variant in which a caller can ask for an idle object that matches a given key.
    /// </summary>
    public class ReuseObjectMatch<T> : ReuseObject<T> where T : class, IDisposable, IReuseClassMatch<T>, new()
    {
        public ReuseObjectMatch(bool keepUseList, bool AutoAddToUsed) : base(keepUseList, AutoAddToUsed) { }

        /// <summary>
        /// Returns the first idle object whose Match(obj) is true and moves it to the in-use list
        /// when one is kept. Returns null when nothing matches or the lock is not obtained within
        /// 10 ms.
        /// </summary>
        public T Take(Object obj)
        {
            bool lockTaken = false;
            try
            {
                Monitor.TryEnter(disposed, 10, ref lockTaken);
                if (lockTaken)
                {
                    for (var node = disposed.head; node != null; node = node.next)
                    {
                        if (node.item.Match(obj))
                        {
                            // Returns straight after unlinking, so the loop never moves on to the
                            // next node of an item that was removed.
                            disposed.Remove(node.item);
                            InUsed?.AddFirst(node);
                            return node.item;
                        }
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(disposed);
            }
            return null;
        }
    }

    /// <summary>
    /// Object pool built on two UniLinkedLists: disposed holds idle objects and the optional InUsed
    /// list tracks handed-out ones. Both are guarded by lock(disposed), which LockObject exposes.
    /// Released objects go in at the head and are reused from the tail, so the longest-idle object
    /// is reused first.
    /// </summary>
    public class ReuseObject<T> where T : class, IDisposable, IReuseClass<T>, new()
    {
        /// <summary>
        /// Idle objects ready for reuse. Its monitor also guards InUsed.
        /// </summary>
        protected internal readonly UniLinkedList<T> disposed;
        /// <summary>
        /// Null unless keepUseList was true, in which case it tracks every object handed out with
        /// add enabled.
        /// </summary>
        protected internal readonly UniLinkedList<T> InUsed;
        protected internal readonly bool AutoAddToUsed;
        public object UsrParm;

        public object LockObject { get { return disposed; } }

        public UniLinkedList<T> UseList { get { return InUsed; } }

        public int CountDisposed { get { return disposed.count; } }

        public int CountInUse { get { return (InUsed != null) ? InUsed.count : 0; } }

        public UniLinkedListNode<T> FirstInUse { get { return InUsed.head; } }

        public UniLinkedListNode<T> LastInUse { get { return InUsed.tail; } }

        /// <summary>
        /// AutoAddToUsed is honoured only when a use list is kept. Without one it is forced to
        /// true, so Create always tries the pool first.
        /// </summary>
        public ReuseObject(bool keepUseList, bool AutoAddToUsed = true)
        {
            disposed = new UniLinkedList<T>();

            if (keepUseList)
            {
                InUsed = new UniLinkedList<T>();
                this.AutoAddToUsed = AutoAddToUsed;
            }
            else
                this.AutoAddToUsed = true;
        }

        /// <summary>
        /// Disposes every idle object under the lock and empties the pool.
        /// </summary>
        public void ClearDisposed()
        {
            lock (disposed)
            {
                for (var node = disposed.head; node != null; node = node.next)
                    node.item.Dispose();
                disposed.Clear();
            }
        }

        /// <summary>
        /// Disposes every tracked in-use object and then every idle one. The in-use pass only runs
        /// when a use list exists and is not empty.
        /// </summary>
        public void ClearInUsed()
        {
            if (InUsed?.head != null)
            {
                lock (disposed)
                {
                    for (var node = InUsed.head; node != null; node = node.next)
                        node.item.Dispose();
                    InUsed.Clear();
                }
            }
            if (disposed.head != null)
                ClearDisposed();
        }

        /// <summary>
        /// Takes the longest-idle object out under the lock but disposes it after the lock is
        /// released. Returns false when the pool is empty.
        /// </summary>
        public bool ClearOne()
        {
            if (disposed.head != null)
            {
                UniLinkedListNode<T> d;
                lock (disposed)
                {
                    d = disposed.RemoveLast();
                    if (d == null)
                        return false;
                }
                d.Value.Dispose();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the longest-idle object and marks it in use. It waits at most 100 ms for the lock
        /// and returns null on timeout or an empty pool.
        /// </summary>
        public T CreateConditional()
        {
            bool lockTaken = false;
            try
            {
                Monitor.TryEnter(disposed, 100, ref lockTaken);
                if (lockTaken)
                {
                    var d = disposed.RemoveLast();
                    if (d != null)
                    {
                        InUsed?.AddFirst(d);
                        return d.item;
                    }
                }
            }
            finally
            {
                if (lockTaken)
                    Monitor.Exit(disposed);
            }
            return null;
        }

        /// <summary>
        /// With AutoAddToUsed, the pool is tried first and a new tracked object is built only when
        /// it yields nothing. Otherwise a new untracked object is built every time and the pool is
        /// not used.
        /// </summary>
        public T Create()
        {
            if (AutoAddToUsed)
            {
                var t = CreateConditional();
                if (t == null)
                    t = CreateForce(true);
                return t;
            }
            else
                return CreateForce(false);
        }

        public T CreateForce()
        {
            return CreateForce(AutoAddToUsed);
        }

        /// <summary>
        /// Always constructs a new object. When add is true it also registers the object through
        /// AddToUsed.
        /// </summary>
        public T CreateForce(bool add)
        {
            T t;
            // With UsrParm set, T is built through a constructor taking (this pool, UsrParm)
            // instead of the parameterless one.
            if (UsrParm != null)
                t = (T)Activator.CreateInstance(typeof(T), this, UsrParm);
            else
                t = new T();

            if (add)
                AddToUsed(t);
            return t;
        }

        /// <summary>
        /// Gives the object its one node for life. Objects that already have a node are left alone,
        /// which prevents linking them twice.
        /// </summary>
        public void AddToUsed(T t)
        {
            if (t.node != null)
                return;
            t.node = new UniLinkedListNode<T>(t);

            if (InUsed != null)
            {
                lock (disposed)
                {
                    InUsed.AddFirst(t.node);
                }
            }
        }

        /// <summary>
        /// Clears the object and drops it from the in-use list. It is then either returned to the
        /// head of the idle pool or disposed after the lock is released.
        /// </summary>
        public void Release(T t, bool disposeObject)
        {
            t.Clear();
            lock (disposed)
            {
                if (InUsed?.head != null)
                    InUsed.Remove(t.node);

                if (!disposeObject)
                    disposed.AddFirst(t.node);
            }
            if (disposeObject)
                t.Dispose();
        }

        /// <summary>
        /// Pools the object and, if the idle pool now exceeds Limit, removes the longest-idle
        /// object and returns it to the caller undisposed. Returns null otherwise.
        /// </summary>
        public T Release(T t, int Limit)
        {
            t.Clear();
            lock (disposed)
            {
                if (InUsed?.head != null)
                    InUsed.Remove(t.node);

                disposed.AddFirst(t.node);
                if (disposed.count > Limit)
                    return disposed.RemoveLast().item;
            }
            return null;
        }

        /// <summary>
        /// Clears, untracks and disposes the object without returning it to the idle pool.
        /// </summary>
        public void Delete(T t)
        {
            t.Clear();

            if (InUsed != null)
            {
                lock (disposed)
                {
                    InUsed.Remove(t.node);
                }
            }
            t.Dispose();
        }
    }
}
