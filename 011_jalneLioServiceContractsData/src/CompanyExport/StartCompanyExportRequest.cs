#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace jalneLio.Service.Contracts.Data.CompanyExport
{
	/// <summary>
	/// Данные для запуска выгрузки данных из метаданных компании в БД
	/// </summary>
	[DataContract]
	public class StartCompanyExportRequest : CompanyExportRequest
	{
		/// <summary>
		/// Конструктор для сериализации
		/// </summary>
		protected StartCompanyExportRequest()
		{
		}

		/// <summary>
		/// The params array is passed straight to the base constructor, so calling with no
		/// identifiers gives an empty array there rather than null.
		/// </summary>
		public StartCompanyExportRequest(string importServerName, params string[] crmIds) : base(crmIds)
		{
			// Stored as given; no check is made for null or empty names.
			ImportServerName = importServerName;
		}

		#region Свойства

		/// <summary>
		/// Имя сервера, которому соответствует IIS сайт импорта
		/// </summary>
		[DataMember(Name = "importServerName")]
		public string ImportServerName { get; set; }

		#endregion
	}
}
