/*
 * A loyalty context that may carry the id of a certificate.
 */
using LoyaltyProgramEngine.Context;
using System;

namespace LoyaltyProgramEngine.Conditions
{
	public interface ICertificateLoyaltyContext : ILoyaltyContext
	{
		Guid? CertificateId { get; }
	}
}
