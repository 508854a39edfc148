/*
 * Data-contract enum for a certificate's state; each member serializes by its name, so renaming
 * one changes the wire value.
 */
#pragma warning disable 1591

namespace Quarimex.Server.Contracts.Data.Synchronize.Certificates
{
	using System.Runtime.Serialization;

	[DataContract]
	public enum CertificateStatus
	{
		[EnumMember] Inactive,
		[EnumMember] Activated,
		[EnumMember] Blocked
	}
}

#pragma warning restore 1591
