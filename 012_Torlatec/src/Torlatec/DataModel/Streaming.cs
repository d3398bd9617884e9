/*
 * Thin static wrappers that saveFields and loadFields methods call by simple name. Each one
 * forwards to StreamingManager, the CustomWriter or the Unistream, so the byte format is decided
 * there and not here. The GetValueOrDefault and HasValue overloads let the same call compile on
 * nullable, plain value and string fields. Readers whose names differ only by Null, 16 or 32 run
 * the same underlying read. The readBytes pair can hand back the caller's array when the bytes
 * read are unchanged.
 */
using System;
using System.Collections.Generic;
using Torlatec.Common;
using Torlatec.Common.Utility;

namespace Torlatec.DataModel
{
    /// <summary>
    /// The field helpers of saveFields/loadFields. Each one goes to the StreamingManager helper or
    /// reader method of the same encoding, so a value written by one is read back by its pair: the
    /// "Null", "16" and "32" readers read what the plain writers wrote, and give the default
    /// (0, MinValue) where the value was null.
    /// </summary>
    public static class Streaming
    {
        /// <summary>
        /// Inside, v.GetValueOrDefault() binds to the Nullable&lt;T&gt; instance method, which wins
        /// over extensions, so there is no recursion; null gives default(T).
        /// </summary>
        public static T GetValueOrDefault<T>(this T? v) where T : struct { return v.GetValueOrDefault(); }
        /// <summary>
        /// For a plain struct the value is returned as it is, so a call compiles whether the field
        /// is nullable or not.
        /// </summary>
        public static T GetValueOrDefault<T>(this T v) where T : struct { return v; }
        public static string GetValueOrDefault(this string v) { return v; }
        public static bool HasValue<T>(T? v) where T : struct { return v.HasValue; }
        /// <summary>
        /// A non-nullable value counts as set only when it differs from its default: for an int, 0
        /// gives false and 5 gives true; for a DateTime, DateTime.MinValue gives false.
        /// </summary>
        public static bool HasValue<T>(T v) where T : struct { return !EqualityComparer<T>.Default.Equals(v, default(T)); }
        public static bool HasValue(string v) { return Util.HasValue(v); }
        public static bool HasDecimals(this double v) { return StreamingManager.HasDecimals(v); }
        public static bool HasDecimals(this double? v) { return StreamingManager.HasDecimals(v); }

        public static void writeString(string s, CustomWriter w) { StreamingManager.writeString(s, w); }
        public static void writeNum(long v, CustomWriter w) { StreamingManager.writeNum(v, w); }
        /// <summary>
        /// The double overload goes to writeDouble rather than writeNum, so the field's static type
        /// picks the encoding; an int field binds to the long overload.
        /// </summary>
        public static void writeNum(double v, CustomWriter w) { StreamingManager.writeDouble(v, w); }
        /// <summary>
        /// A byte goes as one byte, as readByteNull reads it back.
        /// </summary>
        public static void writeNum(byte v, CustomWriter w) { w.writeByte(v); }
        public static void writeMoney(double v, CustomWriter w) { StreamingManager.writeMoney(v, w); }
        /// <summary>
        /// A null money value is written as 0, so it reads back as 0 rather than null.
        /// </summary>
        public static void writeMoney(double? v, CustomWriter w) { StreamingManager.writeMoney(v.GetValueOrDefault(), w); }
        /// <summary>
        /// The plain DateTime converts to DateTime? and goes through the same writeSmallDateNull as
        /// the nullable overload.
        /// </summary>
        public static void writeSmallDate(DateTime d, CustomWriter w) { StreamingManager.writeSmallDateNull(d, w); }
        public static void writeSmallDate(DateTime? d, CustomWriter w) { StreamingManager.writeSmallDateNull(d, w); }
        public static void writeSmallDateTime(this DateTime d, CustomWriter w) { StreamingManager.writeSmallDateTime(d, w); }
        public static void writeSmallDateTime(this DateTime? d, CustomWriter w) { StreamingManager.writeSmallDateTime(d, w); }
        public static void writeShortId(this short v, CustomWriter w) { StreamingManager.writeShortId(v, w); }
        public static void writeBytes(this byte[] b, Unistream w) { StreamingManager.writeBytes(b, w); }
        public static void writeBytes(this Unistream b, Unistream w) { StreamingManager.writeBytes(b, w); }
        /// <summary>
        /// Clamps before writing: v 300 with max 255 writes 255, and a value at or under max goes
        /// out unchanged. The byte overload below works the same way.
        /// </summary>
        public static void writeMaxVal(long v, long max, CustomWriter w) { w.writeNum(Math.Min(v, max)); }
        public static void writeMaxVal(byte v, byte max, CustomWriter w) { w.writeByte(Math.Min(v, max)); }

        public static string ReadKeyStr(CustomReader r, Type table) { return r.ReadKeyStr(table); }
        public static string readString(Unistream r) { return r.readString(); }
        public static string readString(Unistream r, int MaxLength) { return r.readString(MaxLength); }
        public static string readString(Unistream r, string org) { return r.readString(org); }
        public static string readString(Unistream r, string org, int MaxLength) { return r.readString(org, MaxLength); }
        public static string readStringClientOrg(Unistream r, string org, int MaxLength) { return r.readString(org, MaxLength); }
        public static byte readByte(Unistream r) { return r.readByte(); }
        public static byte readByteNull(Unistream r) { return r.readByte(); }
        /// <summary>
        /// These narrow the long returned by readNum with a cast to short or int; the 64 form
        /// returns it as it is.
        /// </summary>
        public static short readNum16Null(Unistream r) { return (short)r.readNum(); }
        public static int readNum32Null(Unistream r) { return (int)r.readNum(); }
        public static long readNum64Null(Unistream r) { return r.readNum(); }
        public static short readShortIdNull(CustomReader r) { return StreamingManager.readShortId(r); }
        public static double readDoubleNull(CustomReader r) { return StreamingManager.readDouble(r); }
        public static float readNumFloatNull(CustomReader r) { return (float)StreamingManager.readDouble(r); }
        public static double readMoney(CustomReader r) { return StreamingManager.readMoney(r); }
        /// <summary>
        /// The money value is divided after it is read: a read of 12.5 with Divisor 10 returns
        /// 1.25.
        /// </summary>
        public static double readMoney(CustomReader r, double Divisor) { return StreamingManager.readMoney(r) / Divisor; }
        public static double readMoney16(CustomReader r) { return StreamingManager.readMoney(r); }
        public static double readMoney32(CustomReader r) { return StreamingManager.readMoney(r); }
        public static double readMoneyNull(CustomReader r) { return StreamingManager.readMoney(r); }
        public static double readMoney16Null(CustomReader r) { return StreamingManager.readMoney(r); }
        public static double readMoney32Null(CustomReader r) { return StreamingManager.readMoney(r); }
        public static DateTime readSmallDate(Unistream r) { return StreamingManager.readSmallDate(r); }
        public static DateTime readSmallDateNull(Unistream r) { return StreamingManager.readSmallDate(r); }
        public static DateTime readSmallDateTime(CustomReader r) { return StreamingManager.readSmallDateTime(r); }
        public static DateTime readSmallDateTimeNull(CustomReader r) { return StreamingManager.readSmallDateTime(r); }
        public static byte[] readBytes(Unistream r) { return StreamingManager.readBytes(r); }
        /// <summary>
        /// Same as the overload below, with its out flag dropped.
        /// </summary>
        public static byte[] readBytes(byte[] org, Unistream r) { return readBytes(org, r, out _); }

        /// <summary>
        /// same tells whether the bytes read equal org; org itself is then returned.
        /// </summary>
        public static byte[] readBytes(byte[] org, Unistream r, out bool same)
        {
            var b = StreamingManager.readBytes(r);
            // On a match, returning org lets the caller's field keep the same array instance;
            // otherwise the newly read array b is returned.
            same = StreamingManager.equal(b, org);
            return same ? org : b;
        }
    }

    /// <summary>
    /// The value-first forms (d.writeMoney(w), date.writeSmallDate(w)); they are kept apart from
    /// Streaming because "using static Streaming" callers use its plain forms by simple name.
    /// </summary>
    public static class StreamingExtensions
    {
        /// <summary>
        /// Each forwards to Streaming, so the value-first and plain forms write the same bytes.
        /// </summary>
        public static void writeMoney(this double v, CustomWriter w) { Streaming.writeMoney(v, w); }
        public static void writeSmallDate(this DateTime d, CustomWriter w) { Streaming.writeSmallDate(d, w); }
    }
}
