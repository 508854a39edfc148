/*
 * Read-only view of one payment of an order: its sum, its payment type and its status, plus flags
 * for how the payment is made.
 */
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Payments;

namespace Brarovo.Front.Api.Data.Orders
{
	/// <summary>
	/// A payment of an order.
	/// </summary>
	public interface IPaymentItem : IEntity
	{
		decimal Sum { get; }
		IPaymentType Type { get; }
		PaymentStatus Status { get; }
		bool IsPreliminary { get; }
		bool IsExternal { get; }
		bool IsProcessedExternally { get; }
		bool IsPrepay { get; }
	}

	public enum PaymentStatus
	{
		New,
		Processed,
		Storned,
		Cancelled
	}
}
