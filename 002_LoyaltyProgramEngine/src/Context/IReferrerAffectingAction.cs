using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Интерфейс действий, влияющих на программу лояльности шлейфом.
    /// </summary>
    public interface IReferrerAffectingAction : IAction
    {
        /// <summary>
        /// The guest the action affects through the referral chain.
        /// </summary>
        AffectedGuest AffectedGuest { get; }
    }
}
