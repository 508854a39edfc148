using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LoyaltyProgramEngine
{
	/// <summary>
	/// Holds the current settings of an action or condition, read from their stored JSON or from a
	/// key/value dictionary.
	/// </summary>
	public sealed class CampaignItemSettings<TSettings> : ICampaignItemSettings
		where TSettings : class, IActionConditionSettings, new()
	{
		private readonly Func<Dictionary<string, string>, TSettings> fromValues;

		public CampaignItemSettings(Func<Dictionary<string, string>, TSettings> fromValues)
		{
			this.fromValues = fromValues ?? FromValues;
			CurrentSettings = new TSettings();
		}

		public TSettings CurrentSettings { get; set; }

		public void FromString(string settings)
		{
			CurrentSettings = string.IsNullOrWhiteSpace(settings) ? new TSettings() : settings.DeserializeWithCurrentUiCulture<TSettings>();
		}

		public void SetSettings(Dictionary<string, string> values)
		{
			CurrentSettings = fromValues(values);
		}

		/// <summary>
		/// The whole settings as JSON under the "Settings" key, or each setting under its own name
		/// (values given as text or as JSON).
		/// </summary>
		public static TSettings FromValues(Dictionary<string, string> values)
		{
			if (values == null)
				return new TSettings();
			if (values.TryGetValue(Common.ActionConditionKeyValues.SettingsModelKey, out var json))
				return json.DeserializeWithCurrentUiCulture<TSettings>();
			var settings = new JObject();
			foreach (var pair in values)
			{
				JToken value;
				try
				{
					value = JToken.Parse(pair.Value);
				}
				catch (JsonException)
				{
					value = pair.Value;
				}
				settings[pair.Key] = value;
			}
			return settings.ToObject<TSettings>();
		}

		public override string ToString() => CurrentSettings?.ToString();
	}
}
