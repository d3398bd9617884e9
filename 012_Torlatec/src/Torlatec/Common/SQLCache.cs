#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Torlatec.Common.Utility;

#if TORLATEC_ACTIVATOR
using TorlatecActivatorService;
#endif

namespace Torlatec.Common
{
    internal class SQLCacheEnumerator : IEnumerator
    {
        IdKey[] arr;
        IdKey? rec;
        private readonly SQLCacheFilter cacheFilter;
        int pos;

        internal SQLCacheEnumerator(SQLCacheFilter cacheFilter)
        {
            this.cacheFilter = cacheFilter;
            Reset();
        }
        public object Current { get { return rec!; } }

        public bool MoveNext()
        {
            while (++pos < arr.Length)
            {
                rec = arr[pos];
                if (rec != null && cacheFilter.IsValid(rec))
                    return true;
            }
            return false;
        }

        public void Reset()
        {
            this.arr = cacheFilter.cache?.GetNotNullArray ?? Array.Empty<IdKey>();
            pos = -1;
        }
    }

    /// <summary>
    /// Allows you to ignore some records when doing the enumeration.
    /// </summary>
    public class SQLCacheFilter : IEnumerable
    {
        public readonly SQLCache cache;
        public SQLCacheFilter(SQLCache cache)
        {
            this.cache = cache;
        }
        public virtual bool IsValid(object rec)
        {
            return true;
        }
        public IEnumerator GetEnumerator()
        {
            return new SQLCacheEnumerator(this);
        }

        public bool Any()
        {
            foreach (var e in cache.GetRecords)
            {
                if (e != null && IsValid(e))
                    return true;
            }
            return false;
        }
        public static SQLCacheFilter GetReuseCacheFilter(Type CacheFilterType, SQLCache Cache)
        {
            if (Cache.CacheFilters != null)
            {
                foreach (var filter in Cache.CacheFilters)
                {
                    if (filter != null)
                    {
                        if (filter.GetType() == CacheFilterType)
                            return filter;
                    }
                }
            }
            else
                Cache.CacheFilters = new List<SQLCacheFilter>();

            var created = Activator.CreateInstance(CacheFilterType, Cache) as SQLCacheFilter;
            Cache.CacheFilters.Add(created!);
            return created!;
        }
    }

    public class SQLCache : SQLCacheTemplate<IdKey>, IEnumerable
    {
        int BufferVersion;
        WeakReference? wf;

        public void ClearBuffer()
        {
            Buffer = null;
            wf = null;
        }

        public void SetBuffer(byte[] Buffer)
        {
            BufferVersion = version;
            var l = Buffer.Length;
            if (l < 85000)
            { // normal cache, we just keep it
                var buf = new byte[l];
                Array.Copy(Buffer, buf, l);
                this.Buffer = buf;
                return;
            }
            var wbuf = ReuseBuffer.Get(l, 6);
            if (wbuf == null)
                wbuf = new byte[l];
            if (wbuf.Length > l)
                Array.Clear(wbuf, l, wbuf.Length - l);
            Array.Copy(Buffer, wbuf, l);

            var wEntry = new WeakReference(wbuf);
            if (this.wf != null)
            {
                var b = Interlocked.Exchange(ref this.wf, wEntry);
                if (b?.Target is byte[] buffer)
                    ReuseBuffer.ReleaseConditionel(buffer);
            }
            else
                this.wf = wEntry;
            this.Buffer = null;
        }

        public byte[]? GetBuffer()
        {
            if (BufferVersion != version)
                return null;
            var b = Buffer;
            b ??= (byte[]?)wf?.Target;
            return b;
        }

        string? longestkey;
        string? longestname;

        public void GetLen(out string LongestKey, out string LongestName)
        {
            if (string.IsNullOrEmpty(longestkey))
            {
                string s1 = string.Empty;
                string s2 = string.Empty;
                foreach (var rec in GetRecords)
                {
                    if (rec != null)
                    {
                        if (rec.KeyStr.Length > s1.Length)
                            s1 = rec.KeyStr;
                        if (rec.KeyName?.Length > s2.Length && rec.KeyName.IndexOf('\n') < 0)
                            s2 = rec.KeyName;
                    }
                }
                longestkey = s1;
                longestname = s2;
            }
            LongestKey = longestkey!;
            LongestName = longestname!;
        }

        public bool UpdatedAtLoaded;

        public SQLCache(IdKey[] arr) : base(arr, null, false)
        {
        }

        public SQLCache(IdKey[] arr, bool sortString) : base(arr, null, sortString)
        {
        }

        public SQLCache(IdKey[] arr, Type? ObjectType, bool sortString) : base(arr, ObjectType, sortString)
        {
        }

        public int MapValue(int RowId, SQLCache ToCache)
        {
            var Key = Get(RowId)?.KeyStr;
            var rec = ToCache.Get(Key!);
            if (rec != null)
                return rec.RowId;
            return 0;
        }

        public IEnumerator GetEnumerator()
        {
            return GetNotNullArray.GetEnumerator();
        }

        public unsafe static CompareIdKeyStr KeyStrSorter
        {
            get
            {
                if (compareStr != null)
                    return compareStr;
                compareInt = new CompareInt();
                return compareStr = new CompareIdKeyStr(StringComparison.CurrentCultureIgnoreCase);
            }
        }

        public unsafe static CompareInt KeyIntSorter
        {
            get
            {
                if (compareStr != null)
                    return compareInt!;
                compareStr = new CompareIdKeyStr(StringComparison.CurrentCultureIgnoreCase);
                return compareInt = new CompareInt();
            }
        }

        public static unsafe int Compare(char* s1, int len, string? s2)
        {
            int l = Math.Min(len, s2?.Length ?? 0);
            fixed (char* o2 = s2)
            {
                var p2 = o2;
                while (l > 0)
                {
                    int c1 = *s1;
                    int c2 = *p2;
                    if (c1 != c2)
                    {
                        if (c1 >= 97 && c1 <= 97 + 'z' - 'a')
                            c1 -= 32;
                        if (c2 >= 97 && c2 <= 97 + 'z' - 'a')
                            c2 -= 32;
                        if (c1 != c2)
                            return c1 - c2;
                    }
                    s1++; p2++; l--;
                }
            }
            return len - (s2?.Length ?? 0);
        }
    }
}
