#region Using Directives

using System.Runtime.Serialization;

#endregion

namespace jalneLio.Service.Contracts.Data.CompanyExport
{
	/// <summary>
	/// Базовый запрос выгрузки данных компаний
	/// </summary>
	[DataContract]
	public abstract class CompanyExportRequest
	{
		/// <summary>
		/// Конструктор для сериализации
		/// </summary>
		protected CompanyExportRequest()
		{
		}

		protected CompanyExportRequest(string[] crmIds)
		{
			CrmIds = crmIds;
		}

		/// <summary>
		/// Идентификаторы CRM выгружаемых компаний
		/// </summary>
		[DataMember(Name = "crmIds")]
		public string[] CrmIds { get; set; }
	}
}
