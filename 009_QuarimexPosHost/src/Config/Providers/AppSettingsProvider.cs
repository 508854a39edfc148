/*
 * Builds one singleton provider whose section merges two required config sections, overridable
 * first and immutable second. A section that is absent, not a NameValueCollection or without keys
 * stops construction with ConfigurationErrorsException.
 */
using System.Collections.Specialized;
using System.Configuration;

namespace Quarimex.Pos.Host.Config.Providers
{
    public class AppSettingsProvider : AbstractAppSettingsProvider
    {
        public const string OverridableSectionName = "overridableAppSettings";
        public const string ImmutableAppSettings = "immutableAppSettings";

        /// <summary>
        /// Created by a static initializer, so a construction exception surfaces as a
        /// TypeInitializationException on first access.
        /// </summary>
        public static AbstractAppSettingsProvider Instance { get; } = new AppSettingsProvider();

        AppSettingsProvider()
        {
            Section = new NameValueCollection();

            foreach (var sectionName in new[] { OverridableSectionName, ImmutableAppSettings })
            {
                NameValueCollection section = ConfigurationManager.GetSection(sectionName) as NameValueCollection;
                if (section != null && section.HasKeys())
                {
                    // NameValueCollection.Add appends values for keys already present, so a key
                    // set to "a" in the first section and "b" in the second reads back as "a,b".
                    Section.Add(section);
                }
                else
                {
                    throw new ConfigurationErrorsException("Config file error: section '" + sectionName +
                                                           "' is missing or empty");
                }
            }
        }
    }
    
}
