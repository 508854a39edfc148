/*
 * Deserializes a JSON string into T using the current thread's UI culture. If that throws for any
 * reason, it logs the culture with a shortened copy of the input and retries with default
 * settings. An exception from the retry goes to the caller.
 */
using System;
using System.Threading;

using jalneLio.Common;
using jalneLio.Common.Logging;

using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Helpers
{
	public static class JsonConvertHelper
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof (JsonConvertHelper));

		public static T DeserializeWithCurrentUiCulture<T>(this string obj)
		{
			try
			{
				return JsonConvert.DeserializeObject<T>(obj, new JsonSerializerSettings
				{
					Culture = Thread.CurrentThread.CurrentUICulture
				});
			}
			catch (Exception)
			{
				Log.InfoFormat("Deserialize with cultureInfo = {0} failed for object = {1}",
					Thread.CurrentThread.CurrentUICulture, obj.TrimWithEllipsis(100));
				// The retry has no culture setting, so culture-specific number or date text that
				// failed above can still fail here.
				return JsonConvert.DeserializeObject<T>(obj);
			}
		}
	}
}
