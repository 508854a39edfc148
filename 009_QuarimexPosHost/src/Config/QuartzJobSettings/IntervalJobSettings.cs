/*
 * A job repeated at a fixed interval. The configuration system converts the required interval
 * attribute to a TimeSpan, so "00:05:00" gives five minutes.
 */
using System;
using System.Configuration;

namespace Quarimex.Pos.Host.Config.QuartzJobSettings
{
    public class IntervalJobSettings : AbstractJobSettings
    {
        private const string IntervalProperty = "interval";

        [ConfigurationProperty(IntervalProperty, IsRequired = true)]
        public TimeSpan Interval
        {
            get { return (TimeSpan) base[IntervalProperty]; }
        }
    }
}
