using System;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Security;

namespace Brarovo.Front.Api.Data.Brd
{
	/// <summary>
	/// An order to deliver (or to pick up). A delivery split between couriers is shown as several
	/// parts; each part's <see cref="SourceId"/> names the delivery it came from.
	/// </summary>
	public interface IDeliveryOrder : IOrder
	{
		Guid DeliveryId { get; }

		/// <summary>
		/// Null for a delivery that was not split; else the id of the main part.
		/// </summary>
		Guid? SourceId { get; }

		DeliveryStatus DeliveryStatus { get; }
		string Phone { get; }
		string Email { get; }
		string Comment { get; }
		IClient Client { get; }
		IUser Courier { get; }
		IUser DeliveryOperator { get; }
		IAddress Address { get; }
		IMarketingSource MarketingSource { get; }
		DateTime CreateTime { get; }
		DateTime? ExpectedDeliverTime { get; }
		DateTime? ConfirmTime { get; }
		DateTime? PrintTime { get; }
		DateTime? SendTime { get; }
		DateTime? ActualDeliverTime { get; }
		DateTime? DeliveryCloseTime { get; }
		DateTime? PredictedCookingCompleteTime { get; }
		DateTime? PredictedDeliveryTime { get; }

		/// <summary>
		/// Minutes the delivery is planned to take.
		/// </summary>
		int Duration { get; }

		string OriginName { get; }
		string CafeAddress { get; }
		bool HasProblem { get; }
		string ProblemComment { get; }
		bool SplitBetweenPersons { get; }
		int? EstimatedGuestsCount { get; }
		int? IndexInCourierRoute { get; }
	}

	public enum DeliveryStatus
	{
		Unconfirmed,
		Created,
		Confirmed,
		Printed,
		Sent,
		Awaiting,
		OnTheWay,
		Delivered,
		Closed,
		Cancelled
	}

	/// <summary>
	/// The moments of a delivery an SMS can be sent at, in the order a delivery goes through them.
	/// </summary>
	public enum DeliverySmsSendingEventType
	{
		AddedNewOrderToGroup,
		Unconfirmed,
		Accepted,
		CookingStarted,
		CookingCompleted,
		Waiting,
		OnWay,
		ReadyForServe,
		OrderFinished,
		DeliveryOrderRemoved
	}

	public interface IMarketingSource
	{
		string Name { get; }
	}
}
