using System;
using RazorEngine.Text;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет информацию о гостевом кошельке.
    /// </summary>
    public sealed class UserWallet
    {
        /// <summary>
        /// Уникальный идентификатор гостевого кошелька.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Описание кошелька.
        /// </summary>
        public Wallet Wallet { get; private set; }


        /// <summary>
        /// Баланс.
        /// </summary>
        public decimal Balance { get; private set; }

        /// <summary>
        /// Баланс с валютой.
        /// </summary>
        public IEncodedString BalanceWithCurrency { get; private set; }

        /// <summary>
        /// The context and the wallet info are required. The currency is not checked here and is
        /// passed straight to the money formatter.
        /// </summary>
        public UserWallet(ConvertContext context, IPaymentBalanceInfo userWalletInfo, Brarovo.Framework.Common.Currency.ICurrency currency)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (userWalletInfo == null)
            {
                throw new ArgumentNullException("userWalletInfo");
            }

            context.Register(userWalletInfo, this);


            Id = userWalletInfo.Id;
            // The wallet is taken through the context rather than built anew. It must be set
            // before the line below, which reads Wallet.ProgramType.
            Wallet = context.ConvertOrGetConverted(userWalletInfo.Wallet);
            Balance = userWalletInfo.Balance;
            // The formatted balance depends on the program type as well as the currency. The same
            // balance may therefore print differently for different programs.
            BalanceWithCurrency = new RawString(LoyaltyProgramEngine.Helpers.ProgramTypeHelper.MoneyToString(userWalletInfo.Balance, Wallet.ProgramType, currency));
        }
    }
}
