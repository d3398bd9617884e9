namespace Torlatec.Common
{
    public static class IntValue
    {
        /// <summary>
        /// Sets (on) or clears the bits of mask in flags.
        /// </summary>
        public static byte ChangeValueBits(byte flags, byte mask, bool on) { return (byte)(on ? flags | mask : flags & ~mask); }

        /// <summary>
        /// Replaces the bits of mask in flags with those of value, e.g. a two-bit field.
        /// </summary>
        public static byte ChangeValueBits(byte flags, byte mask, byte value) { return (byte)((flags & ~mask) | (value & mask)); }
    }

    public static class BaseDataModel
    {
        /// <summary>
        /// The type of a user-defined field as TableField stores it: the CustomTypeCode numbers,
        /// with Pointer for a row reference, Alfanumerical for a referenced row's key and Int64
        /// for CustomTypeCode.Long.
        /// </summary>
        public enum UserFieldType : byte
        {
            Empty = 0, String = 1, Boolean = 2, Integer = 3, Money = 4, Date = 5, Datetime = 6, Double = 7, Float = 8,
            Enum = 9, AppEnum = 10, Pointer = 11, EnumInt = 12, Alfanumerical = 13, Int64 = 14,
        }
    }

    public static class HelperClasses
    {
        /// <summary>
        /// The part a property plays for the reporting tools: the row id or an attachment flag.
        /// </summary>
        public enum REPORTINGTYPE { None, RecordId, HasNotes, HasDocs }
    }
}
