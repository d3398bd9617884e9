using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace Elterex.Pay.Pos.Helpers
{
    internal static partial class PrimitiveTypesHelpers
    {
        /// <summary>
        /// The first length characters, or the whole text when it is shorter; a negative length
        /// gives an empty string.
        /// </summary>
        public static string GetSubstringExact(this string text, int length)
        {
            return text.Length <= length ? text : text.Substring(0, length < 0 ? 0 : length);
        }

        /// <summary>
        /// An Icelandic mobile number: 7 digits starting with 6, 7 or 8, optionally after the
        /// country code 354.
        /// </summary>
        public static bool IsGSMNumberValid(this string text)
        {
            return text != null && Regex.IsMatch(text, @"^(354)?[678]\d{6}$");
        }

        public static string SerializeToJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }
    }
}
