using System;
using System.Collections.Generic;
using Brarovo.Front.Api.Data.Common;

namespace Brarovo.Front.Api.Data.Orders
{
	/// <summary>
	/// An order of the terminal.
	/// </summary>
	public interface IOrder : IEntity
	{
		int Number { get; }
		OrderStatus Status { get; }
		IOrderType OrderType { get; }
		DateTime OpenTime { get; }
		DateTime? BillTime { get; }

		/// <summary>
		/// The sum of the items, before discounts and increases.
		/// </summary>
		decimal FullSum { get; }

		/// <summary>
		/// The sum to pay, after discounts and increases.
		/// </summary>
		decimal ResultSum { get; }

		decimal ProcessedPaymentsSum { get; }
		IReadOnlyList<IOrderRootItem> Items { get; }
		IReadOnlyList<IPaymentItem> Payments { get; }
	}

	public enum OrderStatus
	{
		New,
		Bill,
		Closed,
		Deleted
	}

	public interface IOrderType : IEntity
	{
		OrderServiceTypes OrderServiceType { get; }
	}

	public enum OrderServiceTypes
	{
		Common,
		DeliveryByCourier,
		SelfService
	}
}
