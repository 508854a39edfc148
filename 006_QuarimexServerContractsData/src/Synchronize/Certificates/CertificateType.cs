/*
 * Data-contract enum marking a certificate as single-use or multiple-use, serialized by member
 * name.
 */
#pragma warning disable 1591

namespace Quarimex.Server.Contracts.Data.Synchronize.Certificates
{
	using System.Runtime.Serialization;

	[DataContract]
	public enum CertificateType
	{
		[EnumMember] SingleUse,
		[EnumMember] MultipleUse
	}
}

#pragma warning restore 1591
