using System;

namespace Brarovo.Front.Api.Data.Cheques
{
	/// <summary>
	/// What a plugin adds to the bill cheque the host prints.
	/// </summary>
	[Serializable]
	public sealed class BillCheque
	{
	}

	/// <summary>
	/// What a plugin adds to the cash cheque the host prints.
	/// </summary>
	[Serializable]
	public sealed class CashCheque
	{
	}
}
