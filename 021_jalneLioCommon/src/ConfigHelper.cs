using System.Collections.Specialized;

namespace jalneLio.Common
{
    /// <summary>
    /// Reads values from configuration sections.
    /// </summary>
    public sealed class ConfigHelper
    {
        public static ConfigHelper Instance { get; } = new ConfigHelper();

        private ConfigHelper()
        {
        }

        /// <summary>
        /// The value of the key in the section, or null when the key is missing.
        /// </summary>
        public string GetValue(string key, NameValueCollection section)
        {
            return section[key];
        }
    }
}
