/*
 * Script expression nodes that read and write object properties through reflection, plus built-in
 * date, system, string, math and debug functions. expressionProperty resolves a dotted token path
 * against the object held by a parser.ThisRef: Compile walks the property types to fill propInfo,
 * sets the scalar ValueType and may turn the last step into an indexed UserField, and SetGetValue
 * later walks that cached chain to read or write. assignmentProperty pairs an expressionProperty
 * with a right-hand expression and an operator direction, converting the right side by the
 * property's type and writing it back through SetValue. The function nodes re-evaluate their ex
 * and optional arg2 children on every call and expose the result through the same IntValue, Value,
 * sValue, dValue and Evaluate accessors.
 */
using System;
using System.Text;
using Torlatec.DataModel;
using System.Reflection;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.Script
{
    /// <summary>
    /// Assignment node whose target is a reflected property rather than a local; all reads of the
    /// current value and all writes go through the wrapped expressionProperty.
    /// </summary>
    public class assignmentProperty : baseAssignment, expression
    {
        readonly expressionProperty local;
        /// <summary>
        /// The base receives a name built from ClassName and only tokens[1], so a path
        /// Order.Customer.Name is named "Order.Customer"; the real write target stays the full path
        /// held in local.
        /// </summary>
        public assignmentProperty(expressionProperty local, expression ex, Operator opr, bool PreOperator) : base(new expressionLocals(local.ClassName + "." + local.tokens[1],local.type), ex, opr, PreOperator) {
            this.local = local;
        }

        /// <summary>
        /// A zero, empty or DateTime.MinValue right side yields null; a plain assignment of it
        /// writes the property type's default.
        /// </summary>
        private object getValue() {
            if (right != null) {
                // A property type outside these four cases leaves the result null.
                switch (local.type) {
                    case ValueType.String:
                        var s = right.sValue();
                        if (!String.IsNullOrEmpty(s)) return s;
                        break;
                    case ValueType.Int:
                        var l = right.IntValue();
                        if (l != 0) return l;
                        break;
                    case ValueType.Double:
                        var d = right.Value();
                        if (d != 0) return d;
                        break;
                    case ValueType.Date:
                        var date = right.dValue();
                        if (date != DateTime.MinValue) return date;
                        break;
                }
            }
            return null;
        }
        /// <summary>
        /// With direction 0 the value is written, and the result is true when the write walk
        /// returns its owning object, not whether the value is nonzero; a null link or a caught
        /// exception gives false. Other directions write nothing here and only report whether the
        /// right side produced a non-null value.
        /// </summary>
        public bool Evaluate() {
            var newValue = getValue();

            if (direction == 0)
                return (local.SetValue(newValue) != null);
            else
                return newValue != null;
        }

        public long IntValue() {
            // The right side is normalised to a long first: a double via NumberConvert.ToLong, a
            // DateTime via expressionLocals.Date2Long, anything else by parsing its text.
            long newValue; var obj = getValue();
            if (obj == null)
                newValue = 0;
            else if (obj is long)
                newValue = (long)obj;
            else if (obj is double)
                newValue = NumberConvert.ToLong((double)obj);
            else if (obj is DateTime)
                newValue = expressionLocals.Date2Long((DateTime)obj);
            else
                newValue = NumberConvert.ToInt(obj.ToString());

            // Plain assignment writes the unconverted object, so a null from getValue resets the
            // property to its type's default.
            if (direction == 0) {
                local.SetValue(obj);
                return newValue;
            }

            // Compound and increment forms need the current value, read before any write.
            var value = local.IntValue();

            // With a right side this is +=, returning the new total. Without one it is ++: postfix
            // returns the old value and prefix the new, e.g. a value of 5 is written as 6 in both
            // cases, but postfix returns 5 and prefix returns 6.
            if (direction == 1) { // +
                if (right != null) {
                    local.SetValue(value + newValue);
                    return value + newValue;
                }
                else if (!PreOperator) {
                    local.SetValue(value + 1);
                    return value;
                }
                else {
                    local.SetValue(value + 1);
                    return value + 1;
                }
            } 
            else { // -
                // Mirror of the + branch, e.g. a value of 10 with a right side of 3 writes and
                // returns 7, while a postfix -- on 10 writes 9 and returns 10.
                if (right != null) {
                    local.SetValue(value - newValue);
                    return value - newValue;
                }
                else if (!PreOperator) {
                    local.SetValue(value - 1);
                    return value;
                }
                else {
                    local.SetValue(value - 1);
                    return value - 1;
                }
            }
        }

        public double Value() {
            double newValue; var obj = getValue();
            if (obj == null)
                newValue = 0;
            else if (obj is double)
                newValue = (double)obj;
            else if (obj is long)
                newValue = (long)obj;
            else if (obj is DateTime)
                newValue = expressionLocals.Date2Long((DateTime)obj);
            else
                newValue = NumberConvert.ToDoubleNoThousandSeperator(obj.ToString());

            // Plain assignment writes obj as is and returns its numeric form.
            if (direction == 0) {
                local.SetValue(obj);
                return newValue;
            }

            var value = local.Value();

            // Same rules as the long version: += returns the sum, postfix returns the old value
            // and prefix the updated one.
            if (direction == 1) {  // +
                if (right != null) {
                    local.SetValue(value + newValue);
                    return value + newValue;
                }
                else if (!PreOperator) {
                    local.SetValue(value + 1);
                    return value;
                }
                else {
                    local.SetValue(value + 1);
                    return value + 1;
                }
            } 
            else { // -
                if (right != null) {
                    local.SetValue(value - newValue);
                    return value - newValue;
                }
                else if (!PreOperator) {
                    local.SetValue(value - 1);
                    return value;
                }
                else {
                    local.SetValue(value - 1);
                    return value - 1;
                }
            }
        }

        /// <summary>
        /// Unlike getValue, this writes the converted right side even when it is zero or empty, and
        /// it ignores direction, so it always acts as a plain assignment. With no right side it
        /// writes null, which SetGetValue turns into the default for value-type properties.
        /// </summary>
        public string sValue() {
            if (right == null)
                local.SetValue(null);
            else
                switch (local.type) {
                    case ValueType.String:
                        var newValue = right.sValue();
                        local.SetValue(newValue);
                        return newValue;
                    case ValueType.Double:
                        var value = right.Value();
                        local.SetValue(value);
                        // The double is written as a number, and only its text form is returned.
                        return Convert.ToString(value);
                    case ValueType.Int:
                        var l = right.IntValue();
                        local.SetValue(l);
                        return NumberConvert.ToString(l);
                    case ValueType.Date:
                        var date = right.dValue();
                        local.SetValue(date);
                        return Convert.ToString(date);
                }
            // Reached when there is no right side or the property type matches no case.
            return null;
        }

        public DateTime dValue() {
            // With no right side DateTime.MinValue is written and also returned.
            if (right == null)
                local.SetValue(DateTime.MinValue);
            else switch (local.type) {
                    case ValueType.String:
                        var s = right.sValue();
                        local.SetValue(s);
                        // The string is stored unchanged, and the returned date comes from
                        // NumberConvert.ToDate on that same text.
                        return NumberConvert.ToDate(s);
                    case ValueType.Double:
                        var value = right.Value();
                        local.SetValue(value);
                        // Numeric property types return their value mapped to a date by
                        // expressionLocals.Long2Date.
                        return expressionLocals.Long2Date(value);
                    case ValueType.Int:
                        var l = right.IntValue();
                        local.SetValue(l);
                        return expressionLocals.Long2Date(l);
                    case ValueType.Date:
                        var date = right.dValue();
                        local.SetValue(date);
                        return date;
                }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Printing is delegated to the base assignment formatter.
        /// </summary>
        public StringBuilder ToString(StringBuilder s, int space) {
            return toString(s, space);
        }
    }

    /// <summary>
    /// Expression for a dotted property path such as Root.A.B; tokens[0] names the root reached
    /// through thisRef and tokens[1..] are property names walked in order.
    /// </summary>
    public class expressionProperty : expressionString, expression
    {
        /// <summary>
        /// Provides the root object; its obj is read on every evaluation, so a change of obj is
        /// seen without recompiling.
        /// </summary>
        internal readonly parser.ThisRef thisRef;
        internal readonly String[] tokens;
        /// <summary>
        /// Scalar category of the final property, assigned by Compile and used by
        /// assignmentProperty to pick conversions.
        /// </summary>
        internal ValueType type;
        /// <summary>
        /// Parallel to tokens: slot i holds the PropertyInfo for tokens[i], filled by Compile; slot
        /// 0 stays unused.
        /// </summary>
        readonly PropertyInfo[] propInfo;
        /// <summary>
        /// Non-null only when Compile mapped the last token to a UserField entry; it then holds the
        /// indexer argument for the "Item" access.
        /// </summary>
        Object[] index;

        public expressionProperty(parser.ThisRef thisRef, String[] tokens) : base(thisRef.Name, tokens[1]) {
            this.thisRef = thisRef;
            this.tokens = tokens;
            propInfo = new PropertyInfo[tokens.Length];
        }

        public ValueType expType { get { return type; } }

        public bool Evaluate() {
            // A path counts as true when its numeric value is nonzero; a null or unreadable path
            // gives 0 and so false.
            return (Value() != 0);
        }

        public long IntValue() {
            // A double is truncated by the cast, a bool becomes 1 or 0, and any other type is
            // parsed from its text.
            var ret = SetGetValue(null, false);
            if (ret != null) {
                if (ret is long)
                    return (long)ret;
                else if (ret is double)
                    return (long)(double)ret;
                else if (ret is bool)
                    return (bool)ret ? 1 : 0;
                return NumberConvert.ToInt(ret.ToString());
            }
            return 0;
        }

        public double Value() {
            var ret = SetGetValue(null, false);
            if (ret != null) {
                if (ret is double)
                    return (double)ret;
                else if (ret is bool)
                    return (bool)ret ? 1d : 0d;
                // A long or other non-double result is parsed from text; if parsing gives NaN the
                // result falls back to 0.
                var d = NumberConvert.ToDouble(ret.ToString());
                if (!double.IsNaN(d))
                    return d;
            }
            return 0;
        }

        public string sValue() {
            var ret = SetGetValue(null, false);
            if (ret != null)
                return ret.ToString();
            return null;
        }

        public DateTime dValue() {
            var ret = SetGetValue(null, false);
            if (ret != null) {
                // A true bool maps to the current UTC time and false to MinValue; other values are
                // parsed as text with the date format from settings.
                if (ret is DateTime)
                    return (DateTime)ret;
                else if (ret is bool)
                    return (bool)ret ? DateTime.UtcNow : DateTime.MinValue;
                return StringSplit.DateParse(ret.ToString(), DateFormat.FromSettings);
            }
            return DateTime.MinValue;
        }

        /// <summary>
        /// Write entry point used by assignmentProperty; the return value is the object owning the
        /// last property, or null if the walk failed.
        /// </summary>
        internal object SetValue(object newValue) {
            return SetGetValue(newValue, true);
        }

        /// <summary>
        /// Walks propInfo from index 1, starting at the root object. Reads return the final value;
        /// writes replace the last step's get with a set, so the returned object is the owner of
        /// that property.
        /// </summary>
        object SetGetValue(object newValue, bool DoSet) {
            try {
                var obj = thisRef.obj;
                var len = tokens.Length;
                for (int i = 1; i < len; i++) {
                    var pi = propInfo[i];
                    // Only the final step of a write sets; every earlier step reads to reach the
                    // owner.
                    if (DoSet && (i + 1) == len) {
                        if (index == null) {
                            // Null into a value-type property becomes that type's default through
                            // Activator.CreateInstance; any other value is coerced with
                            // Convert.ChangeType, e.g. a long 5 into an int property becomes int
                            // 5.
                            var value = newValue == null && pi.PropertyType.IsValueType ? Activator.CreateInstance(pi.PropertyType) : Convert.ChangeType(newValue, pi.PropertyType);
                            pi.SetValue(obj, value);
                        } else {
                            // Indexed fields read the collection held by the property and set
                            // through its "Item" indexer; here newValue is passed without
                            // conversion, and nothing is written if the type has no indexer.
                            var o = pi.GetValue(obj);
                            var p = o.GetType().GetProperty("Item");
                            if (p != null)
                                p.SetValue(o, newValue, index);
                        }
                    } else {
                        obj = pi.GetValue(obj);
                        // On the last step of a read, an indexed field is read through the
                        // collection's "Item" indexer with the stored index.
                        if (index != null && (i + 1) == len) {
                            pi = obj.GetType().GetProperty("Item");
                            if (pi != null)
                                obj = pi.GetValue(obj, index);
                        }
                        // A null link anywhere in the chain ends the walk with null instead of
                        // throwing.
                        if (obj == null)
                            return null;
                    }
                }
                return obj;
            } catch {
                return null;
            }
        }

        /// <summary>
        /// Resolves the path once against the runtime type of thisRef.obj. Returns null on success,
        /// otherwise the name of the first unresolved token or an error message, which leaves
        /// propInfo only partly filled.
        /// </summary>
        public string Compile() {
            var type = thisRef.obj.GetType();
            var t = tokens;
            var len = t.Length;
            PropertyInfo pr = null;
            for (int i = 1; i < len; i++) {
                // Lookup is by exact public property name; a miss on any token but the last is
                // returned as an error.
                pr = type.GetProperty(t[i]);
                if (pr != null)
                    type = pr.PropertyType;
                else {
                    // Only the last token may fall back to a user field; a throwaway instance of
                    // the owning type is created to ask it for its field definitions.
                    if ((i + 1) == len) {
                        var obj = Activator.CreateInstance(type);
                        var child = obj as TorlatecChildEntity;
                        // A child entity gets its master set from the root before UserFieldDef is
                        // asked, so the definitions can depend on that master.
                        if (child != null) {
                            var master = thisRef.obj as TorlatecBaseEntity;
                            if (master != null)
                                child.SetMaster(master);
                            var tableData = obj as ITableFieldData;
                            if (tableData != null) {
                                var userFields = tableData.UserFieldDef();
                                if (userFields != null) {
                                    foreach (var uf in userFields) {
                                        // User field names match without regard to case; a match
                                        // retargets this step to the UserField property, takes the
                                        // field's declared type and records its Index for the
                                        // indexer.
                                        if (String.Compare(t[i], uf.PropName, true) == 0) {
                                            pr = type.GetProperty("UserField");
                                            type = uf.PropertyType;
                                            index = new Object[] { uf.Index };
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (pr == null)
                        return t[i];
                }
                propInfo[i] = pr;
                // The last token's CLR type picks the ValueType: bool and the integer types map to
                // Int, float and double to Double. Types not listed, such as int?, make Compile
                // fail with the message below.
                if ((i + 1) == len) {
                    if (type == typeof(String))
                        this.type = ValueType.String;
                    else if (type == typeof(double) || type == typeof(double?) || type == typeof(float))
                        this.type = ValueType.Double;
                    else if (type == typeof(DateTime) || type == typeof(DateTime?))
                        this.type = ValueType.Date;
                    else if (type == typeof(long) || type == typeof(int) || type == typeof(short) || type == typeof(byte) || type == typeof(bool) || type == typeof(bool?))
                        this.type = ValueType.Int;
                    else
                        return "Field not a scalar type";
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the dotted source path from ClassName and tokens[1..]; the space argument is
        /// unused.
        /// </summary>
        public StringBuilder ToString(StringBuilder s, int space) {
            s.Append(ClassName);
            var t = tokens;
            var len = t.Length;
            for (int i = 1; i < len; i++)
                s.Append('.').Append(t[i]);
            return s;
        }
    }

    /// <summary>
    /// Date function node that extracts one integer component from the date produced by ex.
    /// </summary>
    public class expressionDate : expressionString, expression
    {
        readonly DateFunctions dateFunction;
        /// <summary>
        /// The display name is the enum member's name for the given number.
        /// </summary>
        public expressionDate(int dateFunction, expression ex) : base("Date", Enum.GetName(typeof(DateFunctions), dateFunction)) {
            this.dateFunction = (DateFunctions)dateFunction;
            this.ex = ex;
        }

        public ValueType expType { get { return ValueType.Int; } }

        public string sValue() {
            return NumberConvert.ToString(IntValue());
        }

        public DateTime dValue() {
            return expressionLocals.Long2Date(IntValue());
        }

        public bool Evaluate() {
            return (IntValue() != 0);
        }

        public double Value() {
            return IntValue();
        }

        public long IntValue() {
            // The child date is re-evaluated on every call, so every accessor on this node re-runs
            // ex.
            var dt = ex.dValue();
            switch (dateFunction) {
                case DateFunctions.SecondOfDay:
                    return (dt.Hour * 60 * 60) + (dt.Minute * 60) + dt.Second;
                case DateFunctions.SecondOfYear:
                    // Seconds since the start of the year, e.g. 2 January 01:00:00 gives 1 * 86400
                    // + 3600 = 90000.
                    return (dt.DayOfYear-1) * 24 * 3600 + (dt.Hour * 60 * 60) + (dt.Minute * 60) + dt.Second;
                case DateFunctions.MinuteOfDay:
                    return dt.Hour * 60 + dt.Minute;
                case DateFunctions.Day:
                    return dt.Day;
                case DateFunctions.Month:
                    return dt.Month;
                case DateFunctions.Year:
                    return dt.Year;
                case DateFunctions.Hour:
                    return dt.Hour;
                case DateFunctions.Minute:
                    return dt.Minute;
                case DateFunctions.DayOfYear:
                    return dt.DayOfYear;
                case DateFunctions.DayOfWeek:
                    // Sunday is 0 in DayOfWeek and is moved to 7, giving Monday = 1 through Sunday
                    // = 7.
                    var d = (int)dt.DayOfWeek;
                    return d == 0 ? 7 : d;
            }
            return 0;
        }
    }

    /// <summary>
    /// System value node; only Decimals and Today produce anything beyond 0.
    /// </summary>
    public class expressionSystem : expressionString, expression
    {
        readonly SystemFunctions systemFunction;
        readonly ValueType type;
        public expressionSystem(int systemFunction) : base("System", Enum.GetName(typeof(SystemFunctions), systemFunction)) {
            this.systemFunction = (SystemFunctions)systemFunction;
            // The result type is fixed once from __type when the node is built.
            this.type = __type;
        }

        public ValueType __type {
            get {
                switch (systemFunction) {
                    case SystemFunctions.Decimals: return ValueType.Int;
                    case SystemFunctions.Today: return ValueType.Date;
                }
                return ValueType.Double;
            }
        }
        public ValueType expType { get { return type; } }

        public string sValue() {
            return Convert.ToString(Value());
        }

        public DateTime dValue() {
            // Today returns the current UTC date and time; any other function maps its numeric
            // value through Long2Date.
            if (systemFunction == SystemFunctions.Today)
                return DateTime.UtcNow;

            return expressionLocals.Long2Date(Value());
        }

        public bool Evaluate() {
            return (Value() != 0);
        }

        public long IntValue() {
            return (long)Value();
        }

        public double Value() {
            // Decimals is the constant 2; every other function yields 0.
            switch (systemFunction) {
                case SystemFunctions.Decimals:
                    return 2;
            }
            return 0;
        }
    }
    
    /// <summary>
    /// String function node over ex with an optional second argument arg2.
    /// </summary>
    public class expressionStringMethods : expressionString, expression
    {
        readonly StringFunctions strFunction;
        readonly bool isInt;

        public expressionStringMethods(int strFunction, expression ex, expression arg2) : base("String", Enum.GetName(typeof(StringFunctions), strFunction)) {
            this.strFunction = (StringFunctions)strFunction;
            // Relies on enum order: functions declared up to Contains return integers, those after
            // it return strings.
            isInt = this.strFunction <= StringFunctions.Contains;
            this.ex = ex;
            this.arg2 = arg2;
            _offset = -1;
        }

        public ValueType expType { get { return isInt ? ValueType.Int : ValueType.String; } }

        public double Value() {
            return IntValue();
        }

        /// <summary>
        /// A null string result converts to DateTime.MinValue.
        /// </summary>
        public DateTime dValue() {
            return Convert.ToDateTime(sValue());
        }

        public bool Evaluate() {
            if (!isInt)
                return !String.IsNullOrEmpty(sValue());
            return IntValue() != 0;
        }

        public long IntValue() {
            if (isInt) {
                // IndexOf gives -1 and Contains gives 0 when either string is null; Length of a
                // null string is 0.
                var s = ex.sValue();
                var s2 = arg2?.sValue();
                switch (strFunction) {
                    case StringFunctions.Length:
                        return s == null ? 0 : s.Length;
                    case StringFunctions.IndexOf:
                        return (s == null || s2 == null) ? -1 : s.IndexOf(s2);
                    case StringFunctions.Contains:
                        return (s != null && s2 != null) ? (s.Contains(s2) ? 1 : 0) : 0;
                }
            }
            // String-valued functions reach here and their text result is parsed as an integer.
            return NumberConvert.ToInt(sValue());
        }

        public string sValue() {
            var s = ex.sValue();
            if (s == null)
                return null;

            switch (strFunction) {
                case StringFunctions.SubStr:
                    if (arg2 == null)
                        return s;
                    // Substring from a zero-based start, e.g. "hello" with 2 gives "llo"; a start
                    // outside 0..Length-1, such as 5, gives null.
                    var start = (int)arg2.IntValue();
                    if (start >= 0 && start < s.Length)
                        return s.Substring(start);
                    return null;
                case StringFunctions.Remove:
                    if (arg2 == null)
                        return s;
                    // Keeps only the characters before start, e.g. "hello" with 2 gives "he"; the
                    // same range check applies.
                    start = (int)arg2.IntValue();
                    if (start >= 0 && start < s.Length)
                        return s.Remove(start);
                    return null;
                case StringFunctions.RemoveString:
                    // Removes every occurrence of arg2; a null or empty argument returns the input
                    // unchanged.
                    var s2 = arg2?.sValue();
                    if (!String.IsNullOrEmpty(s2))
                        return s.Replace(s2, "");
                    return s;
                case StringFunctions.ToLower:
                    return s.ToLower();
                case StringFunctions.ToUpper:
                    return s.ToUpper();
            }
            // Functions not handled in this switch yield null.
            return null;
        }
    }

    /// <summary>
    /// Math function node; the result is integral or double depending on the argument types.
    /// </summary>
    public class expressionMath : expressionString, expression
    {
        readonly MathFunctions mathFunction;
        readonly bool isInt;
        public expressionMath(int mathFunction, expression ex, expression arg2) : base("Math", Enum.GetName(typeof(MathFunctions), mathFunction)) {
            this.mathFunction = (MathFunctions)mathFunction;
            this.ex = ex;
            this.arg2 = arg2;
            _offset = -1;
            // Integer mode is fixed at construction: ex must be Int, and arg2 must be absent or
            // Int too.
            isInt = ex.expType == ValueType.Int && (arg2 == null || arg2.expType == ValueType.Int);
        }

        public ValueType expType { get { return isInt ? ValueType.Int : ValueType.Double; } }

        public string sValue() {
            return Convert.ToString(Value());
        }

        public DateTime dValue() {
            return expressionLocals.Long2Date(Value());
        }

        public long IntValue() {
            if (isInt) {
                var d = ex.IntValue();
                // A missing arg2 counts as 0, so Min and Max compare against zero.
                long d2 = 0;
                if (arg2 != null)
                    d2 = arg2.IntValue();
                switch (mathFunction) {
                    case MathFunctions.Min: return Math.Min(d, d2);
                    case MathFunctions.Max: return Math.Max(d, d2);
                    case MathFunctions.Abs: return Math.Abs(d);
                    // Truncate and Round leave an integer unchanged, and Fraction of an integer is
                    // 0.
                    case MathFunctions.Truncate: return d;
                    case MathFunctions.Fraction: return 0;
                    case MathFunctions.Sign: return d>0 ? 1 : d==0 ? 0 : -1;
                    case MathFunctions.Round: return d;
                    case MathFunctions.Square: return d*d;
                }
            }
            // Functions without an integer case, such as Sqrt or Power, and all non-integer nodes
            // use the double result truncated toward zero.
            return (long)Value();
        }

        /// <summary>
        /// Rounds toward zero, e.g. 2.7 gives 2 and -2.7 gives -2.
        /// </summary>
        static double Truncate(double d) {
            if (d > 0)
                return Math.Floor(d);
            return Math.Ceiling(d);
        }

        public bool Evaluate() {
            if (!isInt)
                return (Value() != 0);
            return IntValue() != 0;
        }

        public double Value() {
            var d = ex.Value();
            double d2 = 0;
            if (arg2 != null)
                d2 = arg2.Value();
            switch (mathFunction) {
                case MathFunctions.Min: return Math.Min(d, d2);
                case MathFunctions.Max: return Math.Max(d, d2);
                case MathFunctions.Abs: return Math.Abs(d);
                case MathFunctions.Ceiling: return Math.Ceiling(d);
                case MathFunctions.Floor: return Math.Floor(d);
                case MathFunctions.Truncate: return Truncate(d);
                // The fractional part keeps the sign of d, e.g. -2.7 gives -0.7.
                case MathFunctions.Fraction: return d - Truncate(d);
                case MathFunctions.Sign: return d > 0 ? 1 : d==0 ? 0 : -1;
                case MathFunctions.Cos: return Math.Cos(d);
                case MathFunctions.Cosh: return Math.Cosh(d);
                case MathFunctions.Sin: return Math.Sin(d);
                case MathFunctions.Sinh: return Math.Sinh(d);
                case MathFunctions.Tan: return Math.Tan(d);
                case MathFunctions.Tanh: return Math.Tanh(d);
                // With two arguments this is Atan2(d, d2), the angle of the point (d2, d).
                case MathFunctions.Atan: return arg2 == null ? Math.Atan(d) : Math.Atan2(d,d2);
                // arg2 gives the number of decimal places, 0 when missing; Math.Round rounds
                // midpoints to even, so 2.5 gives 2.
                case MathFunctions.Round: return Math.Round(d, (int)d2);
                case MathFunctions.Square: return d * d;
                case MathFunctions.Sqrt: return Math.Sqrt(d);
                case MathFunctions.Exp: return Math.Exp(d);
                // With two arguments arg2 is the logarithm base.
                case MathFunctions.Log: return arg2 == null ? Math.Log(d) : Math.Log(d, d2);
                case MathFunctions.Exp10: return Math.Pow(10, d);
                case MathFunctions.Log10: return Math.Log10(d);
                case MathFunctions.Power: return Math.Pow(d, d2);
            }
            return 0;
        }
    }

    /// <summary>
    /// Debug Log node that passes the value of ex through unchanged.
    /// </summary>
    public class expressionDebug : expressionString, expression
    {
        public expressionDebug(expression ex, expression arg2) : base("Debug", "Log") {
            this.ex = ex;
            this.arg2 = arg2;
            _offset = -1;
        }
        public ValueType expType { get { return ValueType.Double; } }
        public string sValue() {
            return Convert.ToString(Value());
        }

        public DateTime dValue() {
            return Convert.ToDateTime(Value());
        }

        public long IntValue() {
            return (long)Value();
        }
        public bool Evaluate() {
            return (Value() != 0);
        }
        /// <summary>
        /// arg2 is evaluated for its effects and its result discarded; the node's value is always
        /// that of ex.
        /// </summary>
        public double Value() {
            var ret = ex.Value();
            if (arg2 != null)
                arg2.Value();
            return ret;
        }
    }
}
