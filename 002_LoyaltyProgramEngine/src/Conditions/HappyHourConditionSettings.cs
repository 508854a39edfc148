/*
 * Stores happy-hour windows, each with days and a time range, and two flags saying whether the
 * condition applies on order creation and on order closing.
 */
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Conditions
{
    public sealed class HappyHourConditionSettings : IActionConditionSettings
    {
        public bool ApplyOnCreateOrder { get; set; } = true;
        public bool ApplyOnCloseOrder { get; set; } = true;

        public List<HappyHourConditionSettingItem> Items = new List<HappyHourConditionSettingItem>(); 
        
        /// <summary>
        /// Produces one segment per item joined with semicolons; an empty Items list yields an
        /// empty string.
        /// </summary>
        public override string ToString()
        {
            return string.Join(";",
                Items.Select(i =>
                    $"<Days={i.Days.AsString()},From={i.TimeFrom},To={i.TimeTo},ApplyOnCreate={ApplyOnCreateOrder},ApplyOnCose={ApplyOnCloseOrder}>"));
        }
    }
}
