#nullable enable
using System;
using System.Collections;
using System.Collections.Generic;

#if TORLATEC_ACTIVATOR
using TorlatecActivatorService;
#endif

namespace Torlatec.Common
{
    public class SQLTableCacheEnumerator<T> : IEnumerator<T> where T : class, IdKey, TorlatecBaseEntity, new()
    {
        IdKey[] arr;
        IdKey? rec;
        private readonly SQLCache cache;
        int pos;

        internal SQLTableCacheEnumerator(SQLCache cache)
        {
            this.cache = cache;
            Reset();
        }

        public object Current { get { return getCur(); } }

        T IEnumerator<T>.Current { get { return getCur(); } }

        private T getCur()
        {
            if (rec is T t)
                return t;

            var cur = new T();
            StreamingManager.Copy(rec! as TorlatecBaseEntity, cur);
#if !TORLATEC_ACTIVATOR
            if (!cache.ReadOnly)
                arr[pos] = cur;
#endif
            return cur;
        }

        public bool MoveNext()
        {
            if (++pos < arr.Length)
            {
                rec = arr[pos];
                if (rec != null)
                    return true;
            }
            return false;
        }

        public void Reset()
        {
            pos = -1;
            if (cache != null)
                arr = cache.GetNotNullArray;
            else arr = Array.Empty<IdKey>();
        }

        public void Dispose()
        {
            //no need
        }
    }

    /// <summary>
    /// Helper so that cache can be accessed like a list eg a.cache[index].  ALSO returns a new object.
    /// Once issue is that this can be accessed from multiple threads .. so we need to copy directly to a new object.
    /// </summary>
    public class SQLTableCache<T> : IEnumerable<T> where T : class, IdKey, TorlatecBaseEntity, new()
    {
        public readonly SQLCache cache;

        public SQLTableCache(SQLCache cache) => this.cache = cache;

        public int Count => cache.Count;

        public T this[int index]
        {
            get
            {
                var rec = cache.GetNotNullArray[index];
                if (rec != null)
                    return retRec(rec);
                return null!;
            }
        }

        public T Get(int RowId)
        {
            var rec = cache.Get(RowId);
            if (rec != null)
                return retRec(rec);
            return null!;
        }

        private T retRec(IdKey rec)
        {
            if (rec is T t)
                return t;
            var cur = new T();
            StreamingManager.Copy(rec as TorlatecBaseEntity, cur);
            return cur;
        }

        public T Get(int? RowId)
        {
            if (RowId == null)
                return null!;
            return Get(RowId.Value);
        }

        public T Get(string Id)
        {
            return cache.Get<T>(Id)!;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new SQLTableCacheEnumerator<T>(cache);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new SQLTableCacheEnumerator<T>(cache);
        }
    }
}
