using System.Reflection;
using System.Resources;

namespace Brarovo.Framework.Localization
{
    /// <summary>
    /// Reads the localized strings of one .resx file embedded in an assembly, in the current UI culture.
    /// </summary>
    public sealed class Localizer
    {
        private readonly ResourceManager resourceManager;

        private Localizer(ResourceManager resourceManager)
        {
            this.resourceManager = resourceManager;
        }

        /// <param name="resxFileName">the .resx file's name in its project (the strings' source)</param>
        /// <param name="baseName">the embedded resource's name without ".resources"</param>
        /// <param name="assembly">the assembly the resource is embedded in</param>
        public static Localizer Create(string resxFileName, string baseName, Assembly assembly)
        {
            return new Localizer(new ResourceManager(baseName, assembly));
        }

        public string GetStringFromResources(string name)
        {
            return resourceManager.GetString(name);
        }
    }
}
