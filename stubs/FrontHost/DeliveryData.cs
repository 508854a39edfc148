// Part of the POS terminal stand-in (see Host.cs): the terminal's delivery orders as plain data that
// a delivery script (DeliveryScript.cs) fills; each class gives the plugin API's view of it.
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Front.Api.Data.Assortment;
using Brarovo.Front.Api.Data.Brd;
using Brarovo.Front.Api.Data.DataTransferObjects;
using Brarovo.Front.Api.Data.Orders;
using Brarovo.Front.Api.Data.Payments;
using Brarovo.Front.Api.Data.Security;

namespace FrontHost.DeliveryData
{
	/// <summary>
	/// Mutable classes hold the delivery orders, clients, addresses, dishes and payments that
	/// DeliveryScript sets by reflection, matching XML attribute and element names to property
	/// names and to class names in this namespace. Most of them implement a plugin API interface
	/// through explicit members that convert on each read: a string becomes a new Named through
	/// Named.Of (null stays null), an order's type is rebuilt from OrderServiceType, Items is cast
	/// into a new list, and Address builds a street with its city only when Street is set. Classes
	/// deriving from Entity get a new Guid Id when created, and each order also gets a new
	/// DeliveryId.
	/// </summary>
	public abstract class Entity
	{
		public Guid Id { get; set; } = Guid.NewGuid();
	}

	/// <summary>
	/// One name standing for a region, city, marketing source, product category, order type or comment.
	/// </summary>
	internal sealed class Named : Entity, IRegion, ICity, IMarketingSource, IProductCategory, IOrderItemComment, IOrderType
	{
		public static Named Of(string name) => name == null ? null : new Named { Name = name };
		public string Name { get; set; }
		public string Comment => Name;
		public OrderServiceTypes OrderServiceType { get; set; }
	}

	public sealed class DeliveryOrder : Entity, IDeliveryOrder
	{
		public int Number { get; set; }
		public OrderStatus Status { get; set; }
		public OrderServiceTypes OrderServiceType { get; set; } = OrderServiceTypes.DeliveryByCourier;
		public DateTime OpenTime { get; set; } = DateTime.Now;
		public DateTime? BillTime { get; set; }
		public decimal FullSum { get; set; }
		public decimal ResultSum { get; set; }
		public decimal ProcessedPaymentsSum { get; set; }
		public List<Entity> Items { get; set; } = new List<Entity>();
		public List<PaymentItem> Payments { get; set; } = new List<PaymentItem>();
		public Guid DeliveryId { get; set; } = Guid.NewGuid();
		public Guid? SourceId { get; set; }
		public DeliveryStatus DeliveryStatus { get; set; }
		public string Phone { get; set; }
		public string Email { get; set; }
		public string Comment { get; set; }
		public Client Client { get; set; }
		public User Courier { get; set; }
		public User DeliveryOperator { get; set; }
		public Address Address { get; set; }
		public string MarketingSource { get; set; }
		public DateTime CreateTime { get; set; } = DateTime.Now;
		public DateTime? ExpectedDeliverTime { get; set; }
		public DateTime? ConfirmTime { get; set; }
		public DateTime? PrintTime { get; set; }
		public DateTime? SendTime { get; set; }
		public DateTime? ActualDeliverTime { get; set; }
		public DateTime? DeliveryCloseTime { get; set; }
		public DateTime? PredictedCookingCompleteTime { get; set; }
		public DateTime? PredictedDeliveryTime { get; set; }
		public int Duration { get; set; }
		public string OriginName { get; set; }
		public string CafeAddress { get; set; }
		public bool HasProblem { get; set; }
		public string ProblemComment { get; set; }
		public bool SplitBetweenPersons { get; set; }
		public int? EstimatedGuestsCount { get; set; }
		public int? IndexInCourierRoute { get; set; }

		IOrderType IOrder.OrderType => new Named { OrderServiceType = OrderServiceType };
		IReadOnlyList<IOrderRootItem> IOrder.Items => Items.Cast<IOrderRootItem>().ToList();
		IReadOnlyList<IPaymentItem> IOrder.Payments => Payments;
		IClient IDeliveryOrder.Client => Client;
		IUser IDeliveryOrder.Courier => Courier;
		IUser IDeliveryOrder.DeliveryOperator => DeliveryOperator;
		IAddress IDeliveryOrder.Address => Address;
		IMarketingSource IDeliveryOrder.MarketingSource => Named.Of(MarketingSource);
	}

	public sealed class Client : Entity, IClient
	{
		public string Name { get; set; }
		public string Surname { get; set; }
		public string Nick { get; set; }
		public string Comment { get; set; }
		public string CardNumber { get; set; }
		public bool InBlacklist { get; set; }
		public string BlacklistReason { get; set; }
		public bool ReceivesOrderStatusNotifications { get; set; } = true;
		public List<Address> Addresses { get; set; } = new List<Address>();
		public List<Phone> Phones { get; set; } = new List<Phone>();
		public List<Email> Emails { get; set; } = new List<Email>();

		IReadOnlyList<IAddress> IClient.Addresses => Addresses;
		IReadOnlyList<IPhone> IClient.Phones => Phones;
		IReadOnlyList<IEmail> IClient.Emails => Emails;
	}

	public sealed class Phone : IPhone
	{
		public string Value { get; set; }
	}

	public sealed class Email : IEmail
	{
		public string Value { get; set; }
	}

	public sealed class Address : IAddress
	{
		public string Region { get; set; }
		public string Street { get; set; }
		public string City { get; set; }
		public string Line1 { get; set; }
		public string Line2 { get; set; }
		public string House { get; set; }
		public string Building { get; set; }
		public string Flat { get; set; }
		public string Entrance { get; set; }
		public string Floor { get; set; }
		public string Doorphone { get; set; }
		public string AdditionalInfo { get; set; }

		IRegion IAddress.Region => Named.Of(Region);
		IStreet IAddress.Street => Street == null ? null : new StreetOfCity { Name = Street, City = Named.Of(City) };

		private sealed class StreetOfCity : IStreet
		{
			public string Name { get; set; }
			public ICity City { get; set; }
		}
	}

	public sealed class User : Entity, IUser
	{
		public string Name { get; set; }
		public string CellPhone { get; set; }
	}

	public sealed class Product : Entity, IProduct
	{
		public string Number { get; set; }
		public string Name { get; set; }
		public string FullName { get; set; }
		public string Description { get; set; }
		public string ForeignName { get; set; }
		public string DescriptionForeign { get; set; }
		public string KitchenName { get; set; }
		public decimal Price { get; set; }
		public string Category { get; set; }

		IProductCategory IProduct.Category => Named.Of(Category);
	}

	/// <summary>
	/// What a dish and the halves of a compound dish have in common.
	/// </summary>
	public abstract class Dish : Entity
	{
		public Product Product { get; set; }
		public FoodValue FoodValue { get; set; }
		public decimal Price { get; set; }
		public decimal Cost { get; set; }
	}

	public abstract class CookingItem : Dish, IOrderCookingItem
	{
		public decimal Amount { get; set; } = 1;
		public bool Deleted { get; set; }
		public OrderItemStatus Status { get; set; }
		public string Comment { get; set; }
		public TimeSpan? CookingTime { get; set; }

		IOrderItemComment IOrderCookingItem.Comment => Named.Of(Comment);
	}

	public sealed class ProductItem : CookingItem, IOrderProductItem
	{
		public decimal ResultSum { get; set; }
		public List<ModifierItem> Modifiers { get; set; } = new List<ModifierItem>();

		IProduct IOrderProductItem.Product => Product;
		IReadOnlyList<IOrderModifierItem> IOrderProductItem.AssignedModifiers => Modifiers;
	}

	public sealed class CompoundItem : CookingItem, IOrderCompoundItem
	{
		public CompoundComponent PrimaryComponent { get; set; }
		public CompoundComponent SecondaryComponent { get; set; }
		public List<ModifierItem> CommonModifiers { get; set; } = new List<ModifierItem>();

		IOrderCompoundItemComponent IOrderCompoundItem.PrimaryComponent => PrimaryComponent;
		IOrderCompoundItemComponent IOrderCompoundItem.SecondaryComponent => SecondaryComponent;
		IReadOnlyList<IOrderModifierItem> IOrderCompoundItem.CommonModifiers => CommonModifiers;
	}

	public sealed class CompoundComponent : Dish, IOrderCompoundItemComponent
	{
		public List<ModifierItem> Modifiers { get; set; } = new List<ModifierItem>();

		IProduct IOrderCompoundItemComponent.Product => Product;
		IReadOnlyList<IOrderModifierItem> IOrderCompoundItemComponent.Modifiers => Modifiers;
	}

	public sealed class ModifierItem : Dish, IOrderModifierItem
	{
		public decimal Amount { get; set; } = 1;
		public bool AmountIndependentOfParentAmount { get; set; }
		public decimal ResultSum { get; set; }
		public bool Deleted { get; set; }

		IProduct IOrderModifierItem.Product => Product;
	}

	public sealed class PaymentItem : Entity, IPaymentItem
	{
		public decimal Sum { get; set; }
		public PaymentType Type { get; set; }
		public PaymentStatus Status { get; set; }
		public bool IsPreliminary { get; set; }
		public bool IsExternal { get; set; }
		public bool IsProcessedExternally { get; set; }
		public bool IsPrepay { get; set; }

		IPaymentType IPaymentItem.Type => Type;
	}

	public sealed class PaymentType : Entity, IPaymentType
	{
		public string Name { get; set; }
		public PaymentTypeKind Kind { get; set; }
	}
}
