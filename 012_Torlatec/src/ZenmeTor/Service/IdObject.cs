/*
 * Hands out shared boxed objects for common primitive values, so boxing the same small number,
 * bool, zero or minimum date returns one reference instead of a new allocation. Init fills the
 * tables once. Each get overload then picks from them by range and otherwise boxes the value
 * afresh. The get0Null overloads turn zero and null into null before the same lookup. Init must
 * have run before any get, since until then the tables and constants are null.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
namespace ZenmeTor.Service
{
    public static class IdObject
    {
        /// <summary>
        /// Don't use this for normal dataobjects.
        /// Provides cached objects() from byte,short,int,long and allows to get same reference for current valid objects
        /// These objects are not stored in cache, and can be used for wrong dataobjects. so be careful, usage is only for dataobjects/classes dervived from TorlatecStreamableEntity / TorlatecBaseEntity 
        /// </summary>
        public static object BoolTrue, BoolFalse;
        /// <summary>
        /// Indexed by the value itself: ByteIds covers 0..255, and the other three cover 0..100.
        /// </summary>
        public static object[] longIds, ByteIds, ShortIds, IntIds;
        public static object float0, double0, date0;
        /// <summary>
        /// Exclusive upper bound of the short, int and long tables: get(42) returns the shared
        /// IntIds[42], while get(101) boxes a new object on each call.
        /// </summary>
        const int length = 101;
        public static char[] SemicolonArr;

        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void Init()
        {
            // Init runs one thread at a time and SemicolonArr is assigned last, so a second Init
            // returns at once and only after the tables are built.
            if (Volatile.Read(ref SemicolonArr) != null)
                return;
            BoolFalse = false;
            BoolTrue = true;
            float0 = (float)0;
            double0 = (double)0;
            date0=DateTime.MinValue;

            ByteIds = new object[256];
            ShortIds = new object[length];
            IntIds = new object[length];
            longIds = new object[length];
            // The pre-decrement in the loop test counts i down from 255 to 0, so every byte gets
            // an entry and the smaller tables are filled while i is 100 or less.
            int i = 256;
            while ((i = i - 1) >= 0)
            {
                ByteIds[i] = (byte)i;
                if (i < length)
                {
                    ShortIds[i] = (short)i;
                    IntIds[i] = i;
                    longIds[i] = (long)i;
                }
            }
            // The volatile write comes after all the tables are filled, so a thread that reads it
            // as non-null also sees the filled tables.
            Volatile.Write(ref SemicolonArr, new char[] { ';' });
        }

        public static object get(byte? Id)
        {
            // A null byte? yields null; any value 0..255 is always present in the table.
            if (Id.HasValue)
                return ByteIds[Id.Value];
            return null;
        }

        /// <summary>
        /// Zero and null both map to null; any other value goes through the matching get, e.g.
        /// get0Null(7L) returns the cached boxed long 7.
        /// </summary>
        public static object get0Null(long Id) { return Id == 0 ? null : get(Id); }
        public static object get0Null(long? Id) { return Id.HasValue ? get0Null(Id.Value) : null; }
        public static object get0Null(int? Id) { return Id.HasValue ? get0Null(Id.Value) : null; }
        public static object get0Null(int Id) { return Id == 0 ? null : get(Id); }
        public static object get0Null(short? Id) { return Id.HasValue ? get0Null(Id.Value) : null; }
        public static object get0Null(short Id) { return Id == 0 ? null : get(Id); }
        public static object get0Null(byte? Id) { return Id.HasValue ? get0Null(Id.Value) : null; }
        public static object get0Null(byte Id) { return Id == 0 ? null : get(Id); }

        public static object get(short? Id)
        {
            if (Id.HasValue)
                return get(Id.Value);
            return null;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static object get(byte Id)
        {
            return ByteIds[Id];
        }

        public static object get(short Id)
        {
            // Negative values and values over 100 fall outside the table and are boxed fresh, so
            // reference equality only holds for 0..100.
            if (Id >= 0 && Id < length)
                return ShortIds[Id];
            return Id;
        }

        public static object get(int? Id)
        {
            if (Id.HasValue)
                return get(Id.Value);
            return null;
        }

        public static object get(int Id)
        {
            if (Id >= 0 && Id < length)
                return IntIds[Id];
            return Id;
        }


        public static object get(long? Id)
        {
            if (Id.HasValue)
                return get(Id.Value);
            return null;
        }

        public static object get(long Id)
        {
            if (Id >= 0 && Id < length)
                return longIds[Id];
            return Id;
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static object get(object x)
        {
            return x;
        }

        public static object get(bool Id)
        {
            if (Id == false)
                return BoolFalse;
            return BoolTrue;
        }

        public static object get(float f)
        {
            // -0.0f compares equal to 0, so it also returns the shared positive zero; NaN never
            // equals 0 and is boxed fresh.
            if (f == 0)
                return float0;
            return f;
        }
        public static object get(double d)
        {
            if (d == 0)
                return double0;
            return d;
        }

        public static object get(DateTime d)
        {
            // DateTime equality compares ticks only, so MinValue of any Kind returns the shared
            // date0.
            if (d == DateTime.MinValue)
                return date0;
            return d;
        }
    }
}
