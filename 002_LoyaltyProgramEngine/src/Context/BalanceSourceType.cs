namespace LoyaltyProgramEngine.Context
{
    // НЕ ИЗМЕНЯТЬ ЗНАЧЕНИЕ, СЕРИАЛИЗУЕТСЯ
    public enum BalanceSourceType
    {
        /// <summary>
        /// UserWallet is 0, so a default value means a wallet.
        /// </summary>
        UserWallet  = 0,
        Certificate = 1
    }
}
