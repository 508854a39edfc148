/*
 * Five sealed wrappers, one per delegate arity from one to five, each holding an Action of that
 * arity. The constructor rejects null, so the readonly field is always set. Invoke passes its
 * arguments unchanged and in order, and exceptions from the delegate reach its caller.
 * NotificationServiceExtensions hands these to the service and later disposes them through
 * DisposableSubscription.
 */
using System;
using Brarovo.Front.Api.Attributes.JetBrains;

namespace Brarovo.Front.Api.RemotingHelpers
{
	/// <summary>
	/// The widest arity, used by the payment-screen and delete-printed-item subscriptions.
	/// </summary>
	public sealed class RemotableAction<T1, T2, T3, T4, T5> : DisconnectableMarshalByRefObject
	{
		readonly Action<T1, T2, T3, T4, T5> action;

		public RemotableAction([NotNull] Action<T1, T2, T3, T4, T5> action)
		{
			// Failing here, at subscription time, keeps a null delegate from surfacing later
			// inside Invoke.
			if (action == null) throw new ArgumentNullException(nameof(action));
			this.action = action;
		}

		public void Invoke(T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5)
		{
			action(arg1, arg2, arg3, arg4, arg5);
		}
	}

	public sealed class RemotableAction<T1, T2, T3, T4> : DisconnectableMarshalByRefObject
	{
		readonly Action<T1, T2, T3, T4> action;

		public RemotableAction([NotNull] Action<T1, T2, T3, T4> action)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));
			this.action = action;
		}

		public void Invoke(T1 arg1, T2 arg2, T3 arg3, T4 arg4)
		{
			action(arg1, arg2, arg3, arg4);
		}
	}

	public sealed class RemotableAction<T1, T2, T3> : DisconnectableMarshalByRefObject
	{
		readonly Action<T1, T2, T3> action;

		public RemotableAction([NotNull] Action<T1, T2, T3> action)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));
			this.action = action;
		}

		public void Invoke(T1 arg1, T2 arg2, T3 arg3)
		{
			action(arg1, arg2, arg3);
		}
	}

	public sealed class RemotableAction<T1, T2> : DisconnectableMarshalByRefObject
	{
		readonly Action<T1, T2> action;

		public RemotableAction([NotNull] Action<T1, T2> action)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));
			this.action = action;
		}

		public void Invoke(T1 arg1, T2 arg2)
		{
			action(arg1, arg2);
		}
	}

	/// <summary>
	/// One-argument variant of the same wrapper.
	/// </summary>
	public sealed class RemotableAction<T1> : DisconnectableMarshalByRefObject
	{
		readonly Action<T1> action;

		public RemotableAction([NotNull] Action<T1> action)
		{
			if (action == null) throw new ArgumentNullException(nameof(action));
			this.action = action;
		}

		public void Invoke(T1 arg1)
		{
			action(arg1);
		}
	}
}
