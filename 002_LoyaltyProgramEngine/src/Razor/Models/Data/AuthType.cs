/*
 * Lists authorization kinds stored as a byte, with None as 0.
 */
namespace LoyaltyProgramEngine.Razor.Models.Data
{
	public enum AuthType : byte
	{
		None = 0,
		CardTrack = 1,
		CardNumber = 2,
		Phone = 3,
		FindFaceId = 4,
		Certificate = 5,
		Email = 6
	}
}
