using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Common.Data
{
	/// <summary>
	/// Пол
	/// </summary>
	[DataContract]
	public enum Sex
	{
		/// <summary>
		/// Не указан
		/// </summary>
		[EnumMember]
		NotSpecified = 0,

		/// <summary>
		/// Мужской
		/// </summary>
		[EnumMember]
		Male,

		/// <summary>
		/// Женский
		/// </summary>
		[EnumMember]
		Female,
	}
}
