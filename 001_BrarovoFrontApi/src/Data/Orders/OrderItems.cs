using System;
using System.Collections.Generic;
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.DataTransferObjects;

namespace Brarovo.Front.Api.Data.Orders
{
	/// <summary>
	/// An item at the top of an order: a product or a compound dish.
	/// </summary>
	public interface IOrderRootItem : IEntity
	{
		decimal Amount { get; }
		bool Deleted { get; }
	}

	/// <summary>
	/// A root item that goes to the kitchen.
	/// </summary>
	public interface IOrderCookingItem : IOrderRootItem
	{
		OrderItemStatus Status { get; }
		IOrderItemComment Comment { get; }
		TimeSpan? CookingTime { get; }
	}

	public interface IOrderProductItem : IOrderCookingItem
	{
		IProduct Product { get; }
		FoodValue FoodValue { get; }
		decimal Price { get; }
		decimal Cost { get; }
		decimal ResultSum { get; }
		IReadOnlyList<IOrderModifierItem> AssignedModifiers { get; }
	}

	/// <summary>
	/// A dish of one or two halves (components) with modifiers common to both.
	/// </summary>
	public interface IOrderCompoundItem : IOrderCookingItem
	{
		IOrderCompoundItemComponent PrimaryComponent { get; }
		IOrderCompoundItemComponent SecondaryComponent { get; }
		IReadOnlyList<IOrderModifierItem> CommonModifiers { get; }
	}

	public interface IOrderCompoundItemComponent : IEntity
	{
		IProduct Product { get; }
		FoodValue FoodValue { get; }
		decimal Price { get; }
		decimal Cost { get; }
		IReadOnlyList<IOrderModifierItem> Modifiers { get; }
	}

	public interface IOrderModifierItem : IEntity
	{
		IProduct Product { get; }

		/// <summary>
		/// Total amount; unless <see cref="AmountIndependentOfParentAmount"/>, it grows with the
		/// parent item's amount.
		/// </summary>
		decimal Amount { get; }

		bool AmountIndependentOfParentAmount { get; }
		decimal Price { get; }
		decimal Cost { get; }
		decimal ResultSum { get; }
		bool Deleted { get; }
	}

	public interface IOrderItemComment
	{
		string Comment { get; }
	}

	public enum OrderItemStatus
	{
		Added,
		PrintedNotCooking,
		CookingStarted,
		CookingCompleted,
		Served
	}

	/// <summary>
	/// How printed items are being deleted (written off or not, and why).
	/// </summary>
	public interface IDeletionMethod : IEntity
	{
	}
}
