namespace Quarimex.Pos.Domain.BO
{
	/// <summary>
	/// Протоколы используются для совместимости данных для синхронизации
	/// При обновлении серверной версии, можно обновлять и этот протокол
	/// При синхронизации, клиент прикладывает свою версию протокола, при необходимости делается конвертация данных для совместимого вида
	/// 
	/// ВАЖНО: обновлять версию только в тесной связке с PosDataSyncer.CURRENT_VERS
	/// </summary>
	public enum ClientProtocol
	{
		/// <summary>
		/// Original implementation
		/// </summary>
		Basic = 1,

		/// <summary>
		/// In most classes: replace bool with int because of lack of boolean values in SQLite
		/// </summary>
		BasicV2 = 2,

		/// <summary>
		/// New loyalty.  OpAmount instead of OpCheckCash
		/// </summary>
		V3LoyaltyOperationAmount = 3,

		/// <summary>
		/// Added FreeSize field to ProductBaseBO
		/// </summary>
		V4FreeProductSize = 4,

		/// <summary>
		/// Added columns to MenuBO, MenuCategoryBO, ProductBaseBO (if remote server is V5, sends V5, otherwise sends V4)
		/// </summary>
		V5InternalDatabaseChanges = 5,

		/// <summary>
		/// Added DeliveryReferrer to OrderBO (if remote server is V6, sends V6, otherwise sends V5)
		/// </summary>
		V6DeliveryReferrer = 6,

		/// <summary>
		/// Functionality of optimal combo and column GroupId added (if remote server is V7, sends V7, otherwise sends V6)
		/// </summary>
		V7OptimalComboFunction = 7,

		/// <summary>
		/// Numbered after V7 to keep the sequence; these values are exchanged with the server, so
		/// an existing member must never be renumbered or reused, only new ones appended.
		/// </summary>
		V8UpdateRequestHasEvreRiaDiscounts = 8,

        /// <summary>
        /// The client attaches its protocol number when syncing and data is converted to a
        /// compatible form, so each new member must be added together with a change to
        /// PosDataSyncer.CURRENT_VERS. A value the other side does not know cannot be mapped to a
        /// named member.
        /// </summary>
        V9UpdateRequestDynamicDiscounts = 9,

        /// <summary>
        /// Приветственный бонус
        /// </summary>
        V10AddedWelcomeBonus = 10,

        /// <summary>
        /// Курс вывода для текущего счёта и для счёта к выплате
        /// </summary>
        V11AddedWithdrawExchangeRate = 11,

        /// <summary>
        /// Передача сигналов от клиентов server json
        /// </summary>
        V12AddedFrontMonitoring = 12,

		/// <summary>
		/// OrderBO property OrderTypeId
		/// </summary>
		V13AddedOrderTypeId = 13,

		/// <summary>
		/// Coupons, TerminalId через server json api
		/// </summary>
		V14AddedCouponsAndTerminalIdAndTags = 14,

		/// <summary>
		/// OptimalCombo and Combo synchronization between remote clients in external menu
		/// </summary>
		V15AddedExternalCombo = 15,

		/// <summary>
		/// Saving Programs API
		/// </summary>
		V16AddedSavingProgramsApi = 16,
	}
}
