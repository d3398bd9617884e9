/*
 * Builds expression-tree comparisons for dynamic filters. The six equality and ordering generators
 * go through Compare, which makes the two operands' types agree before applying the operator.
 * StartsWith, EndsWith and Contains go through Text, which calls the named string method on the
 * lowered field. GenerateContainsList instead calls the list's own Contains with the field.
 */
using System;
using System.Linq.Expressions;

namespace Torlatec.Common
{
    /// <summary>
    /// Builds the comparisons of DynamicWhere. Text compares ignoring case when it runs on the
    /// cache (ReadFromCache) and plainly when it becomes SQL; StartsWith, EndsWith and Contains
    /// lower the field, as the search text is lowered before it gets here.
    /// </summary>
    public static class ExpressionParser
    {
        public static Expression GenerateEqual(Expression l, Expression r, bool ReadFromCache) { return Compare(l, r, ReadFromCache, Expression.Equal); }
        public static Expression GenerateNotEqual(Expression l, Expression r, bool ReadFromCache) { return Compare(l, r, ReadFromCache, Expression.NotEqual); }
        public static Expression GenerateGreaterThan(Expression l, Expression r, bool ReadFromCache) { return Compare(l, r, ReadFromCache, Expression.GreaterThan); }
        public static Expression GenerateGreaterThanEqual(Expression l, Expression r, bool ReadFromCache) { return Compare(l, r, ReadFromCache, Expression.GreaterThanOrEqual); }
        public static Expression GenerateLessThan(Expression l, Expression r, bool ReadFromCache) { return Compare(l, r, ReadFromCache, Expression.LessThan); }
        public static Expression GenerateLessThanEqual(Expression l, Expression r, bool ReadFromCache) { return Compare(l, r, ReadFromCache, Expression.LessThanOrEqual); }
        public static Expression GenerateStartsWith(Expression l, Expression r, bool ReadFromCache) { return Text(l, r, "StartsWith"); }
        public static Expression GenerateEndsWith(Expression l, Expression r, bool ReadFromCache) { return Text(l, r, "EndsWith"); }

        public static Expression GenerateContains(Expression l, Expression r, Type PropType, bool ReadFromCache)
        {
            // A non-string field and its constant are both turned into text, so r must be a
            // ConstantExpression. For example, an int field 1234 with constant 23 becomes
            // "1234".ToLower().Contains("23"), which is true.
            if (PropType != typeof(string))
            {
                l = Expression.Call(l, typeof(object).GetMethod("ToString"));
                r = Expression.Constant(((ConstantExpression)r).Value?.ToString());
            }
            // Only a string field read from the cache gets an l != null test joined by AndAlso.
            // The test short-circuits, so a null field gives false before ToLower runs.
            var exp = Text(l, r, "Contains");
            // Unlike StartsWith and EndsWith, the caller adds no null guard for Contains.
            return ReadFromCache && PropType == typeof(string) ? Expression.AndAlso(Expression.NotEqual(l, Expression.Constant(null, typeof(string))), exp) : exp;
        }

        /// <summary>
        /// r is a constant list (List of int, short or string); the field must be in it.
        /// </summary>
        public static Expression GenerateContainsList(Expression l, Expression r)
        {
            // The list's Contains decides the element type, and a field of another type is
            // converted to it. For example, a short field checked against a List of int is widened
            // to int.
            var m = r.Type.GetMethod("Contains");
            var elem = m.GetParameters()[0].ParameterType;
            return Expression.Call(r, m, l.Type == elem ? l : Expression.Convert(l, elem));
        }

        static Expression Text(Expression l, Expression r, string method)
        {
            // Only the field is lowered. r is passed unchanged, so the match ignores case only
            // when r is already lower case.
            var lower = Expression.Call(l, typeof(string).GetMethod("ToLower", Type.EmptyTypes));
            return Expression.Call(lower, typeof(string).GetMethod(method, new[] { typeof(string) }), r);
        }

        static Expression Compare(Expression l, Expression r, bool ReadFromCache, Func<Expression, Expression, BinaryExpression> op)
        {
            // String defines no ordering operators, so op compares string.Compare(l, r) with 0.
            // For example, GreaterThan becomes Compare(l, r) > 0.
            if (l.Type == typeof(string))
            {
                var cmp = ReadFromCache
                    ? Expression.Call(typeof(string).GetMethod("Compare", new[] { typeof(string), typeof(string), typeof(StringComparison) }), l, r, Expression.Constant(StringComparison.CurrentCultureIgnoreCase))
                    : Expression.Call(typeof(string).GetMethod("Compare", new[] { typeof(string), typeof(string) }), l, r);
                return op(cmp, Expression.Constant(0));
            }
            var nonNull = Nullable.GetUnderlyingType(l.Type) ?? l.Type;
            // Enum fields, plain or nullable, are compared as their underlying number, keeping
            // nullability: a byte enum? becomes byte?. r is then converted to the same type,
            // because both operands must match.
            if (nonNull.IsEnum)
            {
                var u = Enum.GetUnderlyingType(nonNull);
                if (nonNull != l.Type)
                    u = typeof(Nullable<>).MakeGenericType(u);
                l = Expression.Convert(l, u);
            }
            if (r.Type != l.Type)
                r = Expression.Convert(r, l.Type);
            return op(l, r);
        }
    }
}
