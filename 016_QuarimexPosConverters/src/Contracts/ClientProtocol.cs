namespace Quarimex.Pos.Contracts.Data
{
    /// <summary>
    /// Версия протокола обмена данными с клиентом программы (контракт кассы); значения те же, что у сервера
    /// </summary>
    public enum ClientProtocol
    {
        Basic = 1,
        BasicV2 = 2,
        V3LoyaltyOperationAmount = 3,
        V4FreeProductSize = 4,
        V5InternalDatabaseChanges = 5,
        V6DeliveryReferrer = 6,
        V7OptimalComboFunction = 7,
        V8UpdateRequestHasEvreRiaDiscounts = 8,
        V9UpdateRequestDynamicDiscounts = 9,
        V10AddedWelcomeBonus = 10,
        V11AddedWithdrawExchangeRate = 11,
        V12AddedFrontMonitoring = 12,
        V13AddedOrderTypeId = 13,
        V14AddedCouponsAndTerminalIdAndTags = 14,
        V15AddedExternalCombo = 15,
        V16AddedSavingProgramsApi = 16
    }
}
