/*
 * Wraps an int whose text forms show zero as an empty string, while comparison, equality and
 * hashing use the plain int value.
 */
using System;

namespace Torlatec.Common.Utility
{
    public struct IntNoZero : IComparable, IComparable<IntNoZero>, IEquatable<IntNoZero>, IFormattable
    {
        public int integerVal;
        public IntNoZero(int value)
        {
            integerVal = value;
        }

        public int CompareTo(object obj)
        {
            // Unboxes obj as IntNoZero, so null or any other type throws instead of comparing.
            var objIntVal = ((IntNoZero)(obj)).integerVal;
            // Returns the difference, negative when this value is smaller: 3 against 5 gives -2.
            return integerVal - objIntVal;
        }

        public int CompareTo(IntNoZero obj)
        {
            var objIntVal = obj.integerVal;
            return integerVal - objIntVal;
        }

        public bool Equals(IntNoZero obj)
        {
            return (obj.integerVal == integerVal);
        }

        public override bool Equals(object obj)
        {
            if (!(obj is IntNoZero))
                return false;

            return ((IntNoZero)(obj)).integerVal == integerVal;
        }

        public override string ToString()
        {
            // Zero gives "" and any other value its decimal text, e.g. 42 gives "42".
            return (integerVal == 0) ? string.Empty : Convert.ToString((integerVal));
        }

        public string ToString(string format, IFormatProvider fp)
        {
            return (integerVal == 0) ? string.Empty : Convert.ToString(integerVal, fp);
        }

        public override int GetHashCode()
        {
            return integerVal;
        }
    }
}
