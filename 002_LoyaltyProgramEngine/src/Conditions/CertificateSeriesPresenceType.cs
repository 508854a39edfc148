/*
 * Certificate-series match modes serialised by data contract; numbering starts at 1, so the
 * default 0 names no member.
 */
using System.Runtime.Serialization;

namespace LoyaltyProgramEngine.Conditions
{
	[DataContract]
	public enum CertificateSeriesPresenceType
	{
		[EnumMember]
		ExactSet = 1,
		[EnumMember]
		ExactSetOrEmpty = 2,
		[EnumMember]
		NotInSet = 3,
		[EnumMember]
		NotInSetOrEmpty = 4,
		[EnumMember]
		NoSeries = 5,
		[EnumMember]
		AnyNotEmpty = 6
	}
}
