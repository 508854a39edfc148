/*
 * Builds IActionConditionSettings either from a string-to-string dictionary or from a single
 * settings string.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Common;

namespace LoyaltyProgramEngine
{
    public interface IActionSettingsConverter
    {
        IActionConditionSettings GetSettings(Dictionary<string, string> values);
        IActionConditionSettings GetSettings(string actionSettings);
    }
}
