using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.CompanyImport
{
    /// <summary>
    /// Импорт компаний
    /// </summary>
    [DataContract]
    public class CompanyImportInfo
    {
        /// <summary>
        /// Leaves every property at its default (Guid.Empty, 0, null, false), so a caller filling
        /// the object through setters must set each member itself.
        /// </summary>
        public CompanyImportInfo() { }

        /// <summary>
        /// Copies each argument into the matching property with no checks. IsRequired only demands
        /// that a member be present in the serialized data, so the nullable dates and the strings
        /// may still be null.
        /// </summary>
        public CompanyImportInfo(Guid id, short companyId, string companyName, short sourceCompanyId, string 
        crmId, DateTimeOffset whenCreated, string exportServerName, DateTimeOffset? lastReceiveDate, 
        DateTimeOffset? lastImportDate, 
            CompanyImportStatus status, string lastErrorMessage, DateTimeOffset? lastErrorDate, int failCount, bool isDeleted)
        {
            Id = id;
            // CompanyId and SourceCompanyId are both short and are passed by position, so swapping
            // the two arguments still compiles and silently mixes up the destination and source
            // identifiers.
            CompanyId = companyId;
            CompanyName = companyName;
            SourceCompanyId = sourceCompanyId;
            CrmId = crmId;
            WhenCreated = whenCreated;
            ExportServerName = exportServerName;
            LastReceiveDate = lastReceiveDate;
            LastImportDate = lastImportDate;
            Status = status;
            LastErrorMessage = lastErrorMessage;
            LastErrorDate = lastErrorDate;
            FailCount = failCount;
            IsDeleted = isDeleted;
        }
        
        /// <summary>
        /// Идентификатор
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Короткий идентификатор
        /// </summary>
        [DataMember(IsRequired = true)]
        public short CompanyId { get; set; }

        /// <summary>
        /// Название компании на сервере назначения
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CompanyName { get; set; }

        /// <summary>
        /// Короткий идентификатор на сервере источника
        /// </summary>
        [DataMember(IsRequired = true)]
        public short SourceCompanyId { get; set; }
        
        /// <summary>
        /// Идентификатор в CRM-системе (Битрикс, Хабспот)
        /// </summary>
        [DataMember(IsRequired = false)]
        public string CrmId { get; set; }
        
        /// <summary>
        /// Дата созадния записи
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTimeOffset WhenCreated { get; set; }

        /// <summary>
        /// Имя сервера источника
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ExportServerName { get; set; }

        /// <summary>
        /// Дата последнего получения данных
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTimeOffset? LastReceiveDate { get; set; }

        /// <summary>
        /// Дата последней загрузки данных
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTimeOffset? LastImportDate { get; set; }

        /// <summary>
        /// Статус
        /// </summary>
        [DataMember(IsRequired = true)]
        public CompanyImportStatus Status { get; set; }

        /// <summary>
        /// Последнее сообщение об ошибке
        /// </summary>
        [DataMember(IsRequired = true)]
        public string LastErrorMessage { get; set; }

        /// <summary>
        /// Дата последней ошибки
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTimeOffset? LastErrorDate { get; set; }

        /// <summary>
        /// Количество ошибок
        /// </summary>
        [DataMember(IsRequired = true)]
        public int FailCount { get; set; }

        /// <summary>
        /// Помечен на удаление
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsDeleted { get; set; }
    }
}
