/*
 * Contract for working out an OfflineStatus using a supplied NHibernate session.
 */
using LoyaltyProgramEngine.Actions.Payment;
using NHibernate;

namespace Quarimex.Pos.Host
{
    public interface IOfflineStatusChecker
    {
        OfflineStatus GetOfflineStatus(ISession session);
    }
}
