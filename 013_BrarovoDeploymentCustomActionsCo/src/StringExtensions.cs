using System.Text.RegularExpressions;

namespace Brarovo.Deployment.CustomActions.Common
{
    static class StringExtensions
    {
        private static readonly Regex bracketRegex = new Regex(@"[\[\]]", RegexOptions.Compiled);
        private static readonly Regex propertyNameRegex = new Regex(@"\A[A-Za-z_][A-Za-z0-9_.]*\z", RegexOptions.Compiled);

        /// <summary>
        /// Escapes "[" and "]" as "[\[]" and "[\]]", so the installer's log formatting prints them
        /// as they are.
        /// </summary>
        public static string EscapeBrackets(this string value)
        {
            return value == null ? null : bracketRegex.Replace(value, m => @"[\" + m.Value + "]");
        }

        /// <summary>
        /// A property name starts with a letter or "_" and holds only letters, digits, "_" and ".".
        /// </summary>
        public static bool IsValidInstallerPropertyName(this string value)
        {
            return value != null && propertyNameRegex.IsMatch(value);
        }
    }
}
