/*
 * Stores a magnetic card's track data and card number, both settable after construction.
 */
namespace LoyaltyProgramEngine.Context
{
	public class MagnetCard
	{
		public MagnetCard(string cardTrack, string cardNumber)
		{
			Track = cardTrack;
			Number = cardNumber;
		}

		public string Track { get; set; }

		public string Number { get; set; }
	}
}
