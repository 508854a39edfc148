using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Common.Data
{
	/// <summary>
	/// Статус согласия на обработку персональных данных
	/// </summary>
	[DataContract]
	public enum PersonalDataConsentStatus
	{
		/// <summary>
		/// Неизвестно
		/// </summary>
		[EnumMember]
		Unknown,

		/// <summary>
		/// Дано
		/// </summary>
		[EnumMember]
		Given,

		/// <summary>
		/// Отозвано
		/// </summary>
		[EnumMember]
		Revoked,
	}
}
