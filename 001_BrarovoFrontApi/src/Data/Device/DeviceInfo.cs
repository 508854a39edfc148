using System;
using Brarovo.Front.Api.Data.Device.Settings;

namespace Brarovo.Front.Api.Data.Device
{
	/// <summary>
	/// A device's state as the host shows it.
	/// </summary>
	[Serializable]
	public sealed class DeviceInfo
	{
		public State State { get; set; }
		public string Comment { get; set; }
		public DeviceSettings Settings { get; set; }
	}

	public enum State
	{
		Starting,
		Started,
		Processing,
		Stopped
	}
}
