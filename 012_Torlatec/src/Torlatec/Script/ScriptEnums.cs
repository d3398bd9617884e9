namespace Torlatec.Script
{
    /// <summary>
    /// Order matters: compareExpression treats every operator from EQ upward as a value operator,
    /// and AND, OR and XOR below it as logical ones; parser.oprStr is indexed by these values.
    /// </summary>
    public enum Operator { AND, OR, XOR, EQ, NE, GT, GE, LT, LE, ADD, SUB, MULT, DIV, MODULUS }

    public enum ValueType : byte { Int, Double, String, Date }

    public enum JumpType : byte { Break, Continue, Return }

    public enum MathFunctions { Min, Max, Abs, Ceiling, Floor, Truncate, Fraction, Sign, Cos, Cosh, Sin, Sinh, Tan, Tanh, Atan, Round, Square, Sqrt, Exp, Log, Exp10, Log10, Power }

    public enum DateFunctions { SecondOfDay, SecondOfYear, MinuteOfDay, Day, Month, Year, Hour, Minute, DayOfYear, DayOfWeek }

    /// <summary>
    /// The functions up to Contains give an integer, the ones after it a string
    /// (expressionStringMethods relies on this order).
    /// </summary>
    public enum StringFunctions { Length, IndexOf, Contains, SubStr, Remove, RemoveString, ToLower, ToUpper }

    public enum SystemFunctions { Decimals, Today }
}
