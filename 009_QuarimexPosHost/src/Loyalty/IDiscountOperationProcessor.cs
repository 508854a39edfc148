/*
 * Contract for applying loyalty-engine operations to a POS order; the flag decides whether
 * pay-from-balance transactions are deleted.
 */
using System.Collections.Generic;
using Quarimex.Pos.Domain.BO;
using LoyaltyProgramEngine.Operations;

namespace Quarimex.Pos.Host.Loyalty
{
	public interface IDiscountOperationProcessor
	{
        void ProcessOperations(PosOrder order, List<BaseOperation> operations, bool deletePayFromBalanceTransactions);
    }
}
