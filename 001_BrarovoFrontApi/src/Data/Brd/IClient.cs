/*
 * Read-only view of a delivery client and the contact data attached to it. A client holds lists of
 * addresses, phones and emails, and each address leads through its street to a city.
 */
using System.Collections.Generic;
using Brarovo.Front.Api.Data.Common;

namespace Brarovo.Front.Api.Data.Brd
{
	/// <summary>
	/// A delivery client.
	/// </summary>
	public interface IClient : IEntity
	{
		string Name { get; }
		string Surname { get; }
		string Nick { get; }
		string Comment { get; }
		string CardNumber { get; }
		bool InBlacklist { get; }
		string BlacklistReason { get; }
		bool ReceivesOrderStatusNotifications { get; }
		/// <summary>
		/// IReadOnlyList lets a plugin read the entries by index but not add or remove them through
		/// this interface.
		/// </summary>
		IReadOnlyList<IAddress> Addresses { get; }
		IReadOnlyList<IPhone> Phones { get; }
		IReadOnlyList<IEmail> Emails { get; }
	}

	public interface IPhone
	{
		string Value { get; }
	}

	public interface IEmail
	{
		string Value { get; }
	}

	public interface IAddress
	{
		IRegion Region { get; }
		IStreet Street { get; }
		string Line1 { get; }
		string Line2 { get; }
		string House { get; }
		string Building { get; }
		string Flat { get; }
		string Entrance { get; }
		string Floor { get; }
		string Doorphone { get; }
		string AdditionalInfo { get; }
	}

	public interface IRegion
	{
		string Name { get; }
	}

	public interface IStreet
	{
		string Name { get; }
		/// <summary>
		/// The city is reached only through the street, because the address itself holds a region
		/// and a street but no city.
		/// </summary>
		ICity City { get; }
	}

	public interface ICity
	{
		string Name { get; }
	}
}
