/*
 * Holds one script variable: a name, a value type, one scalar slot per type and, once declared as
 * an array, a sparse store for that type. Array elements live in 128-slot chunks keyed by index >>
 * 7, so only ranges that are written take memory, and unwritten elements read as the type's
 * default. The value accessors convert the scalar between int, double, string and date, using
 * seconds since 1900-01-01 as the numeric form of a date. The Set methods assign to, add to or
 * subtract from one element.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common.Utility;

namespace Torlatec.Script
{
    public class expressionLocals {
		public readonly string Name;
		/// <summary>
		/// Selects which scalar field and which array dictionary the accessors use; it is public
		/// and settable.
		/// </summary>
		public ValueType type;
		public long intValue;
		public double DblValue;
		public string strValue;
		public DateTime dateValue;

        /// <summary>
        /// DeclareAsArray creates at most one of these four dictionaries, the one matching type,
        /// and the others stay null.
        /// </summary>
        public Dictionary<long, double[]> AValue;
        public Dictionary<long, long[]> IValue;
        public Dictionary<long, string[]> sAValue;
        public Dictionary<long, DateTime[]> dAValue;

        internal static long Date2Long(DateTime d) {
            // Dates before 1900-01-01 give negative seconds; 1900-01-02 gives 86400.
            return (long)(d - new DateTime(1900, 1, 1)).TotalSeconds;
        }

        internal static DateTime Long2Date(long num) {
            // Zero and negative seconds map to DateTime.MinValue, so 1900-01-01 itself does not
            // round-trip through Date2Long.
            if (num <= 0)
                return DateTime.MinValue;
            return new DateTime(1900, 1, 1).AddSeconds(num);
        }

        /// <summary>
        /// The double overload keeps fractional seconds.
        /// </summary>
        internal static DateTime Long2Date(double num) {
            if (num <= 0)
                return DateTime.MinValue;
            return new DateTime(1900, 1, 1).AddSeconds(num);
        }
        public long IntValue() {
            switch (type) {
                case ValueType.Double:
                    return (long)DblValue;
                case ValueType.Int:
                    return intValue;
                case ValueType.String:
                    return NumberConvert.ToInt(strValue);
                case ValueType.Date:
                    return Date2Long(dateValue);

            }
            return 0;
        }

        public double Value() {
            switch (type) {
                case ValueType.Double:
                    return DblValue;
                case ValueType.Int:
                    return intValue;
                case ValueType.String:
                    return NumberConvert.ToDouble(strValue);
                case ValueType.Date:
                    return Date2Long(dateValue);
            }
            return 0;
        }

        public string sValue() {
            switch (type) {
                case ValueType.Double:
                    return Convert.ToString(DblValue);
                case ValueType.Int:
                    return NumberConvert.ToString(intValue);
                case ValueType.String:
                    return strValue;
                case ValueType.Date:
                    return Convert.ToString(dateValue);
            }
            return null;
        }

        public DateTime dValue() {
            switch (type) {
                case ValueType.Double:
                    return Long2Date(DblValue);
                case ValueType.Int:
                    return Long2Date(intValue);
                case ValueType.String:
                    return NumberConvert.ToDate(strValue);
                case ValueType.Date:
                    return dateValue;
            }
            return DateTime.MinValue;
        }

        public expressionLocals(string Name, ValueType type) {
            this.Name = Name;
            this.type = type;
        }

        /// <summary>
        /// Must run before any Set*Value call for this type, because those index the dictionary
        /// without a null check. Calling it again discards the stored elements.
        /// </summary>
        public void DeclareAsArray() {
            switch (type) {
                case ValueType.Int:
                    IValue = new Dictionary<long, long[]>();
                    break;
                case ValueType.Double:
                    AValue = new Dictionary<long, double[]>();
                    break;
                case ValueType.String:
                    sAValue = new Dictionary<long, string[]>();
                    break;
                case ValueType.Date:
                    dAValue = new Dictionary<long, DateTime[]>();
                    break;
            }
        }
        /// <summary>
        /// Resets the scalars and zeroes every allocated chunk while keeping the chunks. The
        /// else-if chain clears only the first non-null dictionary, in the order double, string,
        /// int, date.
        /// </summary>
        public void Clear() {
            DblValue = 0d;
            intValue = 0;
            dateValue = DateTime.MinValue;
            strValue = null;
            if (AValue != null) {
                foreach (var arr in AValue.Values)
                    Array.Clear(arr, 0, arr.Length);
            }
            else if (sAValue != null) {
                foreach (var arr in sAValue.Values)
                    Array.Clear(arr, 0, arr.Length);
            }
            else if (IValue != null) {
                foreach (var arr in IValue.Values)
                    Array.Clear(arr, 0, arr.Length);
            }
            else if (dAValue != null) {
                foreach (var arr in dAValue.Values)
                    Array.Clear(arr, 0, arr.Length);
            }
        }
        /// <summary>
        /// True only when a double or an int array store exists.
        /// </summary>
        public bool IsArray { get { return AValue != null || IValue != null; } }

        public string GetsAValue(long index) {
            // Index split example: 300 goes to chunk 2 (300 >> 7) at slot 44 (300 & 127). -1 goes
            // to chunk -1 at slot 127, so negative indexes map to slots too.
            long idx = index >> 7;
            int sidx = (int)(index & 127);
            string[] arr;
            // A missing chunk or an undeclared array reads as null instead of throwing.
            if (sAValue != null && sAValue.TryGetValue(idx, out arr))
                return arr[sidx];
            else
                return null;
        }
        public DateTime GetdAValue(long index) {
            long idx = index >> 7;
            int sidx = (int)(index & 127);
            DateTime[] arr;
            if (dAValue != null && dAValue.TryGetValue(idx, out arr))
                return arr[sidx];
            else
                return DateTime.MinValue;
        }
        public double GetAValue(long index) {
            long idx = index >> 7;
            int sidx = (int)(index & 127);
            double[] arr;
            if (AValue != null && AValue.TryGetValue(idx, out arr))
                return arr[sidx];
            else
                return 0d;
        }
        public long GetIValue(long index) {
            long idx = index >> 7;
            int sidx = (int)(index & 127);
            long[] arr;
            if (IValue != null && IValue.TryGetValue(idx, out arr))
                return arr[sidx];
            else
                return 0;
        }

        /// <summary>
        /// Direction 0 stores and returns the value. Any other direction leaves the element
        /// unchanged and returns DateTime.MinValue, though a missing chunk is still allocated.
        /// </summary>
        public DateTime SetdAValue(long index, int direction, expression right) {
            DateTime value = DateTime.MinValue;
            // A null right operand stores the default value.
            if (right != null)
                value = right.dValue();

            long idx = index >> 7;
            int sidx = (int)(index & 127);
            DateTime[] arr;
            if (!dAValue.TryGetValue(idx, out arr)) {
                arr = new DateTime[128];
                dAValue.Add(idx, arr);
            }
            if (direction == 0)
                return arr[sidx] = value;
            return DateTime.MinValue;
        }

        public string SetsAValue(long index, int direction, expression right) {
            string value = null;
            if (right != null)
                value = right.sValue();

            long idx = index >> 7;
            int sidx = (int)(index & 127);
            string[] arr;
            if (!sAValue.TryGetValue(idx, out arr)) {
                // Storing null into a missing chunk is skipped, since unwritten slots already read
                // as null.
                if (value == null && direction == 0)
                    return null;
                arr = new string[128];
                sAValue.Add(idx, arr);
            }
            if (direction == 0)
                return arr[sidx] = value;
            return null;
        }

        /// <summary>
        /// Direction 0 assigns, 1 adds, and any other value subtracts. With a null right operand,
        /// add and subtract act as post-increment and post-decrement and return the old value.
        /// Example: for a slot holding 5 with direction 1, a null right returns 5 and leaves 6, and
        /// a right yielding 3 returns 8.
        /// </summary>
        public double SetAValue(long index, int direction, expression right) {
            double value = 0d;
            if (right != null)
                value = right.Value();

            long idx = index >> 7;
            int sidx = (int)(index & 127);
            double[] arr;
            // Writing 0 into a missing chunk allocates nothing, because unwritten slots already
            // read 0. Increments and decrements always allocate.
            if (!AValue.TryGetValue(idx, out arr)) {
                if (value == 0 && direction == 0)
                    return 0;
                arr = new double[128];
                AValue.Add(idx, arr);
            }
            double ret;
            if (direction == 0) {
                arr[sidx] = ret = value;
                return ret;
            }
            if (direction == 1) {
                if (right == null)
                    return arr[sidx]++;
                return arr[sidx] = ret = arr[sidx] + value;
            }
            if (right == null)
                return arr[sidx]--;
            return arr[sidx] = ret = arr[sidx] - value;
        }

        /// <summary>
        /// Same rules as SetAValue, applied to long elements.
        /// </summary>
        public long SetIValue(long index, int direction, expression right) {
            long value = 0;
            if (right != null)
                value = right.IntValue();

            long idx = index >> 7;
            int sidx = (int)(index & 127);
            long[] arr;
            if (!IValue.TryGetValue(idx, out arr)) {
                if (value == 0 && direction == 0)
                    return 0;
                arr = new long[128];
                IValue.Add(idx, arr);
            }
            long ret;
            if (direction == 0) {
                arr[sidx] = ret = value;
                return ret;
            }
            if (direction == 1) {
                if (right == null)
                    return arr[sidx]++;
                return arr[sidx] = ret = arr[sidx] + value;
            }
            if (right == null)
                return arr[sidx]--;
            return arr[sidx] = ret = arr[sidx] - value;
        }
    }
}
