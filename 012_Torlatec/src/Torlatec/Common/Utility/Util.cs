/*
 * Static and extension helpers for ordinal string equality, integer list search,
 * default-means-missing tests, null conversions, null-tolerant hash codes, EAN check-digit
 * validation and "text (value)" formatting. The HasValue, ValueNull and Value families share one
 * convention: zero, false, Guid.Empty and DateTime.MinValue stand for a missing value. ValueNull
 * turns those into null, and Value turns a null nullable back into them. No member keeps state,
 * and apart from that convention the helpers do not depend on one another.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace Torlatec.Common.Utility
{
    public static class Util
    {
        /// <summary>
        /// Compares character by character with no culture or case rules, so it matches ordinal
        /// equality. Two nulls are equal, and null against non-null is not. A length mismatch ends
        /// the test before any character is read. For example, "abc" and "abd" pass the length test
        /// and fail at index 2.
        /// </summary>
        public static bool Equal(this string s1, string s2)
        {
            if (s1 == null)
                return s2 == null;

            if (s2 == null || s2.Length != s1.Length)
                return false;

            // If both references point to the same string object, the loop is skipped, since it
            // could not find a difference.
            if ((object) s1 != (object) s2)
            {
                for (int Index = 0; Index < s1.Length; Index++)
                    if (s1[Index] != s2[Index])
                        return false;
            }

            return true;
        }

        /// <summary>
        /// Does a linear scan that reads Count once and indexes directly, so cost grows with list
        /// length. A null list throws when Count is read.
        /// </summary>
        public static bool Contains(List<int> lst, int item)
        {
            int count = lst.Count;
            for (int i = 0; i < count; i++)
                if (lst[i] == item) 
                    return true;
            return false;
        }

        /// <summary>
        /// For non-nullable types, the default-like value counts as no value: empty string,
        /// Guid.Empty, DateTime.MinValue or zero. For nullable types only null counts as missing,
        /// so an int? holding 0 still has a value.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this string val) { return !string.IsNullOrEmpty(val); }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this Guid? val) { return val != null; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this Guid val) { return val != Guid.Empty; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this DateTime val) { return val != DateTime.MinValue; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this DateTime? val) { return val != null; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this double val) { return val != 0d; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this float val) { return val != 0d; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this long val) { return val != 0; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this int val) { return val != 0; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this short val) { return val != 0; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this byte val) { return val != 0; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this double? val) { return val != null; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this float? val) { return val != null; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this long? val) { return val != null; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this int? val) { return val != null; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this short? val) { return val != null; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool HasValue(this byte? val) { return val != null; }

        /// <summary>
        /// The reverse mapping for nullable fields: false, zero, Guid.Empty and DateTime.MinValue
        /// become null, and every other value is wrapped unchanged. For example, ValueNull(0) is
        /// null and ValueNull(5) is 5.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool? ValueNull(bool val) { return val == false ? null : (bool?)val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static byte? ValueNull(byte val) { return val == 0 ? null : (byte?)val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static short? ValueNull(short val) { return val == 0 ? null : (short?)val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static int? ValueNull(int val) { return val == 0 ? null : (int?)val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static long? ValueNull(long val) { return val == 0 ? null : (long?)val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static double? ValueNull(double val) { return val == 0 ? null : (double?)val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static float? ValueNull(float val) { return val == 0 ? null : (float?)val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static DateTime? ValueNull(DateTime val) { return val == DateTime.MinValue ? null : (DateTime?)val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static Guid? ValueNull(Guid val) { return val == Guid.Empty ? null : (Guid?)val; }
        /// <summary>
        /// String counterpart of ValueNull: null and empty both become null, and anything else,
        /// including whitespace, is returned as is.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static string NotEmptyValue(string val) { return val == null || val.Length == 0 ? null : val;  }

        /// <summary>
        /// The Value overloads undo ValueNull: a null nullable becomes the type's missing marker
        /// (0, false, Guid.Empty or DateTime.MinValue). The non-nullable overloads return their
        /// input, so callers can apply Value to either kind of field. The string overload returns
        /// null unchanged rather than an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static string Value(string val) { return val == null ? null : val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static Guid Value(Guid? val) { return val == null ? Guid.Empty : val.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool Value(bool? val) { return val == null ? false : val.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static bool Value(bool val) { return val; }

        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static double Value(double val) { return val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static double Value(double? val) { return val == null ? 0d : val.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static float Value(float val) { return val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static float Value(float? val) { return val == null ? 0f : val.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static long Value(long? val) { return val == null ? 0L : val.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static int Value(int? val) { return val == null ? 0 : val.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static short Value(short? val) { return val == null ? (short)0 : val.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static byte Value(byte? val) { return val == null ? (byte)0 : val.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static long Value(long val) { return val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static int Value(int val) { return val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static short Value(short val) { return val; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static byte Value(byte val) { return val; }

        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static DateTime Value(DateTime? val) { return val == null ? DateTime.MinValue : val.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static DateTime Value(DateTime val) => val;

        /// <summary>
        /// Null always hashes to 1. The int, short and byte overloads shift the value up by one, so
        /// 0 hashes to 1. The nullable overloads return the value unshifted, so for int? both null
        /// and 1 hash to 1. Equal inputs to the same overload still give equal codes.
        /// </summary>
        public static int GetHashCode(string s) { return s == null ? 1 : s.GetHashCode(); }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static int GetHashCode(int s) { return s + 1; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static int GetHashCode(short s) { return s + 1; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static int GetHashCode(byte s) { return s + 1; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static int GetHashCode(int? s) { return s == null ? 1 : s.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static int GetHashCode(short? s) { return s == null ? 1 : s.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static int GetHashCode(byte? s) { return s == null ? 1 : s.Value; }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static int GetHashCode(DateTime s) { return s.GetHashCode(); }
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static int GetHashCode(Guid s) { return s.GetHashCode(); }

        /// <summary>
        /// Returns Type.Name, the name without its namespace. A null type throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)] public static string ClassName(Type t) { return t.Name; }


        /// <summary>
        /// Check if code is a valid EAN number.
        /// </summary>
        public static bool IsValidEAN(string code)
        {
            // A null code is treated like an empty one, with length 0.
            int len = code?.Length ?? 0;
            switch (len)
            {
                // No code at all counts as valid, so an empty optional field passes.
                case 0: return true;
                // A 13-digit code gets a leading zero so it shares the 14-digit weighting. Without
                // the zero, the digit before the check digit would sit at odd index 11 and be
                // weighted 1 instead of 3. The goto joins the shared check below.
                case 13:
                    code = "0" + code;
                    len = 14;
                    goto case 8;
                case 8:
                case 12:
                case 14:
                    // len now points at the last character, the check digit, and also equals the
                    // number of data digits summed.
                    len--;
                    // Subtracting 48, the code of '0', turns the character into its digit. A
                    // non-digit here gives a value outside 0 to 9, which the computed check digit
                    // can never equal, so the method returns false.
                    var cd = code[len] - 48;
                    var sum = 0;
                    for(var i = 0; i < len; i++)
                    {
                        var c = code[i];
                        if ((c < '0') || (c > '9'))
                            return false;
                        // Weights alternate 3, 1, 3, and so on from the left: an even index gives
                        // 1 + 1*2 = 3, and an odd index gives 1 + 0*2 = 1. For lengths 8, 12 and
                        // 14 the last data digit sits at an even index, so it is always weighted
                        // 3.
                        sum += (c - 48) * (1  + (1 - (i & 1)) * 2);                            
                    }
                    // The check digit is what lifts the sum to the next multiple of 10, and the
                    // outer modulo turns 10 into 0. Example with "96385074": the digits
                    // 9,6,3,8,5,0,7 weighted 3,1,3,1,3,1,3 sum to 86, and 10 - 6 = 4 matches the
                    // final digit 4.
                    return ((10 - (sum % 10)) % 10) == cd;
                default:
                    return false; // EAN-8, EAN-12, EAN-13, EAN-14 all must have length == 8, 12, 13 or 14
            }
        }

        public static string ConcatParenthesis(this string str1, long Num)
        {
            return str1 + " (" + NumberConvert.ToString(Num) + ")";
        }

        public static string ConcatParenthesis(this string str1, object obj)
        {
            // A null obj gives empty parentheses, as in "Name ()".
            return str1 + " (" + obj?.ToString() + ")";
        }

        public static string ConcatParenthesis(this string str1, string str2)
        {
            // "Items" with "5" gives "Items (5)". A null str1 or str2 adds nothing, because string
            // concatenation treats null as empty.
            return str1 + " (" + str2 + ")";
        }

        /// <summary>
        /// Lets callers reach SmallDate as Util.SmallDate.
        /// </summary>
        public class SmallDate : Torlatec.Common.Utility.SmallDate { }

        static public string GetName(System.Reflection.FieldInfo[] fields, int value)
        {
            // Casting to uint turns any negative value into a number above int.MaxValue, so one
            // comparison rejects both negative and too-large values. For example, -1 becomes
            // 4294967295 and the method returns an empty string. The value is used as a position
            // in the array, not matched against field values.
            if ((uint)value < fields.Length)
                return fields[value].Name;
            return string.Empty;
        }
    }
}
