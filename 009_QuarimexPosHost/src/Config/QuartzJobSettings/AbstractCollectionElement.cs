using System.Configuration;

namespace Quarimex.Pos.Host.Config.QuartzJobSettings
{
    /// <summary>
    /// An element of a JobSettingsCollection; Id is the key the collection stores it under.
    /// </summary>
    public abstract class AbstractCollectionElement : ConfigurationElement
    {
        public abstract object Id { get; }

        /// <summary>
        /// Mono's configuration reader does not enforce IsRequired, so a missing required attribute
        /// is reported here as .NET Framework reports it.
        /// </summary>
        protected override void PostDeserialize()
        {
            base.PostDeserialize();
            foreach (PropertyInformation property in ElementInformation.Properties)
            {
                if (property.IsRequired && property.ValueOrigin == PropertyValueOrigin.Default)
                    throw new ConfigurationErrorsException($"Required attribute '{property.Name}' not found.");
            }
        }
    }
}
