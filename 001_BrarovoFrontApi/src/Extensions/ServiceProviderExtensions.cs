using System;
using Brarovo.Front.Api.Attributes.JetBrains;

namespace Brarovo.Front.Api.Extensions
{
	[PublicAPI]
	public static class ServiceProviderExtensions
	{
		/// <summary>
		/// The host service of the given type, or null when the host has none.
		/// </summary>
		[CanBeNull]
		public static T GetService<T>([NotNull] this IServiceProvider services) where T : class
		{
			return (T)services.GetService(typeof(T));
		}
	}
}
