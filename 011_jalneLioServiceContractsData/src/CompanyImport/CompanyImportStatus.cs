using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.CompanyImport
{
    /// <summary>
    /// Состояние запроса на импорт данных бизнеса филиальной сетью
    /// </summary>
    [DataContract]
    public enum CompanyImportStatus
    {
        /// <summary>
        /// The import request has not started yet. New is 0, and so it is the default. Finalization
        /// is pinned to 4, so values 2 and 3 are unused. Each later member then equals the export
        /// status member of the same name, for example Completed is 6.
        /// </summary>
        [EnumMember]
        New,

        /// <summary>
        /// Импорт запущен
        /// </summary>
        [EnumMember]
        Importing,
        
        /// <summary>
        /// Завершение импорта запущено
        /// </summary>
        [EnumMember]
        Finalization = 4,

        /// <summary>
        /// Завершение экспорта подтверждено
        /// </summary>
        [EnumMember]
        FinalizationConfirmed,
        
        /// <summary>
        /// Импорт успешно завершен
        /// </summary>
        [EnumMember]
        Completed,

        /// <summary>
        /// В процессе импорта возникли ошибки
        /// </summary>
        [EnumMember]
        Failed,

        /// <summary>
        /// Импорт отменен вручную
        /// </summary>
        [EnumMember]
        ManuallyCancelled,

        /// <summary>
        /// Импорт прерван
        /// </summary>
        [EnumMember]
        Aborted
    }
}
