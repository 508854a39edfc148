/*
 * Exposes whether an item targets the guest or the referrer.
 */
using LoyaltyProgramEngine.Conditions;

namespace LoyaltyProgramEngine.Context
{
    public interface IAffectReferrer
    {
        AffectedGuest AffectedGuest { get; }
    }
}
