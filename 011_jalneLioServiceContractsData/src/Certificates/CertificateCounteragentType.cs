namespace jalneLio.Service.Contracts.Data.Certificates;

using System.Runtime.Serialization;

/// <summary>
///     Тип контрагента сертификата (владелец сертификата)
/// </summary>
[DataContract]
public enum CertificateCounteragentType
{
	/// <summary>
	///     Гость
	/// </summary>
	[EnumMember]
	Guest,

	/// <summary>
	///     Юр. лицо
	/// </summary>
	[EnumMember]
	LegalEntity,

	/// <summary>
	///     Подразделение
	/// </summary>
	[EnumMember]
	Organization
}
