/*
 * Immutable template data for one order line. An OrderItem holds its Product, the amounts and
 * sums, its cooking state and a list of OrderItemModifier entries. Each constructor only stores
 * its arguments in get-only properties, with no checks, so null strings or lists pass through as
 * given and lists are kept by reference, not copied.
 */
using System;
using System.Collections.Generic;
using Brarovo.Front.Api.Data.DataTransferObjects;

namespace Brarovo.Front.Api.DeliverySms.TemplateModel
{
    /// <summary>
    /// A product of the order; a compound dish gives one item per half.
    /// </summary>
    public sealed class OrderItem
    {
        /// <summary>
        /// No explicit numbers are set, so Added is 0 and Served is 4 in declaration order;
        /// inserting or reordering a member shifts the values of those after it.
        /// </summary>
        public enum OrderItemStatus
        {
            Added,
            PrintedNotCooking,
            CookingStarted,
            CookingCompleted,
            Served
        }

        /// <summary>
        /// Amount, Price, Cost and ResultSum are taken as given and not derived from each other, so
        /// an inconsistent set is kept unchanged.
        /// </summary>
        public OrderItem(
            Guid id, Product product, decimal amount, decimal price, decimal cost, decimal resultSum, TimeSpan? cookingTime,
            OrderItemStatus status, bool deleted, string comment, IReadOnlyList<OrderItemModifier> modifiers)
        {
            Id = id;
            Product = product;
            Amount = amount;
            Price = price;
            Cost = cost;
            ResultSum = resultSum;
            CookingTime = cookingTime;
            Status = status;
            Deleted = deleted;
            Comment = comment;
            Modifiers = modifiers;
        }

        public Guid Id { get; }
        public Product Product { get; }
        public decimal Amount { get; }
        public decimal Price { get; }
        public decimal Cost { get; }
        public decimal ResultSum { get; }
        /// <summary>
        /// Null when no cooking time was given.
        /// </summary>
        public TimeSpan? CookingTime { get; }
        public OrderItemStatus Status { get; }
        /// <summary>
        /// Only carried as a flag; nothing in these classes filters on it.
        /// </summary>
        public bool Deleted { get; }
        public string Comment { get; }
        public IReadOnlyList<OrderItemModifier> Modifiers { get; }
    }

    /// <summary>
    /// One entry of OrderItem.Modifiers, with its own amount, prices, sums and deleted flag, stored
    /// like the item's.
    /// </summary>
    public sealed class OrderItemModifier
    {
        public OrderItemModifier(Guid id, string name, decimal amount, decimal price, decimal cost, decimal resultSum, bool deleted)
        {
            Id = id;
            Name = name;
            Amount = amount;
            Price = price;
            Cost = cost;
            ResultSum = resultSum;
            Deleted = deleted;
        }

        public Guid Id { get; }
        public string Name { get; }

        /// <summary>
        /// Per one unit of the item, unless the modifier's amount does not depend on the item's.
        /// </summary>
        public decimal Amount { get; }

        public decimal Price { get; }
        public decimal Cost { get; }
        public decimal ResultSum { get; }
        public bool Deleted { get; }
    }

    /// <summary>
    /// Its Price is stored apart from OrderItem.Price, so the two can hold different values.
    /// </summary>
    public sealed class Product
    {
        public Product(
            Guid id, string name, string fullName, string description, string foreignName, string descriptionForeign,
            string kitchenName, FoodValue foodValue, decimal price, string number, string category)
        {
            Id = id;
            Name = name;
            FullName = fullName;
            Description = description;
            ForeignName = foreignName;
            DescriptionForeign = descriptionForeign;
            KitchenName = kitchenName;
            FoodValue = foodValue;
            Price = price;
            Number = number;
            Category = category;
        }

        public Guid Id { get; }
        public string Name { get; }
        public string FullName { get; }
        public string Description { get; }
        public string ForeignName { get; }
        public string DescriptionForeign { get; }
        public string KitchenName { get; }
        public FoodValue FoodValue { get; }
        public decimal Price { get; }
        public string Number { get; }

        /// <summary>
        /// The category's name, null without a category.
        /// </summary>
        public string Category { get; }
    }
}
