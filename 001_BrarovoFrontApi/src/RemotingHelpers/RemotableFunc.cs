/*
 * Two wrappers, for one- and two-argument Funcs, that reject a null delegate and return its result
 * from Invoke. The one-argument form carries the cheque-printing callbacks in
 * NotificationServiceExtensions.
 */
using System;
using Brarovo.Front.Api.Attributes.JetBrains;

namespace Brarovo.Front.Api.RemotingHelpers
{
	[PublicAPI]
	public sealed class RemotableFunc<T1, T2, TResult> : DisconnectableMarshalByRefObject
	{
		readonly Func<T1, T2, TResult> func;
		
		[PublicAPI]
		public RemotableFunc([NotNull] Func<T1, T2, TResult> func)
		{
			if (func == null) throw new ArgumentNullException(nameof(func));
			this.func = func;
		}

		[PublicAPI]
		public TResult Invoke(T1 arg1, T2 arg2)
		{
			// The result comes back unchanged, and delegate exceptions propagate to Invoke's
			// caller.
			return func(arg1, arg2);
		}
	}

	/// <summary>
	/// One-argument variant of the same wrapper.
	/// </summary>
	[PublicAPI]
	public sealed class RemotableFunc<T1, TResult> : DisconnectableMarshalByRefObject
	{
		readonly Func<T1, TResult> func;

		[PublicAPI]
		public RemotableFunc([NotNull] Func<T1, TResult> func)
		{
			if (func == null) throw new ArgumentNullException(nameof(func));
			this.func = func;
		}

		[PublicAPI]
		public TResult Invoke(T1 arg1)
		{
			return func(arg1);
		}
	}
}
