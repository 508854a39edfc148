/*
 * Checks the host's configuration readers against config files written to the temp folder. The
 * typed app-settings provider is read inside a fresh AppDomain whose configuration file is the
 * written one. A static callback reads the values there and passes them back as a string array
 * through the domain's data slot "result". The job settings section is instead opened from a
 * mapped file with ConfigurationManager, so it needs no new domain. Every written file carries the
 * same section declarations, so a body needs only the section elements themselves.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using Quarimex.Pos.Host.Config.Providers;
using Quarimex.Pos.Host.Config.QuartzJobSettings;
using Xunit;

namespace Tests.PosHost
{
    public class HostConfigTests
    {
        /// <summary>
        /// Declared in every written file: two name/value sections that the provider reads, and the
        /// job section, read through its own section type.
        /// </summary>
        private const string Sections = @"<configSections>
    <section name='overridableAppSettings' type='System.Configuration.NameValueSectionHandler, System' />
    <section name='immutableAppSettings' type='System.Configuration.NameValueSectionHandler, System' />
    <section name='jobSettings' type='Quarimex.Pos.Host.Config.QuartzJobSettings.JobSettingsSection, Quarimex.Pos.Host' />
  </configSections>";

        private static string WriteConfig(string body)
        {
            // A new GUID name on each call keeps cases from reading each other's file.
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            File.WriteAllText(path, "<?xml version='1.0'?><configuration>" + Sections + body + "</configuration>");
            return path;
        }

        /// <summary>
        /// The provider reads the process's config file once, so each case runs in a domain of its own.
        /// </summary>
        private static string[] RunInDomain(string body, CrossAppDomainDelegate action)
        {
            // The new domain keeps the test's base directory so it can load this assembly and the
            // provider's, while its configuration file is the one just written.
            var setup = new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory, ConfigurationFile = WriteConfig(body) };
            var domain = AppDomain.CreateDomain("config", null, setup);
            try
            {
                // The callback runs in the other domain, and both callers pass static methods. An
                // exception it throws comes out of DoCallBack, and the finally block still unloads
                // the domain.
                domain.DoCallBack(action);
                // The string array crosses the domain boundary by serialization; the cast gives
                // null if the callback set nothing.
                return (string[])domain.GetData("result");
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }

        private static void ReadTypedValues()
        {
            // Each value read here lands at a fixed index, and the first test's expected array
            // mirrors that order.
            var s = AppSettingsProvider.Instance;
            // Key 'bad' holds 4x2, so the nullable read gives null while the plain int read
            // throws. Record.Exception captures that exception, so its type name becomes the last
            // entry instead of failing the callback; with no exception the entry would be null.
            AppDomain.CurrentDomain.SetData("result", new[]
            {
                s.GetStringValue("str"), s.GetBoolValue("bool").ToString(), s.GetIntValue("int").ToString(),
                s.GetNullableIntValue("int").ToString(), s.GetNullableIntValue("bad") == null ? "null" : "value",
                s.GetDoubleValue("double").ToString("R"), s.GetShortValue("short").ToString(),
                s.GetTimeSpanValue("time").ToString(), s.GetFloatValue("float").ToString("R"), s.GetStringValue("both"),
                Record.Exception(() => s.GetIntValue("bad"))?.GetType().Name
            });
        }

        private static void ReadProvider()
        {
            AppDomain.CurrentDomain.SetData("result", new[] { AppSettingsProvider.Instance.GetStringValue("str") });
        }

        [Fact]
        public void TypedValuesComeFromBothSections()
        {
            // Key 'both' sits in both sections, with values a and b; the other keys are split
            // between the sections to show that each one is read.
            var result = RunInDomain(@"
  <overridableAppSettings><add key='str' value='text' /><add key='bool' value='true' /><add key='int' value='42' />
    <add key='bad' value='4x2' /><add key='both' value='a' /></overridableAppSettings>
  <immutableAppSettings><add key='double' value='1.5' /><add key='short' value='-7' /><add key='time' value='00:05:00' />
    <add key='float' value='2.25' /><add key='both' value='b' /></immutableAppSettings>", ReadTypedValues);

            // The "R" format lets 1.5 and 2.25 compare exactly as text. Key 'both' comes back as
            // "a,b", with the overridable value first.
            Assert.Equal(new[] { "text", "True", "42", "42", "null", "1.5", "-7", "00:05:00", "2.25", "a,b", nameof(FormatException) }, result);
        }

        [Fact]
        public void MissingOrEmptySectionIsAConfigurationError()
        {
            // With immutableAppSettings absent, the exception thrown in the other domain wraps a
            // ConfigurationErrorsException whose message names the missing section.
            var missing = Assert.ThrowsAny<Exception>(() => RunInDomain("<overridableAppSettings><add key='str' value='x' /></overridableAppSettings>", ReadProvider));
            Assert.IsType<ConfigurationErrorsException>(missing.InnerException);
            Assert.Contains("immutableAppSettings", missing.InnerException.Message);

            // An empty overridableAppSettings element is an error too, even though the immutable
            // section has a key.
            var empty = Assert.ThrowsAny<Exception>(() => RunInDomain("<overridableAppSettings /><immutableAppSettings><add key='str' value='x' /></immutableAppSettings>", ReadProvider));
            Assert.Contains("overridableAppSettings", empty.InnerException.Message);
        }

        private static JobSettingsSection ReadJobs(string jobs)
        {
            // A mapped configuration reads any file without touching the process's own config, so
            // no extra domain is needed here.
            var map = new ExeConfigurationFileMap { ExeConfigFilename = WriteConfig("<jobSettings>" + jobs + "</jobSettings>") };
            return (JobSettingsSection)ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None).GetSection("jobSettings");
        }

        [Fact]
        public void JobListsAreReadByTypeAndTogether()
        {
            var section = ReadJobs(@"
  <cronJobs><job name='cleanup' type='CleanupJob' cronExpression='0 0 3 * * ?'><data><add key='batch' value='10' /></data></job></cronJobs>
  <intervalJobs><job name='sync' type='SyncJob' interval='00:01:00' /><job name='time' type='TimeJob' interval='01:00:00' enabled='false' /></intervalJobs>");

            // Single throws unless exactly one cron job was read. Enabled is expected true
            // although the element has no enabled attribute.
            var cron = section.CronSettings.Single();
            Assert.Equal(new object[] { "cleanup", "CleanupJob", "0 0 3 * * ?", true, "batch", "10" },
                new object[] { cron.Name, cron.JobType, cron.CronExpression, cron.Enabled, cron.Data[0].Key, cron.Data[0].Value });
            // Intervals parse as TimeSpan: 00:01:00 is one minute and 01:00:00 is one hour.
            Assert.Equal(new[] { TimeSpan.FromMinutes(1), TimeSpan.FromHours(1) }, section.IntervalSettings.Select(j => j.Interval));
            Assert.False(section.IntervalSettings[1].Enabled);
            // GetAllSections yields the cron list before the interval list, so the flattened names
            // are cleanup, sync, time.
            Assert.Equal(new[] { "cleanup", "sync", "time" }, section.GetAllSections().SelectMany(list => list).Select(j => j.Name));
        }

        [Fact]
        public void JobWithoutRequiredAttributeIsAConfigurationError()
        {
            // The cron job lacks cronExpression, so a ConfigurationErrorsException must come by
            // the time the list is counted.
            Assert.Throws<ConfigurationErrorsException>(() => ReadJobs("<cronJobs><job name='cleanup' type='CleanupJob' /></cronJobs>").CronSettings.Count());
        }
    }
}
