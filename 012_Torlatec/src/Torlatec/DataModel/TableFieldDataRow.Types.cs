namespace Torlatec.DataModel
{
    public partial class TableFieldDataRow
    {
        /// <summary>
        /// Field type of a TableField (its fieldtype byte). TableField.PropertyType maps 1 and 9 to
        /// string, 4 and 7 to double, 2 to bool, 5 and 6 to DateTime, 3 and 10 to long, 8 to float.
        /// Nested, so it does not clash with DataAnnotations.DataType where both are imported.
        /// </summary>
        public static class DataType
        {
            public const byte String = 1, Bool = 2, Integer = 3, Money = 4, Date = 5, DateTime = 6, Amount = 7,
                Float = 8, Enum = 9, Int = 10;
        }

        /// <summary>
        /// Tag before each packed user-field value (0 is null). The tags share DataType's numbers, so
        /// a value whose tag equals its field's type needs no conversion; Ref, EnumInt and
        /// RefString follow as 11 to 13.
        /// </summary>
        public static class StreamingType
        {
            public const byte String = 1, TrueFlag = 2, Integer = 3, Money = 4, Date = 5, DateTime = 6, Amount = 7,
                Float = 8, Enum = 9, Int = 10, Ref = 11, EnumInt = 12, RefString = 13;
        }
    }
}
