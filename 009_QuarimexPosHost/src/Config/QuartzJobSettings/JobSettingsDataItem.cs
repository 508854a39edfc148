/*
 * Configuration element with required key and value attributes; Key doubles as Id, so collections
 * key these items by Key.
 */
using System.Configuration;

namespace Quarimex.Pos.Host.Config.QuartzJobSettings
{
	public class JobSettingsDataItem : AbstractCollectionElement
	{
		private const string KeyProperty = "key";
		private const string ValueProperty = "value";

		public override object Id => Key;

		[ConfigurationProperty(KeyProperty, IsRequired = true)]
		public string Key
		{
			get { return (string) base[KeyProperty]; }
		}

		[ConfigurationProperty(ValueProperty, IsRequired = true)]
		public string Value
		{
			get { return (string) base[ValueProperty]; }
		}
	}
}
