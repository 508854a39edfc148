using Brarovo.Front.Api.Data.Common;

namespace Brarovo.Front.Api.Data.Organization
{
	/// <summary>
	/// A point of sale of the restaurant.
	/// </summary>
	public interface IPointOfSale : IEntity
	{
	}
}
