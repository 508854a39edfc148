using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.CompanyExport
{
    /// <summary>
    /// Состояние пакета экспорта данных бизнеса в филиальную сеть
    /// </summary>
    [DataContract]
    public enum CompanyExportPacketStatus
    {
        /// <summary>
        /// Пакет отправлен в филиальную сеть
        /// </summary>
        [EnumMember]
        Sent,

        /// <summary>
        /// Пакет не получен филиальной сетью
        /// </summary>
        [EnumMember]
        NotReceived,

        /// <summary>
        /// Пакет принят филиальной сетью
        /// </summary>
        [EnumMember]
        Received,

        /// <summary>
        /// Не удалось отправить пакет в филиальную сеть
        /// </summary>
        [EnumMember]
        SendFailed,

        /// <summary>
        /// Пакет импортирован филиальной сетью
        /// </summary>
        [EnumMember]
        Imported,

        /// <summary>
        /// Получение пакета завершилось ошибкой
        /// </summary>
        [EnumMember]
        ImportFailed,

        /// <summary>
        /// Запрошен статус обработки пакета
        /// </summary>
        [EnumMember]
        StatusRequested,

        /// <summary>
        /// Завершение экспорта подтверждено
        /// </summary>
        [EnumMember]
        FinalizationConfirmed
    }
}
