namespace Quarimex.Server.Contracts.Data
{
	/// <summary>
	/// Версия протокола обмена данными с клиентом программы
	/// </summary>
	public enum ClientProtocol
	{
		/// <summary>
		/// Базовый функционал
		/// </summary>
		Basic = 1,

		/// <summary>
		/// Базовый функционал второй версии
		/// </summary>
		BasicV2 = 2,

		/// <summary>
		/// Добавление отображения бонусной операции из кошелька, в которой указана сумма оплаты товаров в заказе
		/// </summary>
		V3LoyaltyOperationAmount = 3,

		/// <summary>
		/// Размеры бесплатного блюда для скидочных купонов и карт
		/// </summary>
		V4FreeProductSize = 4,

		/// <summary>
		/// Начисление бонусов с суммы блюд сменившегося размера
		/// </summary>
		V5InternalDatabaseChanges = 5,

		/// <summary>
		/// Обработка меткок доставок, начисление бонусов за доставку
		/// </summary>
		V6DeliveryReferrer = 6,

		/// <summary>
		/// Обработка акций "Расчёт оптимальных комбо"
		/// </summary>
		V7OptimalComboFunction = 7,

		/// <summary>
		/// Обработка поля HasEvreRiaDiscounts на запрашиваемых заказах.
		/// </summary>
		V8UpdateRequestHasEvreRiaDiscounts = 8,

		/// <summary>
		/// Обработка поля DynamicDiscountInformation на запрашиваемых заказах.
		/// </summary>
		V9UpdateRequestDynamicDiscounts = 9,

		/// <summary>
		/// Добавление бонусных счетов. Продление счетов в случае приветственного списания
		/// </summary>
		V10AddedWelcomeBonus = 10,

		/// <summary>
		/// Добавление указания выбранной валюты списания при разделении заказа на две валюты
		/// </summary>
		V11AddedWithdrawExchangeRate = 11,

		/// <summary>
		/// Добавление загрузки настроек внешнего монитора
		/// </summary>
		V12AddedFrontMonitoring = 12,

		/// <summary>
		/// Добавление сохранения данных и отображения из них в окне создания и редактирования скидки и списания
		/// информации о расчете его на сервере
		/// </summary>
		V13AddedOrderTypeId = 13,

		/// <summary>
		/// Добавление поля TerminalId и Tags
		/// </summary>
		V14AddedCouponsAndTerminalIdAndTags = 14,

		/// <summary>
		/// Добавление расчёта комбо внешной программой
		/// </summary>
		V15AddedExternalCombo = 15,
		
		/// <summary>
		/// Добавил возможность через HTTP-api добавлять программы лояльности
		/// </summary>
		V16AddedSavingProgramsApi = 16
	}
}
