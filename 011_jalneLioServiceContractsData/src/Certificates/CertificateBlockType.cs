/*
 * Kinds of certificate block, each serialized under its member name.
 */
namespace jalneLio.Service.Contracts.Data.Certificates;

using System.Runtime.Serialization;

[DataContract]
public enum CertificateBlockType
{
	/// <summary>
	/// Undefined is zero, the default value.
	/// </summary>
	[EnumMember]
	Undefined,
	[EnumMember]
	ServiceRendered,
	[EnumMember]
	CertificateExpired,
	[EnumMember]
	Manual,
	[EnumMember]
	Automatic
}
