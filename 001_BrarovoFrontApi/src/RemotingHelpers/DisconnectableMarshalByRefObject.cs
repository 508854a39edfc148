using System;
using System.Runtime.Remoting;

namespace Brarovo.Front.Api.RemotingHelpers
{
	/// <summary>
	/// Base of the remotable wrappers: it has no lease, so it lives as long as the host holds it,
	/// and Dispose disconnects it, after which remote calls to it fail.
	/// </summary>
	public abstract class DisconnectableMarshalByRefObject : MarshalByRefObject, IDisposable
	{
		public override object InitializeLifetimeService() { return null; }

		public void Dispose()
		{
			RemotingServices.Disconnect(this);
		}
	}
}
