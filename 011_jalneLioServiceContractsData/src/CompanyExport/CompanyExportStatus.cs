using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.CompanyExport
{
    /// <summary>
    /// Состояние запроса на экспорт данных бизнеса в филиальную сеть
    /// </summary>
    [DataContract]
    public enum CompanyExportStatus
    {
        /// <summary>
        /// The request has not started yet. New has value 0, so it is also the default of any unset
        /// field of this type. The numbers run in declaration order: Finalization is 4,
        /// FinalizationConfirmed 5, Completed 6, Failed 7, ManuallyCancelled 8, Aborted 9. The
        /// import status uses the same numbers for these names. Inserting or reordering members
        /// shifts every later number.
        /// </summary>
        [EnumMember]
        New,

        /// <summary>
        /// Первоначальный набор записей отправлен в филиальную сеть
        /// </summary>
        [EnumMember]
        InitialDataSent,

        /// <summary>
        /// Экспорт запущен
        /// </summary>
        [EnumMember]
        Exporting,
        
        /// <summary>
        /// Все данные для экспортаотправлены в филиальную сеть
        /// </summary>
        [EnumMember]
        AllDataSent,
        
        /// <summary>
        /// Завершение экспорта запущено
        /// </summary>
        [EnumMember]
        Finalization,

        /// <summary>
        /// Завершение экспорта подтверждено
        /// </summary>
        [EnumMember]
        FinalizationConfirmed,
        
        /// <summary>
        /// Экспорт успешно завершен
        /// </summary>
        [EnumMember]
        Completed,

        /// <summary>
        /// В процессе экпорта возникли ошибки
        /// </summary>
        [EnumMember]
        Failed,

        /// <summary>
        /// Экспорт отменен вручную
        /// </summary>
        [EnumMember]
        ManuallyCancelled,

        /// <summary>
        /// Экспорт прерван
        /// </summary>
        [EnumMember]
        Aborted,

        /// <summary>
        /// Не удалось импортировать первоначальный набор записей
        /// </summary>
        [EnumMember]
        InitialDataImportFailed,
        
        /// <summary>
        /// Ошибка завершения экспорта
        /// </summary>
        [EnumMember]
        FailedOnFinalization
    }
}
