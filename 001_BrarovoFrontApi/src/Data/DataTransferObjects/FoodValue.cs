using System;

namespace Brarovo.Front.Api.Data.DataTransferObjects
{
	/// <summary>
	/// Nutrition facts of a portion.
	/// </summary>
	[Serializable]
	public sealed class FoodValue
	{
	}
}
