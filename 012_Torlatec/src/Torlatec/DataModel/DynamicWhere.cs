/*
 * Turns a list of property/value filter elements into a LINQ expression tree and applies it to an
 * IQueryable. Callers fill the list through the AddWhere overloads, and can pull elements back out
 * with FindAndRemove, MakeNewWhere or CheckRowId. BuildWhere then walks the list once. It stores
 * paging, distinct and raw-filter elements on fields, collects sort keys, and combines each And/Or
 * element's nodes into one boolean expression over the shared "rec" parameter. GenerateQuery wraps
 * that expression in Queryable.Where, applies the dynamic-LINQ filter string, and chains
 * OrderBy/ThenBy calls. The private AddWhere parses each node's text into a typed constant for the
 * target property or user-defined field.
 */
using System;
using System.Linq;
using System.Linq.Dynamic.Core;
using System.Linq.Expressions;
using System.Reflection;
using ZenmeTor.Service;
using Torlatec.Common;
using Torlatec.Common.Utility;
using System.Collections.Generic;

#nullable enable
namespace Torlatec.DataModel
{
    /// <summary>
    /// Holds one query's filter elements together with the lambda parameter, record type and flags
    /// that shape the expressions built from them. BuildWhere also writes several of its fields
    /// (TakeN, SkipN, Distinct, filter, OrderBy) as a side effect.
    /// </summary>
    public class DynamicWhere
    {
        /// <summary>
        /// One sort key: either a real property (Prop) or a user-defined field (Fld), plus its
        /// direction.
        /// </summary>
        class OrderByElement
        {
            public TableField? Fld;
            public PropertyInfo? Prop;
            public bool Descending;
        }

        /// <summary>
        /// Properties named in filter elements are resolved against this type. Change it only
        /// through SetRecordType so that pe stays in step with it.
        /// </summary>
        public Type recordType;
        /// <summary>
        /// Every where and order-by expression is built on this single parameter. The lambdas in
        /// GenerateQuery reuse the same instance, so it must not be replaced between BuildWhere and
        /// lambda creation.
        /// </summary>
        private ParameterExpression pe;

        /// <summary>
        /// When true, comparisons are generated in cache mode by ExpressionParser, nullable and
        /// string fields get explicit null guards, and GenerateQuery skips ordering.
        /// </summary>
        public bool ReadFromCache;
        /// <summary>
        /// Passed to TableFieldDataRow.GetFieldDef when looking up user-defined fields, and copied
        /// into wheres created by MakeNewWhere.
        /// </summary>
        public int CompanyId;
        public int TableId;
        /// <summary>
        /// Filled by BuildWhere from Take and Skip elements; GenerateQuery itself does not read
        /// them.
        /// </summary>
        public int TakeN;
        public int SkipN;
        /// <summary>
        /// Set by BuildWhere when a Distinct element is present; GenerateQuery does not read it.
        /// </summary>
        public bool Distinct;

        public bool IgnoreUserFields;
        public bool HasUserFields;

        /// <summary>
        /// Dynamic-LINQ predicate string taken from a WhereClause element during BuildWhere, then
        /// applied by GenerateQuery after the expression-based Where.
        /// </summary>
        public string? filter;
        public string? orderBy;
        public string? groupBy;
        public string? groupSelect;

        /// <summary>
        /// Null means empty. Several removal methods reset it to null when the last element goes,
        /// so readers must treat null and an empty list the same.
        /// </summary>
        internal List<PropValuePair>? WhereElements;
        /// <summary>
        /// Sort keys from the most recent BuildWhere that reached its end; null if that build found
        /// no OrderBy elements.
        /// </summary>
        List<OrderByElement> OrderBy;

        /// <summary>
        /// Counts every element, including Take, Skip, OrderBy and Parameter entries, not only
        /// filters.
        /// </summary>
        public int Count { get { return WhereElements == null ? 0 : WhereElements.Count; } }
        public IEnumerable<PropValuePair>? WhereList => this.WhereElements;

        /// <summary>
        /// Uses the record's own CompanyId and its runtime type as the query type.
        /// </summary>
        public DynamicWhere(TorlatecBaseEntity record) : this(record, record.GetType(), record.CompanyId) { }
        public DynamicWhere(TorlatecBaseEntity record, int CompanyId) : this(record, record.GetType(), CompanyId) { }

        /// <summary>
        /// selectType can differ from the record's type. TableId comes from the record's class id,
        /// and cache mode is switched on exactly when the record implements IdKey.
        /// </summary>
        public DynamicWhere(TorlatecBaseEntity record, Type selectType, int CompanyId) : this(selectType, CompanyId)
        {
            TableId = record.ClassId();
            ReadFromCache = (record is IdKey);
        }

        public DynamicWhere(System.Type recordType, int CompanyId)
        {
            this.CompanyId = CompanyId;
            SetRecordType(recordType);
        }

        /// <summary>
        /// Replaces the lambda parameter along with the type. Expressions already built on the old
        /// parameter will not match lambdas made afterwards, so call this before building.
        /// </summary>
        public void SetRecordType(Type recordType)
        {
            this.recordType = recordType;
            this.pe = Expression.Parameter(recordType, "rec");
        }

        /// <summary>
        /// Copies only the cache flag, company, record type and parameter; TableId, paging, filter
        /// and sort state start fresh. With CopyLst the list is new, but it holds the same
        /// PropValuePair objects. Passing CopyLst true while org has no list makes the List
        /// constructor throw.
        /// </summary>
        public DynamicWhere(DynamicWhere org, bool CopyLst)
        {
            this.ReadFromCache = org.ReadFromCache;
            this.CompanyId = org.CompanyId;
            this.recordType = org.recordType;
            this.pe = org.pe;
            if (CopyLst)
                WhereElements = new List<PropValuePair>(org.WhereElements!);
        }

        /// <summary>
        /// Copies the list only when one exists, which keeps the copy constructor from receiving a
        /// null list.
        /// </summary>
        public DynamicWhere Clone()
        {
            return new DynamicWhere(this, WhereElements != null);
        }

        /// <summary>
        /// When no list exists yet, the caller's list object itself is adopted. Later removals
        /// through this instance will then also change the caller's list.
        /// </summary>
        public void AddWhere(List<PropValuePair> WhereElements)
        {
            if (this.WhereElements == null)
                this.WhereElements = WhereElements;
            else
                this.WhereElements.AddRange(WhereElements);
        }

        /// <summary>
        /// Besides answering, the getter removes null entries from the list. Scanning runs from the
        /// end. Any element that is not And/Or (for example Take or OrderBy) counts as a where at
        /// once. An And/Or element counts only if at least one of its nodes is not Invalid, so
        /// [OrderBy] gives true while [And with every node Invalid] gives false.
        /// </summary>
        public bool HasWhere
        {
            get
            {
                if (WhereElements != null)
                {
                    int i = WhereElements.Count;
                    while (--i >= 0)
                    {
                        var where = WhereElements[i];
                        if (where == null)
                        {
                            WhereElements.RemoveAt(i);
                            continue;
                        }
                        if (where.Nodetype == SelectType.And || where.Nodetype == SelectType.Or)
                        {
                            var lst = where.OrList;
                            int j = lst.Count;
                            while (--j >= 0)
                            {
                                if (!lst[j].Invalid)
                                    return true;
                            }
                        }
                        else
                            return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Creates the list on first use so that Count and HasWhere see null until something is
        /// added.
        /// </summary>
        public void AddWhere(PropValuePair WhereElement)
        {
            if (WhereElements == null)
                WhereElements = new List<PropValuePair>();

            this.WhereElements.Add(WhereElement);
        }

        /// <summary>
        /// Requires an existing list. Unlike RemoveNode, it leaves an emptied list in place rather
        /// than setting it to null.
        /// </summary>
        public void RemoveWhere(PropValuePair WhereElement)
        {
            this.WhereElements!.Remove(WhereElement);
        }

        /// <summary>
        /// The value goes into ObjectValue, so the private AddWhere uses it as is and skips string
        /// parsing. The returned pair lets the caller append more nodes to its OrList. IsOr makes
        /// BuildWhere join this element to the preceding ones with OrElse instead of AndAlso.
        /// </summary>
        public PropValuePair AddWhere(string Prop, object? searchValue, CompareOperator opr = CompareOperator.Equal, bool IsOr = false)
        {
            var propValueNode = new PropValueNode { ObjectValue = searchValue, Opr = opr };
            var where = new PropValuePair { Prop = Prop, Nodetype = IsOr ? SelectType.Or : SelectType.And };
            where.OrList = new List<PropValueNode>(2) { propValueNode };
            AddWhere(where);
            return where;
        }

        /// <summary>
        /// Removes every Parameter element from the list, whether or not its name matches, then
        /// returns the Arg of the match that came first in the original order. Trace: [Pa(x), Q,
        /// Pb(x)] comes back from the removal as [Pb, Pa]; scanning that from the end reaches Pa
        /// first.
        /// </summary>
        public string? FindAndRemove(SelectType Nodetype, string Name)
        {
            var lst = FindAndRemove(SelectType.Parameter);
            if (lst != null)
            {
                int i = lst.Count;
                while (--i >= 0)
                {
                    var @param = lst[i];
                    if (@param.Prop == Name)
                        return @param.Arg;
                }
            }
            return null;
        }

        /// <summary>
        /// Removes all elements of the given kind and returns them in reverse list order, or null
        /// if there are none. When the list holds exactly one element and it matches, the whole
        /// list object is handed over instead of being copied. Removing from the end keeps the
        /// remaining indexes valid.
        /// </summary>
        public List<PropValuePair>? FindAndRemove(SelectType Nodetype)
        {
            if (WhereElements == null)
                return null;

            List<PropValuePair>? res = null;
            int i = WhereElements.Count;
            while (--i >= 0)
            {
                var @param = WhereElements[i];
                if (@param.Nodetype == Nodetype)
                {
                    if (res == null)
                    {
                        if (WhereElements.Count == 1)
                        {
                            res = WhereElements;
                            WhereElements = null;
                            return res;
                        }
                        res = new List<PropValuePair>();
                    }
                    WhereElements.RemoveAt(i);
                    res.Add(@param);
                }
            }
            if (WhereElements.Count == 0)
                WhereElements = null;

            return res;
        }

        /// <summary>
        /// After removal, the node's Invalid flags are cleared so the pair counts again in HasWhere
        /// if it is added elsewhere. The list must exist.
        /// </summary>
        public void RemoveNode(PropValuePair node)
        {
            WhereElements!.Remove(node);
            if (WhereElements.Count == 0)
                WhereElements = null;
            int i = node.OrList.Count;
            while (--i >= 0)
                node.OrList[i].Invalid = false;
        }

        /// <summary>
        /// Matches Prop exactly, case-sensitively and with any leading underscore kept, and only on
        /// And/Or elements. Scanning from the end means the last such element is the one removed.
        /// </summary>
        public PropValuePair? FindAndRemove(string Prop)
        {
            if (WhereElements == null)
                return null;

            int i = WhereElements.Count;
            while (--i >= 0)
            {
                var @param = WhereElements[i];
                if (@param.Prop != Prop)
                    continue;

                if (@param.Nodetype != SelectType.And && @param.Nodetype != SelectType.Or)
                    continue;

                WhereElements.RemoveAt(i);
                if (WhereElements.Count == 0)
                    WhereElements = null;

                return @param;
            }

            return null;
        }

        /// <summary>
        /// Moves one element for Property into dyna, creating a where of type t for the same
        /// company only when an element exists. If none is found, dyna comes back unchanged,
        /// possibly null, so calls can be chained.
        /// </summary>
        public DynamicWhere? MakeNewWhere(string Property, DynamicWhere? dyna, Type t)
        {
            var where = FindAndRemove(Property);
            if (where != null)
            {
                if (dyna == null)
                    dyna = new DynamicWhere(t, CompanyId);
                dyna.AddWhere(where);
            }
            return dyna;
        }

        /// <summary>
        /// The local OrderBy shadows the field and is written back only at the end. An early return
        /// keeps the field's previous sort keys. cnt counts nodes across all elements: it caps the
        /// work at 100 nodes and picks the operand order when elements are joined.
        /// </summary>
        Expression? BuildWhere(ITableFieldData? rec)
        {
            List<OrderByElement>? OrderBy = null;
            Expression? expr = null;
            int cnt = 0;
            if (WhereElements == null)
                return null;

            for (int i = 0; i < WhereElements.Count; i++)
            {
                var filterElement = WhereElements[i];
                // Take, Skip, WhereClause and Distinct only set fields. Unlisted kinds such as
                // Parameter are ignored, and only And, Or and OrderBy go on to property
                // resolution.
                switch (filterElement.Nodetype)
                {
                    case SelectType.Take: TakeN = filterElement.N; continue;
                    case SelectType.Skip: SkipN = filterElement.N; continue;
                    case SelectType.WhereClause:
                        this.filter = filterElement.Arg;
                        continue;
                    case SelectType.Distinct: Distinct = true; continue;
                    case SelectType.And:
                    case SelectType.Or:
                    case SelectType.OrderBy:
                        break;
                    default: continue;
                }

                string? name = filterElement.Prop;
                if (name == null)
                    continue;
                // Names must be non-empty here. A single leading underscore is dropped, so "_Name"
                // and "Name" resolve to the same property.
                if (name[0] == '_')
                    name = name.Remove(0, 1);

                TableField? fld = null;
                // Resolution order is an exact property match, then a case-insensitive scan of
                // public properties, then the non-deleted user-defined fields for rec's user field
                // table.
                var BaseProp = recordType.GetProperty(name);
                if (BaseProp == null)
                {
                    foreach (var pi in recordType.GetProperties())
                    {
                        if (string.Compare(pi.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            BaseProp = pi;
                            break;
                        }
                    }
                    if (BaseProp == null)
                    {
                        if (rec != null)
                        {
                            // if not Property, then it must be a userdefined field, check if it exists
                            var flds = TableFieldDataRow.GetFieldDef(CompanyId, rec.UserFieldTableId());
                            if (flds != null)
                            {
                                for (int f = 0; f < flds.Length; f++)
                                {
                                    var userField = flds[f];
                                    if (!userField._Delete && string.Compare(userField.PropName, name, StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        fld = userField;
                                        break;
                                    }
                                }
                            }
                        }
                        // An unknown name, including any non-property name when rec is null, ends
                        // the whole build with a constant false. The query then matches nothing,
                        // and later elements and sort keys are not collected.
                        if (fld == null)
                            return Expression.Constant(IdObject.get(false));
                    }
                }

                switch (filterElement.Nodetype)
                {
                    case SelectType.OrderBy:
                        if (OrderBy == null)
                            OrderBy = new List<OrderByElement>();
                        // At most 8 sort keys are kept; extra OrderBy elements are dropped
                        // silently.
                        if (OrderBy.Count < 8)
                            OrderBy.Add(new OrderByElement() { Prop = BaseProp, Fld = fld, Descending = filterElement.Descending });
                        continue;
                }

                IList<PropValueNode> lst = filterElement.OrList;
                // Only real properties qualify, and every node must use the first node's operator,
                // Equal or NotEqual. Example: 40 Equal nodes on an int property become one In node
                // holding a List<int> of 40 values. With NotEqual, the In node gets IsNot set and
                // is negated later.
                if (lst.Count > 30)
                {
                    // try to convert all or operations into one IN clause. This will remove as much as 30 LINQ elements and speedup SQL processing by using IN operation in SQL
                    if (BaseProp != null)
                    {
                        var opr = lst[0].Opr;
                        if (opr == CompareOperator.Equal || opr == CompareOperator.NotEqual)
                        {
                            bool ok = true;
                            // check if all elements use the same operator
                            for (int j = 1; j < lst.Count; j++)
                            {
                                if (lst[j].Opr != opr)
                                {
                                    ok = false;
                                    break;
                                }
                            }
                            if (ok)
                            {
                                List<int>? intLst = null;
                                List<short>? shortLst = null;
                                List<string>? strLst = null;
                                var propType = BaseProp.PropertyType;
                                // Nullable properties are unwrapped so that int? and short? also
                                // qualify.
                                if (IsNullableType(propType))
                                    propType = GetNonNullableType(propType);
                                if (propType == typeof(int))
                                    intLst = new List<int>(lst.Count);
                                else if (propType == typeof(short))
                                    shortLst = new List<short>(lst.Count);
                                else if (propType == typeof(string))
                                    strLst = new List<string>(lst.Count);
                                if (intLst != null || shortLst != null || strLst != null)
                                {
                                    for (int j = 0; j < lst.Count; j++)
                                    {
                                        // Invalid nodes are dropped. AlwaysFalse nodes are dropped
                                        // only under Equal, where they could never match; under
                                        // NotEqual they stay in the list.
                                        if (lst[j].Invalid || (lst[j].AlwaysFalse && opr == CompareOperator.Equal))
                                            continue;
                                        if (intLst != null)
                                            intLst.Add((int)NumberConvert.ToInt(lst[j].Value));
                                        else if (shortLst != null)
                                            shortLst.Add(GetDate(lst[j].Value));
                                        else
                                            strLst!.Add(lst[j].Value);
                                    }
                                    lst = new PropValueNode[] { new PropValueNode { ObjectValue = ((object?)intLst ?? (object?)shortLst) ?? (object?)strLst, Opr = CompareOperator.In, IsNot = opr == CompareOperator.NotEqual } };
                                }
                            }
                        }
                    }
                }

                bool isOr = filterElement.Nodetype == SelectType.Or;
                Expression? exprChild = null;
                bool prevLTorGT = false;
                for (int j = 0; j < lst.Count; j++)
                {
                    var pv = lst[j];
                    if (pv.Invalid)
                        continue;

                    if (++cnt > 100)
                        break;

                    bool isDateNoTime = false;
                    if (pv.Opr == CompareOperator.Equal)
                    { // special case for dates
                        // An Equal test on a DateTime (or on DateTime? unless the value is
                        // "null"), or on a Date user field, becomes >= with an upper bound added
                        // below. The node is changed in place, so a later build already sees >=
                        // and keeps using the stored upper bound.
                        if (((BaseProp != null && (BaseProp.PropertyType == typeof(DateTime) || (BaseProp.PropertyType == typeof(DateTime?) && pv.Value != "null"))) || (fld != null && (BaseDataModel.UserFieldType)fld.FieldTypeInternal() == BaseDataModel.UserFieldType.Date)))
                        {
                            pv.Opr = CompareOperator.GreaterThanOrEqual;
                            isDateNoTime = true;
                        }
                    }

                    Expression? exprInner;
                    if (pv.AlwaysFalse)
                        exprInner = Expression.Constant(IdObject.get(false));
                    else
                        exprInner = AddWhere(BaseProp, fld, pv.Value, pv.ObjectValue, pv.Opr, (int)filterElement.type);

                    if (exprInner == null)
                        continue;

                    if (isDateNoTime)
                    {
                        // lastSearchValue holds the value parsed by the AddWhere call just above,
                        // so it must be read before the range call below overwrites it. A midnight
                        // value gets 86399 seconds added: a midnight value for day D gives an
                        // upper bound of D 23:59:59. Any other time makes the bound equal to the
                        // value itself.
                        if (lastSearchValue is DateTime)
                        {
                            var dt = (DateTime)lastSearchValue;
                            if (dt.TimeOfDay == TimeSpan.Zero)
                                dt = dt.AddSeconds(86399);
                            pv.SecundaryObjectValue = dt;
                        }
                        else
                            pv.SecundaryObjectValue = lastSearchValue;
                    }

                    // Check if we need to check a value range for this field if so, create it using And Alse method
                    bool hasRange = false;
                    if (pv.SecundaryValue != null || pv.SecundaryObjectValue != null)
                    {
                        // A primary >= gets <= as its bound (> when negated); any other primary
                        // gets < (>= when negated). Example: x >= 5 with secondary 8 gives x >= 5
                        // && x <= 8, and a negated x < 5 with secondary 8 gives x < 5 || x >= 8.
                        var opr = pv.Opr == CompareOperator.GreaterThanOrEqual ? (pv.IsNot ? CompareOperator.GreaterThan : CompareOperator.LessThanOrEqual) :
                            (pv.IsNot ? CompareOperator.GreaterThanOrEqual : CompareOperator.LessThan);

                        var range2 = AddWhere(BaseProp, fld, pv.SecundaryValue, pv.SecundaryObjectValue, opr, (int)filterElement.type);
                        if (range2 != null)
                        {
                            hasRange = true;
                            if (!pv.IsNot)
                                exprInner = Expression.AndAlso(exprInner, range2); // normal where x >= 5 && x < 8
                            else
                                exprInner = Expression.OrElse(exprInner, range2); // notin where (x < 5 || x >= 8)
                        }
                    }
                    else if (pv.IsNot)
                        exprInner = Expression.NotEqual(exprInner, Expression.Constant(IdObject.get(true)));

                    if (exprChild == null)
                        exprChild = exprInner;
                    // special case for not equal ==> convert to AndAlso(c1,c2..)
                    else if (pv.Opr == CompareOperator.NotEqual || (prevLTorGT && (pv.Opr == CompareOperator.LessThan || pv.Opr == CompareOperator.LessThanOrEqual)))
                        exprChild = Expression.AndAlso(exprChild, exprInner);
                    else
                        exprChild = Expression.OrElse(exprInner, exprChild);

                    // Only the node immediately before counts, and a node that already built its
                    // own range does not start an open range.
                    prevLTorGT = !hasRange && (pv.Opr == CompareOperator.GreaterThanOrEqual || pv.Opr == CompareOperator.GreaterThan);
                }

                // combine all expressions from whereElement.Filters with By using 'AND' since this is using the IQueryable way of filtering it gets faster
                if (exprChild != null)
                {
                    // Elements are folded from left to right. An Or element is ORed with
                    // everything built so far, so [A, B, Or C] becomes (A && B) || C. For And
                    // elements, the parity of the running node count picks which operand goes
                    // first.
                    if (expr == null)
                        expr = exprChild;
                    else if (!isOr)
                    {
                        if ((cnt & 1) == 0)
                            expr = Expression.AndAlso(expr, exprChild); // expression first, due to a bug in C# expression
                        else
                            expr = Expression.AndAlso(exprChild, expr); // it is significantly faster for SQL when searchfield is first
                    }
                    else
                        expr = Expression.OrElse(expr, exprChild);
                }
            }
            // Publishes the collected sort keys for GenerateQuery, replacing any from an earlier
            // build.
            this.OrderBy = OrderBy;
            return expr;
        }

        public static bool IsNullableType(Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }

        /// <summary>
        /// Expects a generic type and returns its first type argument. Call it only after
        /// IsNullableType has returned true.
        /// </summary>
        public static Type GetNonNullableType(Type type)
        {
            return type.GetGenericArguments()[0];
        }

        /// <summary>
        /// Maps the field's storage type to an accessor method name and builds rec.Accessor(FieldNo
        /// - 1), turning a 1-based field number into a 0-based index. The record type must declare
        /// that method with one int parameter. Unsupported field types return null so that callers
        /// can skip the node.
        /// </summary>
        static Expression? GetUserDefinedField(ParameterExpression pe, TableField fld, Type BaseType)
        {
            String TypeOfField;
            switch ((BaseDataModel.UserFieldType)fld.FieldTypeInternal())
            {
                case BaseDataModel.UserFieldType.Boolean:
                    TypeOfField = "GetUserFieldBoolean";
                    break;
                case BaseDataModel.UserFieldType.Date:
                case BaseDataModel.UserFieldType.Datetime:
                    TypeOfField = "GetUserFieldDateTime";
                    break;
                case BaseDataModel.UserFieldType.String:
                case BaseDataModel.UserFieldType.Alfanumerical:
                    TypeOfField = "GetUserFieldString";
                    break;
                case BaseDataModel.UserFieldType.Int64:
                case BaseDataModel.UserFieldType.Integer:
                case BaseDataModel.UserFieldType.Pointer:
                    TypeOfField = "GetUserFieldInt64";
                    break;
                case BaseDataModel.UserFieldType.Double:
                    TypeOfField = "GetUserFieldDouble";
                    break;
                case BaseDataModel.UserFieldType.Float:
                    TypeOfField = "GetUserFieldSingle";
                    break;
                default:
                    return null;
            }

            var mi = BaseType.GetMethod(TypeOfField, new Type[1] { typeof(int) });
            var args = new ConstantExpression[] { Expression.Constant(IdObject.get(fld.FieldNo - 1)) };
            return Expression.Call(pe, mi, args);
        }

        /// <summary>
        /// Values above 32767 are read as DateTime ticks. Any time of day other than midnight is
        /// moved back one minute before SmallDate.Pack. Smaller values are taken to be already
        /// packed and cast directly. A parse or construction failure yields 0.
        /// </summary>
        public static short GetDate(string input)
        {
            try
            {
                var inputValue = NumberConvert.ToInt(input);
                if (inputValue > 32767)
                {
                    var dt = new DateTime(inputValue);
                    if (dt.TimeOfDay != TimeSpan.Zero)
                        dt = dt.AddMinutes(-1);
                    return SmallDate.Pack(dt);
                }
                return (short)inputValue;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Applies the same threshold as GetDate but returns a DateTime: ticks above 32767 (moved
        /// back one minute when not midnight), otherwise SmallDate.Unpack of the value. A failure
        /// yields DateTime.MinValue.
        /// </summary>
        public static DateTime GetDateTime(string input)
        {
            try
            {
                var inputValue = NumberConvert.ToInt(input);
                if (inputValue > 32767)
                {
                    var dt = new DateTime(inputValue);
                    if (dt.TimeOfDay != TimeSpan.Zero)
                        dt = dt.AddMinutes(-1);
                    return dt;
                }
                return SmallDate.Unpack((short)inputValue);
            }
            catch (Exception)
            {
                return DateTime.MinValue;
            }
        }
        /// <summary>
        /// The typed value from the latest private AddWhere call, including null. BuildWhere reads
        /// it to set the upper bound for date equality.
        /// </summary>
        object? lastSearchValue;

        /// <summary>
        /// Turns one node into a comparison. If no object value was supplied, the string value is
        /// parsed by the target type. The member access is built for either a property or a
        /// user-field accessor, and the operator is mapped onto ExpressionParser, with an optional
        /// null guard. type is the element's numeric kind: 4 reads as a double, and for long fields
        /// 2 or 3 mean an integer rather than a value scaled by 100.
        /// </summary>
        Expression? AddWhere(PropertyInfo? FieldType, TableField? fld, string StringValue, object? searchValue, CompareOperator opr, int type = 0)
        {
            int bitValue = -1;
            bool containsNull = false;
            Type propType, propTypeNonNullable;
            if (FieldType != null)
            {
                propType = FieldType.PropertyType;
            }
            else
            {
                propType = fld!.PropertyType;
                // A long user field that is not Money is treated as kind 3, so its text is parsed
                // as an integer instead of being multiplied by 100.
                if (propType == typeof(long) && fld._FieldType != CustomTypeCode.Money)
                    type = 3; // FieldType.Fixed
                if (fld._FieldType == CustomTypeCode.String || fld._FieldType == CustomTypeCode.Enum)
                    containsNull = true; // string can containt null
            }

            bool isNullable = IsNullableType(propType);
            if (isNullable)
            {
                propTypeNonNullable = GetNonNullableType(propType);
                // This overrides any earlier setting. A nullable property gets a null guard only
                // in cache mode.
                containsNull = ReadFromCache; // can only contain null in the cache, we cannot make C# generating SQL which can
            }
            else
                propTypeNonNullable = propType;

            if (searchValue == null)
            {
                // The literal text "null" on a nullable property becomes a real null comparison.
                if (isNullable && StringValue == "null")
                    searchValue = null;
                else if (propTypeNonNullable == typeof(string))
                {
                    // For operator codes 7 and 8, string search text is lowercased before use.
                    if ((int)opr >= 7 && (int)opr <= 8)
                        StringValue = StringValue?.ToLower();
                    searchValue = StringValue;
                    if (StringValue == "null")
                    {
                        searchValue = null;
                        isNullable = true;
                    }
                }
                else if (propTypeNonNullable.IsEnum)
                {
                    // Enums are compared as int. Setting isNullable forces the property to be
                    // converted to int below, so "3" is compared against (int)rec.Prop.
                    searchValue = IdObject.get((int)NumberConvert.ToInt(StringValue));
                    propTypeNonNullable = typeof(int); // cast enums to int to make Expression run smoth
                    isNullable = true;
                }
                else if (propTypeNonNullable == typeof(DateTime))
                {
                    DateTime searchDate;
                    var dtValue = NumberConvert.ToInt(StringValue);
                    // The same rule as GetDateTime applies (ticks above 32767, packed date
                    // otherwise), and any year before 1753 is raised to January 1st of 1753.
                    if (dtValue > 32767)
                    {
                        searchDate = new DateTime(dtValue);
                        if (searchDate.TimeOfDay != TimeSpan.Zero)
                            searchDate = searchDate.AddMinutes(-1);
                    }
                    else
                        searchDate = SmallDate.Unpack((short)dtValue);
                    if (searchDate.Year < 1753)
                        searchDate = new DateTime(1753, 1, 1);
                    searchValue = searchDate;
                }
                else if (type == 4) // double
                {
                    var value = NumberConvert.ToDouble(StringValue);
                    if (!double.IsNaN(value))
                        searchValue = value;
                    else
                        return null;
                }
                else if (propTypeNonNullable == typeof(short))
                {
                    var value = NumberConvert.ToInt(StringValue);
                    // An out-of-range short leaves the value null, so it is compared against the
                    // default 0: "40000" becomes rec.Prop == 0.
                    if (value < short.MinValue || value > short.MaxValue)
                        searchValue = null;
                    else
                        searchValue = IdObject.get((short)value);
                }
                else if (propTypeNonNullable == typeof(long))
                {
                    if (type == 2 || type == 3) // long, fixed
                    {
                        var value = NumberConvert.ToInt(StringValue);
                        if ((value == 0 && isNullable)) searchValue = null;
                        else searchValue = IdObject.get(value);
                    }
                    else
                    {
                        // Money-style long: text is scaled by 100, so "12.34" becomes 1234. A NaN
                        // leaves the value null and it is compared against 0L.
                        var value = NumberConvert.ToDouble(StringValue);
                        if (!double.IsNaN(value))
                            searchValue = IdObject.get(NumberConvert.ToLong(value * 100));
                    }
                }
                else if (propTypeNonNullable == typeof(int))
                {
                    var value = NumberConvert.ToInt(StringValue);
                    // On a nullable int, 0 means null, so "0" matches rows without a value.
                    if ((value == 0 && isNullable))
                        searchValue = null;
                    else if (fld != null)
                        searchValue = IdObject.get(value);
                    else
                        searchValue = IdObject.get((int)value);
                }
                else if (propTypeNonNullable == typeof(byte))
                {
                    var value = NumberConvert.ToInt(StringValue);
                    if (value < byte.MinValue || value > byte.MaxValue)
                        return null;
                    else if ((value == 0 && isNullable))
                        searchValue = null;
                    else
                        searchValue = IdObject.get((byte)value);
                }
                else if (propTypeNonNullable == typeof(bool))
                {
                    propTypeNonNullable = typeof(bool);
                    // Only "1" or "true" (any case) counts as true. Ordering operators are folded
                    // into ==, != or a constant: for true, >= becomes == and > is always false;
                    // for false, <= becomes == and >= is always true.
                    var ok = StringValue == "1" || string.Compare(StringValue, "true", true) == 0;
                    searchValue = IdObject.get(ok);
                    if (ok)
                    {
                        if (opr == CompareOperator.GreaterThanOrEqual)
                            opr = CompareOperator.Equal;
                        else if (opr == CompareOperator.LessThan)
                            opr = CompareOperator.NotEqual;
                        else if (opr == CompareOperator.GreaterThan)
                            return Expression.Constant(IdObject.get(false));
                        else if (opr == CompareOperator.LessThanOrEqual)
                            return Expression.Constant(IdObject.get(true));
                    }
                    else
                    {
                        if (opr == CompareOperator.LessThanOrEqual)
                            opr = CompareOperator.Equal;
                        else if (opr == CompareOperator.GreaterThan)
                            opr = CompareOperator.NotEqual;
                        else if (opr == CompareOperator.LessThan)
                            return Expression.Constant(IdObject.get(false));
                        else if (opr == CompareOperator.GreaterThanOrEqual)
                            return Expression.Constant(IdObject.get(true));
                    }
                }
                else
                {
                    if (fld != null && propTypeNonNullable == typeof(int))
                        searchValue = IdObject.get(NumberConvert.ToInt(StringValue));
                    else
                        searchValue = String2Object.Parse(StringValue, propTypeNonNullable);
                }
            }

            try
            {
                // Reads the property directly for real properties and calls the user-field
                // accessor for user-defined fields.
                Expression? expression = fld == null ? Expression.Property(pe, FieldType!) : GetUserDefinedField(pe, fld, recordType);
                if (expression == null)
                    return null; // userdefine not supporte

                var expressionExecuted = expression;

                lastSearchValue = searchValue;
                Expression searchExpression;
                if (searchValue != null)
                {
                    searchExpression = Expression.Constant(searchValue);
                    // A nullable property is converted to its underlying (or int-for-enum) type so
                    // it matches the non-null constant.
                    if (isNullable)
                        expressionExecuted = Expression.Convert(expression, propTypeNonNullable);
                }
                else
                {
                    // A null value compares against the type's default and needs no null guard:
                    // null for nullable properties and strings, MinValue for DateTime, and zero
                    // for numbers. The constant is typed with the property type so the comparison
                    // compiles.
                    containsNull = false;
                    object? defaultNull;
                    if (fld == null && isNullable)
                        defaultNull = null;
                    else if (propType == typeof(string))
                        defaultNull = null;
                    else if (propType == typeof(DateTime))
                        defaultNull = IdObject.get(DateTime.MinValue);
                    else if (propType == typeof(short))
                        defaultNull = IdObject.get((short)0);
                    else if (propTypeNonNullable == typeof(double))
                        defaultNull = IdObject.get((Double)0);
                    else if (propTypeNonNullable == typeof(float))
                        defaultNull = IdObject.get((float)0);
                    else if (propType == typeof(int))
                        defaultNull = IdObject.get(0);
                    else
                        defaultNull = IdObject.get(0L);
                    searchExpression = Expression.Constant(defaultNull, propType);
                }

                Expression? exp;
                switch (opr)
                {
                    default:
                        exp = null;
                        break;

                    case CompareOperator.Equal:
                        exp = ExpressionParser.GenerateEqual(expressionExecuted, searchExpression, ReadFromCache);
                        break;

                    case CompareOperator.NotEqual:
                        exp = ExpressionParser.GenerateNotEqual(expressionExecuted, searchExpression, ReadFromCache);
                        break;

                    case CompareOperator.GreaterThan:
                        exp = ExpressionParser.GenerateGreaterThan(expressionExecuted, searchExpression, ReadFromCache);
                        break;

                    case CompareOperator.GreaterThanOrEqual:
                        exp = ExpressionParser.GenerateGreaterThanEqual(expressionExecuted, searchExpression, ReadFromCache);
                        break;

                    case CompareOperator.LessThan:
                        exp = ExpressionParser.GenerateLessThan(expressionExecuted, searchExpression, ReadFromCache);
                        break;

                    case CompareOperator.LessThanOrEqual:
                        exp = ExpressionParser.GenerateLessThanEqual(expressionExecuted, searchExpression, ReadFromCache);
                        break;

                    case CompareOperator.StartsWith:
                        // Text operators on a null value give a constant false. StartsWith and
                        // EndsWith require a string property; otherwise the node is skipped, and
                        // in cache mode a null guard is added.
                        if (searchValue == null)
                            return Expression.Constant(IdObject.get(false));
                        if (propTypeNonNullable != typeof(string))
                            return null;
                        exp = ExpressionParser.GenerateStartsWith(expressionExecuted, searchExpression, ReadFromCache);
                        if (ReadFromCache)
                            containsNull = true;
                        break;

                    case CompareOperator.EndsWith:
                        if (searchValue == null)
                            return Expression.Constant(IdObject.get(false));
                        if (propTypeNonNullable != typeof(string))
                            return null;
                        exp = ExpressionParser.GenerateEndsWith(expressionExecuted, searchExpression, ReadFromCache);
                        if (ReadFromCache)
                            containsNull = true;
                        break;

                    case CompareOperator.Contains:
                        if (searchValue == null)
                            return Expression.Constant(IdObject.get(false));
                        exp = ExpressionParser.GenerateContains(expressionExecuted, searchExpression, propTypeNonNullable, ReadFromCache);
                        break;

                    case CompareOperator.In:
                        if (searchValue == null)
                            return Expression.Constant(IdObject.get(false));
                        // Used by the In node that BuildWhere makes from a long OR list; the
                        // constant there is the whole value list.
                        exp = ExpressionParser.GenerateContainsList(expressionExecuted, searchExpression);
                        break;

                    case CompareOperator.BitWiseAnd:
                        // bitValue stays at -1 here, so the masked result is tested for != 0.
                        // Example: field 6 with mask 4 gives 4, which passes.
                        expressionExecuted = Expression.Convert(expressionExecuted, typeof(int));
                        exp = Expression.And(expressionExecuted, searchExpression);
                        if (bitValue >= 0)
                            exp = Expression.Equal(exp, Expression.Constant(IdObject.get(bitValue)));
                        else
                            exp = Expression.NotEqual(exp, Expression.Constant(IdObject.get(0)));
                        break;
                }

                // this gives better sql, we no not need the 'OR null' since any comparison against null == false
                if (containsNull)
                    exp = Expression.AndAlso(Expression.NotEqual(expression, Expression.Constant(null)), exp);

                return exp;
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// Boxes the property access to object so that properties of any type fit a
        /// Func&lt;TSource, object&gt; lambda over the given parameter.
        /// </summary>
        static Expression<Func<TSource, object>> GetExpression<TSource>(ParameterExpression param, PropertyInfo Prop)
        {
            return Expression.Lambda<Func<TSource, object>>(
                Expression.Convert(Expression.Property(param, Prop), typeof(object)), param);
        }

        /// <summary>
        /// Takes out the last RowId element that is a single Equal node and returns its value as an
        /// int, setting the list to null if it becomes empty. Returns 0 when no such element
        /// exists, leaving the list untouched.
        /// </summary>
        public static int CheckRowId(DynamicWhere? dynaWhere)
        {
            var WhereElms = dynaWhere?.WhereElements;
            if (WhereElms != null)
            {
                int i = WhereElms.Count;
                while (--i >= 0)
                {
                    var where = WhereElms[i];
                    if (where.Prop == "RowId")
                    {
                        var nodeT = where.Nodetype;
                        if ((nodeT == SelectType.Or || nodeT == SelectType.And) && where.OrList!.Count == 1)
                        {
                            var nodeOpr = where.OrList[0].Opr;
                            if (nodeOpr == CompareOperator.Equal)
                            {
                                int rowId = (int)NumberConvert.ToInt(where.OrList[0].Value);
                                WhereElms.RemoveAt(i);
                                if (WhereElms.Count == 0)
                                    dynaWhere!.WhereElements = null;
                                return rowId;
                            }
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Gives a one-element array when the cache has the row and an empty array otherwise. The
        /// cast through object throws if the cached entry is not a T.
        /// </summary>
        public static T[] GenerateQueryFromRowId<T>(SQLCache TableCache, int RowId)
        {
            var key = TableCache.Get(RowId);
            if (key != null)
                return new T[1] { (T)(object)key };

            return new T[0];
        }

        public IQueryable<TSource> GenerateQuery<TSource>(IQueryable<TSource> query) where TSource : class
        {
            return GenerateQuery<TSource>(query, null);
        }

        /// <summary>
        /// Does nothing when HasWhere is false. Otherwise it applies the built expression through
        /// Queryable.Where, then the dynamic filter string, then sorting. ElementType overrides the
        /// query's element type in the generated calls, for queries whose declared element type
        /// differs from the record type.
        /// </summary>
        public IQueryable<TSource> GenerateQuery<TSource>(IQueryable<TSource> query, ITableFieldData? rec, Type? ElementType = null) where TSource : class
        {
            if (!HasWhere)
                return query;

            DynamicWhere? cacheDwFilter = null;

            var parameters = new ParameterExpression[] { pe };
            // BuildWhere runs first because it also fills filter and OrderBy. It can return null
            // when the list holds only paging, sort or raw-filter elements.
            var expr = BuildWhere(rec);
            if (expr != null)
            {
                LambdaExpression? le = Expression.Lambda(expr, parameters);
                var callExpr = Expression.Call(
                    typeof(Queryable),
                    "Where",
                    new Type[] { ElementType ?? query.ElementType },
                    query.Expression,
                    Expression.Quote(le));

                if (callExpr != null)
                    query = query.Provider.CreateQuery<TSource>(callExpr);
            }

            if (filter != null)
            {
                try
                {
                    // ReadFromCache is passed through as an extra argument to the dynamic-LINQ
                    // Where. A failure is rethrown with its message extended by a hint.
                    query = query.Where<TSource>(filter, ReadFromCache);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message + ". Use 'PropValuePair.GenereteWhereElements()' instead of 'PropValuePair.GenereteWhere()'");
                }
            }

            // Sorting is applied only outside cache mode. The first key uses OrderBy or
            // OrderByDescending and every later key uses ThenBy or ThenByDescending, with at most
            // 8 keys.
            if (OrderBy != null && !ReadFromCache)
            {
                Expression query_expr = query.Expression;

                string OrderByString = "OrderBy";
                string OrderByDesscendingString = "OrderByDescending";

                int p = 0;
                foreach (OrderByElement orderBy in OrderBy)
                {
                    if (++p > 8)
                        break;

                    Type propType;
                    Expression orderBy_expr;
                    if (orderBy.Fld != null)
                    {
                        // A user-defined sort key must have a supported field type, since this
                        // relies on GetUserDefinedField not returning null.
                        orderBy_expr = GetUserDefinedField(pe, orderBy.Fld, recordType)!;
                        propType = orderBy.Fld.PropertyType;
                    }
                    else
                    {
                        var baseProp = orderBy.Prop!;
                        propType = baseProp.PropertyType;
                        orderBy_expr = Expression.Property(pe, orderBy.Prop!);
                    }
                    LambdaExpression orderBy_Lambda = Expression.Lambda(orderBy_expr, parameters);

                    query_expr = Expression.Call(
                        typeof(Queryable), orderBy.Descending ? OrderByDesscendingString : OrderByString,
                        new Type[] { ElementType ?? query.ElementType, propType },
                        query_expr, Expression.Quote(orderBy_Lambda));

                    OrderByString = "ThenBy";
                    OrderByDesscendingString = "ThenByDescending";

                }
                query = query.Provider.CreateQuery<TSource>(query_expr);
            }

            if (cacheDwFilter == null || IgnoreUserFields)
                return query;

            query = new QueryReader<TSource>(query).AsQueryable();
            ReadFromCache = true;
            cacheDwFilter.ReadFromCache = true;
            return cacheDwFilter.GenerateQuery(query, rec);
        }

        /// <summary>
        /// The untyped version passes no record to BuildWhere, so any name that is not a property
        /// turns the whole filter into a constant false. It applies only the expression Where, not
        /// the filter string or sort keys that BuildWhere records.
        /// </summary>
        public IQueryable GenerateQueryGeneric(IQueryable query)
        {
            if (!HasWhere)
                return query;

            var parameters = new ParameterExpression[] { pe };
            var expr = BuildWhere(null);
            if (expr != null)
            {
                LambdaExpression? le = Expression.Lambda(expr, parameters);
                var callExpr = Expression.Call(
                    typeof(Queryable),
                    "Where",
                    new Type[] { query.ElementType },
                    query.Expression,
                    Expression.Quote(le));

                if (callExpr != null)
                {
                    try
                    {
                        query = query.Provider.CreateQuery(callExpr);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception(ex.Message + ". Use 'PropValuePair.GenereteWhereElements()' instead of 'PropValuePair.GenereteWhere()'");
                    }
                }
            }
            return query;
        }
    }
}
