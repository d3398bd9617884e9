/*
 * Chains a list of entity sequences into one enumeration that walks each source in order. The
 * object is its own enumerator: GetEnumerator resets it and returns this. As a result, only one
 * enumeration can be in progress per instance, and starting a new one restarts the old. MoveNext
 * opens each source lazily and disposes it once it is exhausted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
namespace ZenmeTor.System
{
    public class LstEnumerator : IEnumerable<Torlatec.Common.TorlatecStreamableEntity>, IEnumerator<Torlatec.Common.TorlatecStreamableEntity>
    {
        private readonly IList<IEnumerable<Torlatec.Common.TorlatecStreamableEntity>> queries;
        IEnumerator<Torlatec.Common.TorlatecStreamableEntity> curEnumerator;
        int qNo;

        public int CollectionNo { get { return qNo; } }

        public int Count
        {
            get 
            {
                // Only sources that implement ICollection are counted; a lazy query adds nothing,
                // so Count can be lower than the number of items enumerated.
                int tot = 0;
                int i = queries.Count;
                while ((--i) >= 0)
                {
                    var collection = queries[i] as ICollection; 
                    if (collection != null)
                        tot += collection.Count;
                }
                return tot;
            }
        }

        public LstEnumerator(IList<IEnumerable<Torlatec.Common.TorlatecStreamableEntity>> queries)
        {
            this.queries = queries;
        }

        public IEnumerator<Torlatec.Common.TorlatecStreamableEntity> GetEnumerator()
        {
            Reset();
            return this;
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            Reset();
            return this;
        }

        Torlatec.Common.TorlatecStreamableEntity IEnumerator<Torlatec.Common.TorlatecStreamableEntity>.Current
        {
            get { return curEnumerator.Current; }
        }

        /// <summary>
        /// Valid only after MoveNext has returned true; before that, curEnumerator is null.
        /// </summary>
        public object Current
        {
            get { return curEnumerator.Current; }
        }

        public bool MoveNext()
        {
            if (curEnumerator == null)
            {
                if (qNo >= queries.Count)
                    return false;
                curEnumerator = queries[qNo].GetEnumerator();
            }

            if (curEnumerator.MoveNext())
                return true;
            curEnumerator.Dispose();
            curEnumerator = null;
            // Moves on to the next source and tries again, so empty sources are skipped; after the
            // last source, it returns false.
            qNo++;
            return MoveNext();
        }

        public void Reset()
        {
            // Dispose only releases the current source; nulling the field marks that a fresh
            // enumerator must be opened.
            Dispose();
            curEnumerator = null;
            qNo = 0;
        }

        public void Dispose()
        {
            if (curEnumerator != null)
                curEnumerator.Dispose();
        }
    }
}
