/*
 * Prints some of the POS host's settings and its scheduled job lists from the program's config
 * file. Each setting is read through the provider's typed getter: string, int, nullable int,
 * TimeSpan and bool. The jobs come from the "jobSettings" section: cron jobs with their
 * expression, interval jobs with their interval, and each job's name, type, enabled flag and data
 * entries.
 */
using System;
using System.Configuration;
using System.Linq;
using Quarimex.Pos.Host.Config.Providers;
using Quarimex.Pos.Host.Config.QuartzJobSettings;

namespace Examples
{
    /// <summary>
    /// hostconfig: reads the POS host's app settings and job lists from Examples.exe.config.
    /// </summary>
    public static class HostConfigExample
    {
        public static int Run(string[] args)
        {
            var settings = AppSettingsProvider.Instance;
            Console.WriteLine($"{ConfigProperties.DBType} = {settings.GetStringValue(ConfigProperties.DBType)}");
            Console.WriteLine($"{ConfigProperties.CommandTimeout} = {settings.GetIntValue(ConfigProperties.CommandTimeout)}");
            // This getter returns a nullable int, so an unset value prints as an empty string.
            Console.WriteLine($"{ConfigProperties.GuestsBatchSize} = {settings.GetNullableIntValue(ConfigProperties.GuestsBatchSize)}");
            Console.WriteLine($"{ConfigProperties.OfflineThreshold} = {settings.GetTimeSpanValue(ConfigProperties.OfflineThreshold)}");
            Console.WriteLine($"{ConfigProperties.IsLoyaltyTraceEnabled} = {settings.GetBoolValue(ConfigProperties.IsLoyaltyTraceEnabled)}");

            // The config must declare a section named "jobSettings" of type JobSettingsSection,
            // otherwise the cast fails.
            var jobs = (JobSettingsSection)ConfigurationManager.GetSection("jobSettings");
            foreach (var job in jobs.CronSettings)
                Console.WriteLine($"cron {job.Name} {job.JobType} '{job.CronExpression}' enabled={job.Enabled} {Data(job)}");
            foreach (var job in jobs.IntervalSettings)
                Console.WriteLine($"interval {job.Name} {job.JobType} {job.Interval} enabled={job.Enabled} {Data(job)}");
            return 0;
        }

        /// <summary>
        /// Joins the job's data entries as "key=value, key=value"; a job without entries yields an
        /// empty string.
        /// </summary>
        private static string Data(AbstractJobSettings job)
        {
            return string.Join(", ", job.Data.Select(item => item.Key + "=" + item.Value));
        }
    }
}
