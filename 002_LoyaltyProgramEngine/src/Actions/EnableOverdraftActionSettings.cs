using LoyaltyProgramEngine.Actions.Payment;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// How the overdraft of an overdraft binding is set: a sum, no limit, or the guest's last known balance.
	/// </summary>
	public sealed class EnableOverdraftActionSettings : IActionConditionSettings
	{
		public OverdraftMode Mode { get; set; }

		/// <summary>
		/// The overdraft in the limited mode.
		/// </summary>
		public decimal? Sum { get; set; }

		public override string ToString() => $"Mode={Mode}, Sum={Sum}";
	}
}
