/*
 * Builds the template-facing view of a wallet payment check from a CanPayFromWalletOperation. The
 * wallet comes through the shared ConvertContext and most other values are copied from the
 * operation. The day, week and month limits come from the caller instead. All properties have
 * private setters, so the object only changes inside its internal constructor.
 */
using System;

using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Razor.Models.Data
{
	public sealed class PayFromWalletOperation
	{
		public Wallet Wallet { get; private set; }

		public Guid UserWalletId { get; private set; }

		public decimal? DayLimit { get; private set; }

		public decimal? WeekLimit { get; private set; }

		public decimal? MonthLimit { get; private set; }

        public bool AllowMinusBalance {get; private set; }

		public decimal RealBalance { get; private set; }

	    public PaymentLimit PaymentLimit { get; private set; }

        /// <summary>
        /// Если <c>true</c>, то операция относится к оффлайн-заказу
        /// </summary>
        public bool IsOffline { get; private set; }
 
		/// <summary>
		/// Both context and operation must be non-null or an ArgumentNullException is thrown; the
		/// operation's own fields are not checked here.
		/// </summary>
		internal PayFromWalletOperation(ConvertContext context, CanPayFromWalletOperation operation, decimal? dayLimit, decimal? weekLimit, decimal? monthLimit)
		{
		    if (context == null)
		    {
                throw new ArgumentNullException("context");
		    }
		    if (operation == null)
		    {
                throw new ArgumentNullException("operation");
		    }
		    // Goes through the context's ConvertOrGetConverted rather than converting the wallet
		    // directly.
		    Wallet = context.ConvertOrGetConverted(operation.Wallet);
			UserWalletId = operation.UserWalletId;
			// The three period limits are not taken from the operation, so a null here is kept as
			// given.
			DayLimit = dayLimit;
			WeekLimit = weekLimit;
			MonthLimit = monthLimit;
			AllowMinusBalance = operation.AllowMinusBalance;
			RealBalance = operation.RealBalance;
            // Builds the model's PaymentLimit by passing the operation's limit to its constructor
            // rather than assigning it.
            PaymentLimit = new PaymentLimit(operation.PaymentLimit);
		    IsOffline = operation.IsOffline;
		}
	}
}
