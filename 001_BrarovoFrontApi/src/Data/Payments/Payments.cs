using Brarovo.Front.Api.Data.Common;

namespace Brarovo.Front.Api.Data.Payments
{
	public interface IPaymentType : IEntity
	{
		string Name { get; }
		PaymentTypeKind Kind { get; }
	}

	public enum PaymentTypeKind
	{
		Cash,
		Card,
		Credit,
		External
	}

	/// <summary>
	/// What an external payment processor keeps about a payment while it is made.
	/// </summary>
	public interface IPaymentDataContext
	{
	}

	/// <summary>
	/// Data a payment system attaches to a payment item.
	/// </summary>
	public interface IPaymentItemAdditionalData
	{
	}

	/// <summary>
	/// What the external id of a loyalty card is.
	/// </summary>
	public enum JalneLioCardExternalIdType
	{
	}
}
