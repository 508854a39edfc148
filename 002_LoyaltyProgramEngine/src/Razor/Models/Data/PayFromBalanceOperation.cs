using System;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет лимит платежей по кошельку.
    /// </summary>
    public sealed class PaymentLimit
    {
        /// <summary>
        /// Показывает исчисляется ли лимит количеством научительных платежей.
        /// </summary>
        public bool IsInteger { get; private set; }

        /// <summary>
        /// Stays null unless the limit is counted in payments.
        /// </summary>
        private int? count;

        /// <summary>
        /// Лимит количества платежей. Доступен если <see cref="IsInteger"/> равно true.
        /// </summary>
        public int Count
        {
            // Throws unless IsInteger is true and a count was set, so templates must test
            // IsInteger before reading Count.
            get
            {
                if (!IsInteger || !count.HasValue)
                {
                    throw new InvalidOperationException();
                }
                return count.Value;
            }
            // Throws unless IsInteger is already true, so IsInteger has to be assigned before
            // Count.
            private set
            {
                if (!IsInteger)
                {
                    throw new InvalidOperationException();
                }
                count = value;
            }
        }

        /// <summary>
        /// Лимит суммы платежей.
        /// </summary>
        public decimal Sum { get; private set; }

        public PaymentLimit(LoyaltyProgramEngine.PaymentLimit paymentLimit)
        {
            if (paymentLimit == null)
            {
                throw new ArgumentNullException("paymentLimit");
            }

            // This must come before the Count assignment below, because the Count setter rejects a
            // value while IsInteger is false.
            this.IsInteger = paymentLimit.IsInteger;
            if (IsInteger)
            {
                this.Count = paymentLimit.Count;
            }
            // Sum is copied whatever the value of IsInteger.
            this.Sum = paymentLimit.Sum;
        }
    }

    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет операцию оплаты кошельком.
    /// </summary>
    public sealed class PayFromBalanceOperation
    {
        /// <summary>
        /// Информация о программе лояльности, которой соответсвтует кошелек.
        /// </summary>
        public Wallet Wallet { get; private set; }

        /// <summary>
        /// Идентификатор гостевого кошелька.
        /// </summary>
        [Obsolete("Выпилить из модели и из документации на docs.example. Зачем в чеках id кошелька гостя?")]
        public Guid UserWalletId { get; private set; }

        /// <summary>
        /// Дневной лимит по счету.
        /// </summary>
        public decimal? DayLimit { get; private set; }

        /// <summary>
        /// Недельный лимит по счету.
        /// </summary>
        public decimal? WeekLimit { get; private set; }

        /// <summary>
        /// Месячный лимит по счету.
        /// </summary>
        public decimal? MonthLimit { get; private set; }

        /// <summary>
        /// Может ли при использвании кошелька уйти в минус данная программа лояльности.
        /// </summary>
        public bool AllowMinusBalance { get; private set; }

        /// <summary>
        /// Реальный остаток по кошельку.
        /// </summary>
        public decimal RealBalance { get; private set; }

        /// <summary>
        /// Ограничения на оплату.
        /// </summary>
        public PaymentLimit PaymentLimit { get; private set; }


        /// <summary>
        /// Признак того, что используется оффлайн вариант.
        /// </summary>
        public bool IsOffline { get; private set; }

        /// <summary>
        /// Unlike most models, this one is not registered in the context. The three limits come
        /// from the caller, not from the operation.
        /// </summary>
        internal PayFromBalanceOperation(ConvertContext context, CanPayFromBalanceOperation operation, decimal? dayLimit, decimal? weekLimit, decimal? monthLimit)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }

            Wallet = context.ConvertOrGetConverted(operation.Wallet);
            // A missing wallet id is stored as Guid.Empty, so templates never see null here.
            UserWalletId = operation.UserWalletId ?? Guid.Empty;
            DayLimit = dayLimit;
            WeekLimit = weekLimit;
            MonthLimit = monthLimit;
            AllowMinusBalance = operation.AllowMinusBalance;
            RealBalance = operation.RealBalance;
            // A null PaymentLimit on the operation throws ArgumentNullException here.
            PaymentLimit = new PaymentLimit(operation.PaymentLimit);
            IsOffline = operation.IsOffline;
        }
    }

    /// <summary>
    /// Модель данных, использующаяся в шаблонах Razor для печати, представляет просмотр кошелька.
    /// </summary>
    public sealed class Wallet
    {
        /// <summary>
        /// Название программы лояльности.
        /// </summary>
        public RazorEngine.Text.IEncodedString Name { get; private set; }

        /// <summary>
        /// Тип программы лояльности.
        /// </summary>
        public ProgramType ProgramType { get; private set; }

        /// <summary>
        /// Computed from ProgramType on each read. Only Product programs count whole units.
        /// </summary>
        public bool IsInteger
        {
            get
            {
                return ProgramType == ProgramType.Product;
            }
        }

        /// <summary>
        /// Доступна ли для вывода.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        /// Both arguments are required. The wallet is registered in the context before its fields
        /// are copied.
        /// </summary>
        public Wallet(ConvertContext context, WalletInfo walletInfo)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (walletInfo == null)
            {
                throw new ArgumentNullException("walletInfo");
            }

            context.Register(walletInfo, this);


            Name = new RazorEngine.Text.RawString(walletInfo.ProgramName);
            ProgramType = walletInfo.ProgramType;
            IsActive = walletInfo.IsActive;
        }
    }
}
