using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Роли пользователей daldeZa
    /// </summary>
    [DataContract]
    [Flags]
    public enum DaldeZaGlobalRoles
    {
        /// <summary>
        /// ничего
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Пользователь daldeZa
        /// </summary>
        [EnumMember]
        Users = 1,

        /// <summary>
        /// Оператор daldeZa
        /// </summary>
        [EnumMember]
        BraratroOperators = 2,

        /// <summary>
        /// Администратор daldeZa
        /// </summary>
        [EnumMember]
        BraratroAdmins = 4,

        /// <summary>
        /// Сотрудник техподдержки
        /// </summary>
        [EnumMember]
        BraratroSupport = 8,

        /// <summary>
        /// Является бета-тестером (даем доступ к новым функциям)
        /// </summary>
        [EnumMember]
        BraratroBetaTesters = 0b00010000,
    }

    /// <summary>
    /// Each permission is a distinct bit, so a user's rights are combined with bitwise OR and
    /// tested with AND. All = 4095 (0xFFF) is the union of the twelve bits 1 through 2048; a new
    /// bit such as 4096 is left out of All unless All is raised to match, for example to 8191.
    /// </summary>
    [DataContract]
    [Flags]
    public enum DaldeZaPermissions
    {
        /// <summary>
        /// The empty set. Because (x &amp; 0) == 0, HasFlag(None) is true for every value, so test
        /// for "no permissions" with equality to None.
        /// </summary>
        [EnumMember]
        None = 0,

        /// <summary>
        /// Возможность просмотра отчетов программы лояльности
        /// </summary>
        [EnumMember]
        ViewReports = 1,

        /// <summary>
        /// Возможность работы с гостями
        /// </summary>
        [EnumMember]
        Guests = 2,

        /// <summary>
        /// Возможность создания и редактирования других пользователей
        /// </summary>
        [EnumMember]
        CreateAndEditUsers = 4,

        /// <summary>
        /// Возможность выполнения ручных операций с гостями
        /// </summary>
        [EnumMember]
        PerformManualGuestsOperations = 8,

        /// <summary>
        /// Возможность изменения настроек
        /// </summary>
        [EnumMember]
        EditSettings = 16,

        /// <summary>
        /// Возможность работы с сервисом подписок
        /// </summary>
        [EnumMember]
        WorkWithSubscriptions = 32,

        /// <summary>
        /// Возможность работы с сервисом маркетинговых кампаний
        /// </summary>
        [EnumMember]
        WorkWithMarketingCampaigns = 64,

        /// <summary>
        /// Возможность получения отчета об эффективности подписки
        /// </summary>
        [EnumMember]
        GetEffectivenessSubscription = 128,

        /// <summary>
        /// Возможность работы с приложениями из маркета приложений
        /// </summary>
        [EnumMember]
        WorkWithApplicationMarket = 256,

        /// <summary>
        /// Возможность управления списком приложений (публикация/редактирование/удаление)
        /// </summary>
        [EnumMember]
        ManageApplicationList = 512,

        /// <summary>
        /// Возможность редактирования настроек SMS-провайдера для заказчиков (партнерская функция)
        /// </summary>
        [EnumMember]
        EditSmsProviderSettingsAsPartner = 1024,

        /// <summary>
        /// Возможность просмотра и редактирования ключей доступа к api (apiLogin)
        /// </summary>
        [EnumMember]
        ViewAndEditApiLogins = 2048,

        /// <summary>
        /// Все
        /// </summary>
        [EnumMember]
        All = 4095
    }
}
