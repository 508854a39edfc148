/*
 * Single or multiple use, serialized by name; SingleUse is the default.
 */
namespace jalneLio.Service.Contracts.Data.Certificates;

using System.Runtime.Serialization;

[DataContract]
public enum CertificateType
{
	[EnumMember]
	SingleUse,
	[EnumMember]
	MultipleUse
}
