/*
 * Exposes an IQueryable only as a plain IEnumerable, hiding its query-building surface. Both
 * enumerator methods delegate to the wrapped query.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Torlatec.DataModel
{
    public class QueryReader<T> : System.Collections.Generic.IEnumerable<T>
    {
        private readonly IQueryable<T> query;

        public QueryReader(IQueryable<T> query)
        {
            this.query = query;
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Each call asks the wrapped query for a fresh enumerator.
            return query.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return query.GetEnumerator();
        }
    }
}
