/*
 * Base of a job element read from the configuration file. Name and JobType are required
 * attributes, so a missing one makes the base PostDeserialize throw ConfigurationErrorsException.
 * Enabled defaults to true, and the nested data items are optional.
 */
using System.Configuration;

namespace Quarimex.Pos.Host.Config.QuartzJobSettings
{
    /// <summary>
    /// A scheduled job: its name (the key in its list), the job type, whether it runs, and its data items.
    /// </summary>
    public abstract class AbstractJobSettings : AbstractCollectionElement
    {
        private const string NameProperty = "name";
        private const string TypeProperty = "type";
        private const string EnabledProperty = "enabled";
        private const string DataProperty = "data";

        /// <summary>
        /// The job name becomes the collection key.
        /// </summary>
        public override object Id => Name;

        [ConfigurationProperty(NameProperty, IsRequired = true)]
        public string Name
        {
            get { return (string) base[NameProperty]; }
        }

        [ConfigurationProperty(TypeProperty, IsRequired = true)]
        public string JobType
        {
            get { return (string) base[TypeProperty]; }
        }

        /// <summary>
        /// If the enabled attribute is omitted, the default of true applies and the job runs.
        /// </summary>
        [ConfigurationProperty(EnabledProperty, DefaultValue = true)]
        public bool Enabled
        {
            get { return (bool) base[EnabledProperty]; }
        }

        /// <summary>
        /// The items sit inside a child element named "data", not directly under the job element,
        /// because IsDefaultCollection is false.
        /// </summary>
        [ConfigurationProperty(DataProperty, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(JobSettingsCollection<JobSettingsDataItem>))]
        public JobSettingsCollection<JobSettingsDataItem> Data
        {
            get { return (JobSettingsCollection<JobSettingsDataItem>) base[DataProperty]; }
        }
    }
}
