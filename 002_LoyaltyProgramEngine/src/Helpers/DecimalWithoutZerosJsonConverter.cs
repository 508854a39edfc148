/*
 * Writes decimal values to JSON. A decimal whose value is a whole number in int range becomes a
 * JSON integer, and any other decimal becomes a JSON string of its invariant-culture text. Reading
 * is turned off, so the serializer's default decimal handling applies on input.
 */
using System;
using System.Globalization;

using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Helpers
{
	public class DecimalWithoutZerosJsonConverter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var invariantCulture = CultureInfo.InvariantCulture;
			var decimalValue = (decimal) value;
			var decimalPartFree = decimalValue.ToString(invariantCulture);
			int intValue;
			// NumberStyles.Number allows a decimal point when the fraction is all zeros. So 5.00m
			// gives "5.00", parses to 5 and is written as 5. 5.50m, or a value outside int range,
			// fails and is written as the string "5.50".
			if (int.TryParse(decimalPartFree, NumberStyles.Number, invariantCulture, out intValue))
				writer.WriteValue(intValue);
			else
				writer.WriteValue(decimalPartFree);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			throw new NotSupportedException("Used default behavour.");
		}

		/// <summary>
		/// Because CanRead is false, the serializer never calls ReadJson.
		/// </summary>
		public override bool CanRead => false;

		public override bool CanConvert(Type objectType) => objectType == typeof(decimal);
	}
}
