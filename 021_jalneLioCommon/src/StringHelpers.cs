using System.Collections.Generic;

namespace jalneLio.Common
{
    public static class StringHelpers
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// The text cut to at most maxLength characters, ending in "..." when it was cut.
        /// </summary>
        public static string TrimWithEllipsis(this string value, int maxLength)
        {
            if (value == null || value.Length <= maxLength)
                return value;
            return maxLength <= 3 ? value.Substring(0, maxLength) : value.Substring(0, maxLength - 3) + "...";
        }

        /// <summary>
        /// The text without the suffix when it ends with it, else the text as it is.
        /// </summary>
        public static string StripSuffix(this string value, string suffix)
        {
            return value != null && !string.IsNullOrEmpty(suffix) && value.EndsWith(suffix)
                ? value.Substring(0, value.Length - suffix.Length)
                : value;
        }

        public static string Join(this IEnumerable<string> values, string separator)
        {
            return string.Join(separator, values);
        }
    }
}
