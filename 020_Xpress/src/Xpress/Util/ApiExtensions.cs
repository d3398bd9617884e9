/*
 * Extension methods that turn one property/value pair into a filter list for CrudAPI.Query and run
 * it, returning either one entity or every match. CreateFilterList picks the filter shape from the
 * value's runtime type. A DateTime becomes a one-day range string, a tuple of two DateTimes
 * becomes an ordered range, and anything else uses the given comparison operator. The range
 * strings are built by ToUcApiDateRange in a day/month-year text format.
 */
using ZenmeTor.System;
using Torlatec.Common;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Xpress.Util
{
    public static class ApiExtensions
    {
	    public static async Task<T?> QuerySingleByProp<T>(this CrudAPI api, string propertyName, object value,
		    TorlatecBaseEntity masterEntity = null, CompareOperator compareOperator = CompareOperator.Equal) where T : class, TorlatecBaseEntity, new()
		{
			// With single set to true, a take-one element is added, so the query asks for one row
			// and SingleOrDefault then picks from that result.
			var filter = CreateFilterList(propertyName, value, compareOperator, single: true);
			var results = await api.Query<T>(masterEntity, filter);
			return results.SingleOrDefault();
		}

	    public static async Task<IEnumerable<T>> QueryAllByProp<T>(this CrudAPI api, string propertyName, object value, 
		    TorlatecBaseEntity? masterEntity = null, CompareOperator compareOperator = CompareOperator.Equal) where T : class, TorlatecBaseEntity, new()
	    {
		    var filter = CreateFilterList(propertyName, value, compareOperator, single: false);
		    
		    return await api.Query<T>(masterEntity, filter);
	    }

	    private static string ToUcApiDateTime(this DateTime date) =>
		    date.ToString("dd/MM-yyyy", CultureInfo.CurrentCulture);

	    /// <summary>
	    /// When other is left at default (DateTime.MinValue), the range covers only date itself,
	    /// and passing MinValue explicitly is treated the same way. Otherwise the two dates are
	    /// ordered first, so passing the later date first still yields "earlier..later".
	    /// </summary>
	    public static string ToUcApiDateRange(this DateTime date, DateTime other = default) {
		    if (other == default) {
			    other = date;
		    }

		    var start = date <= other ? date : other;
		    var end   = date <= other ? other : date;

		    return $"{ToUcApiDateTime(start)}..{ToUcApiDateTime(end)}";
	    }

	    private static List<PropValuePair> CreateFilterList(string propertyName, object value, CompareOperator compareOperator, bool single)
	    {
		    var filter = new List<PropValuePair>();
		    switch (value) {
			    // Single date: compare the date only (not the time)
			    case DateTime time:
			    {
				    // For dates the compare operator is ignored, and the range string alone
				    // decides the match.
				    var range = ToUcApiDateRange(time);
				    filter.Add(PropValuePair.GenereteWhereElements(propertyName, typeof(DateTime), range));
				    break;
			    }
			    // Construct a date range from a tuple of 2 DateTime values, sorted in ascending order
			    case ITuple { Length: 2 } values when values[0] is DateTime from && values[1] is DateTime to:
			    {
				    var range = ToUcApiDateRange(from, to);
				    filter.Add(PropValuePair.GenereteWhereElements(propertyName, typeof(DateTime), range));
				    break;
			    }
			    default:
				    filter.Add(PropValuePair.GenereteWhereElements(propertyName, value, compareOperator));
				    break;
		    }

		    if (single)
		    {
			    filter.Add(PropValuePair.GenereteTakeN(1));
		    }

		    return filter;
	    }
    }
}
