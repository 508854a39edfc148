/*
 * Immutable snapshot of an order given to the engine: id, the auth type and credential, items,
 * open and optional close time, total after discount, order type, point-of-sale group, terminal
 * group, number and split-bill flag. Nothing in it can be set after construction.
 */
using System;
using System.Collections.Generic;
using Brarovo.Framework.Common;

namespace LoyaltyProgramEngine.Context
{
	public class Order
	{
		public Order(
			Guid id,
			AuthType authType,
			string authCredential,
			IList<OrderItem> items,
			DateTimeOffset openTime,
			DateTimeOffset? closeTime,
			decimal sumAfterDiscount,
			Guid? orderTypeId,
			string orderTypeName,
			string pointOfSaleGroupName,
			int? orderNumber,
			Guid? terminalGroupId,
			bool isSplitBill)
		{
			Id = id;
			AuthType = authType;
			AuthCredential = authCredential;

			// Items is typed as a read-only collection, so code holding an Order cannot add or
			// remove items through it.
			Items = items.AsReadOnly<OrderItem>();

			OpenTime = openTime;
			CloseTime = closeTime;
			SumAfterDiscount = sumAfterDiscount;
			OrderTypeId = orderTypeId;
			OrderTypeName = orderTypeName;
			PointOfSaleGroupName = pointOfSaleGroupName;
			TerminalGroupId = terminalGroupId;
			// Number stays null when the order has no number.
			Number = orderNumber;
			IsSplitBill = isSplitBill;
		}

		public Guid Id { get; }

		public AuthType AuthType { get; }

		public string AuthCredential { get; }

		public IReadOnlyCollection<OrderItem> Items { get; }

		public DateTimeOffset OpenTime { get; }

		public DateTimeOffset? CloseTime { get; }

		public decimal SumAfterDiscount { get; }
		public string PointOfSaleGroupName { get; }

		public Guid? TerminalGroupId { get; }
		public Guid? OrderTypeId { get; }
		public string OrderTypeName { get; }

		public int? Number { get; }

		public bool IsSplitBill { get; }
	}
}
