/*
 * Read-only shapes of menu products: each product has its names, a price and one category, and
 * both types are IEntity, so they have a Guid Id.
 */
using Brarovo.Front.Api.Data.Common;

namespace Brarovo.Front.Api.Data.Assortment
{
	/// <summary>
	/// A product of the menu.
	/// </summary>
	public interface IProduct : IEntity
	{
		string Number { get; }
		string Name { get; }
		string FullName { get; }
		string Description { get; }
		string ForeignName { get; }
		string DescriptionForeign { get; }
		string KitchenName { get; }
		/// <summary>
		/// A decimal price keeps money sums exact.
		/// </summary>
		decimal Price { get; }
		IProductCategory Category { get; }
	}

	public interface IProductCategory : IEntity
	{
		string Name { get; }
	}
}
