/*
 * A loyalty context carrying an optional certificate Guid.
 */
using System;

namespace LoyaltyProgramEngine.Context
{
    public interface ICertificateLoyaltyContext : ILoyaltyContext
    {
        Guid? CertificateId { get; }
    }
}
