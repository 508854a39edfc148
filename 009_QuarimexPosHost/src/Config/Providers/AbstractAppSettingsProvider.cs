/*
 * Reads typed settings by key from a name/value section that a subclass must assign to Section
 * before any getter is called. Every getter goes through GetStringValue, which asks
 * ConfigHelper.Instance for the key within Section, then converts the text with the matching Parse
 * method. Those Parse-based getters throw when the text does not convert; only GetNullableIntValue
 * turns bad text into null.
 */
using System;
using System.Collections.Specialized;
using jalneLio.Common;

namespace Quarimex.Pos.Host.Config.Providers
{
    public abstract class AbstractAppSettingsProvider
    {
        public string GetStringValue(string key)
        {
            return ConfigHelper.Instance.GetValue(key, Section);
        }

        public bool GetBoolValue(string key)
        {
            return Boolean.Parse(GetStringValue(key));
        }

        public int GetIntValue(string key)
        {
            return Int32.Parse(GetStringValue(key));
        }

        public int? GetNullableIntValue(string key)
        {
            int value;
            // TryParse fails on null, empty or non-integer text, so "42" gives 42 while "abc"
            // gives null instead of an exception.
            return Int32.TryParse(GetStringValue(key), out value) ? (int?)value : null;
        }

        public double GetDoubleValue(string key)
        {
            // Double.Parse and float.Parse use the current culture, so the decimal separator in
            // config must match it.
            return Double.Parse(GetStringValue(key));
        }

        public Int16 GetShortValue(string key)
        {
            return Int16.Parse(GetStringValue(key));
        }

        public TimeSpan GetTimeSpanValue(string key)
        {
            return TimeSpan.Parse(GetStringValue(key));
        }

        public float GetFloatValue(string key)
        {
            return float.Parse(GetStringValue(key));
        }

        /// <summary>
        /// Null until a derived class assigns it; every getter passes it to ConfigHelper.
        /// </summary>
        protected NameValueCollection Section;
    }
}
