/*
 * Certificate states, serialized by name; Inactive is zero, the default.
 */
namespace jalneLio.Service.Contracts.Data.Certificates;

using System.Runtime.Serialization;

[DataContract]
public enum CertificateStatus
{
	[EnumMember]
	Inactive,
	[EnumMember]
	Activated,
	[EnumMember]
	Blocked
}
