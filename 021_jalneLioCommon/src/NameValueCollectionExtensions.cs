using System;
using System.Collections.Specialized;
using System.Linq;

namespace jalneLio.Common
{
    public static class NameValueCollectionExtensions
    {
        /// <summary>
        /// Builds a query string (without "?"): each value of each key as an escaped key=value pair.
        /// </summary>
        public static string ToUrlString(this NameValueCollection parameters)
        {
            return string.Join("&", parameters.AllKeys.SelectMany(key => (parameters.GetValues(key) ?? new string[0])
                .Select(value => Uri.EscapeDataString(key ?? string.Empty) + "=" + Uri.EscapeDataString(value ?? string.Empty))));
        }
    }
}
