/*
 * A job fired on a cron schedule. The required cronExpression attribute is returned as a raw
 * string and is not parsed here.
 */
using System.Configuration;

namespace Quarimex.Pos.Host.Config.QuartzJobSettings
{
    public class CronJobSettings : AbstractJobSettings
    {
        private const string CronExpressionProperty = "cronExpression";

        [ConfigurationProperty(CronExpressionProperty, IsRequired = true)]
        public string CronExpression
        {
            get { return (string) base[CronExpressionProperty]; }
        }
    }
}
