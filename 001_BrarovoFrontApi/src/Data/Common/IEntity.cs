using System;

namespace Brarovo.Front.Api.Data.Common
{
	/// <summary>
	/// An entity of the terminal's data, known by its id.
	/// </summary>
	public interface IEntity
	{
		Guid Id { get; }
	}
}
