using System;

namespace Brarovo.Front.Api.Data.Organization
{
	/// <summary>
	/// The restaurant's delivery settings.
	/// </summary>
	public interface IDeliverySettings
	{
		DeliverySmsNotificationTemplates SmsNotificationTemplates { get; }
	}

	/// <summary>
	/// The admin's Razor templates of the delivery SMS; an empty one means no SMS for that change.
	/// </summary>
	[Serializable]
	public sealed class DeliverySmsNotificationTemplates
	{
		public string SumChange { get; set; }
		public string ChangeToUnconfirmedStatus { get; set; }
		public string ChangeToNewStatus { get; set; }
		public string ChangeToCookingStartedStatus { get; set; }
		public string ChangeToCookingCompletedStatus { get; set; }
		public string ChangeToWaitingStatus { get; set; }
		public string ChangeToOnWayStatus { get; set; }
		public string ChangeToDeliveredStatus { get; set; }
		public string ChangeToCancelledStatus { get; set; }
	}
}
