/*
 * Bundles one pass's binding check outcome, the operations produced and a cheque comment. Only the
 * operations are required, and a null value for them throws ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine
{
	internal sealed class CheckConditionsAndGetOperationsResult
	{
		public CheckConditionsAndGetOperationsResult(CheckBindingsResult checkBindingsResult, IEnumerable<BaseOperation> operations, string chequeComment)
		{
			CheckBindingsResult = checkBindingsResult;
			Operations = operations ?? throw new ArgumentNullException(nameof(operations));
			ChequeComment = chequeComment;
		}

		public CheckBindingsResult CheckBindingsResult { get; }

		public IEnumerable<BaseOperation> Operations { get; }

		public string ChequeComment { get; }
	}
}
