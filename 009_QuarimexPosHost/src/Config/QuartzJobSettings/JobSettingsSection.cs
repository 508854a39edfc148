/*
 * Configuration section holding two job collections, cronJobs and intervalJobs, whose child
 * elements use the "job" tag. GetAllSections exposes both as sequences of the common base type, so
 * callers can walk every job setting without knowing which collection it came from.
 */
using System.Collections.Generic;
using System.Configuration;

namespace Quarimex.Pos.Host.Config.QuartzJobSettings
{
    public class JobSettingsSection : ConfigurationSection
    {
        private const string ItemName = "job";

        // Cron job jobSettings
        private const string CronJobSection = "cronJobs";

        /// <summary>
        /// IsDefaultCollection = false means entries must sit inside a cronJobs element rather than
        /// directly under the section.
        /// </summary>
        [ConfigurationProperty(CronJobSection, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(JobSettingsCollection<CronJobSettings>), AddItemName = ItemName)]
        public JobSettingsCollection<CronJobSettings> CronSettings
        {
            get { return (JobSettingsCollection<CronJobSettings>)base[CronJobSection]; }
        }

        // Interval job jobSettings
        private const string IntervalJobSection = "intervalJobs";

        [ConfigurationProperty(IntervalJobSection, IsDefaultCollection = false)]
        [ConfigurationCollection(typeof(JobSettingsCollection<IntervalJobSettings>), AddItemName = ItemName)]
        public JobSettingsCollection<IntervalJobSettings> IntervalSettings
        {
            get { return (JobSettingsCollection<IntervalJobSettings>)base[IntervalJobSection]; }
        }

        public virtual IEnumerable<IEnumerable<AbstractJobSettings>> GetAllSections()
        {
            // Relies on IEnumerable covariance to treat both typed collections as
            // AbstractJobSettings; cron settings come first, then interval settings.
            return new IEnumerable<AbstractJobSettings>[] { CronSettings, IntervalSettings };
        }
    }
}
