/*
 * Settings that load from a string or a dictionary and render back through ToString.
 */
using System.Collections.Generic;

namespace LoyaltyProgramEngine
{
    public interface ICampaignItemSettings
    {
        void FromString(string settings);
        void SetSettings(Dictionary<string, string> values);
        string ToString();
    }
}
