// Stands in for the RazorEngine library (not served here): the settings a template service is made from.
using System;
using System.Collections.Generic;
using RazorEngine.Templating;

namespace RazorEngine.Configuration
{
    public class TemplateServiceConfiguration
    {
        /// <summary>
        /// Namespaces imported into every template (System, System.Collections.Generic and System.Linq from the start).
        /// </summary>
        public List<string> Namespaces { get; } = new List<string> { "System", "System.Collections.Generic", "System.Linq" };

        /// <summary>
        /// Open generic base class of the templates that don't name one with @inherits; it takes the model type.
        /// </summary>
        public Type BaseTemplateType { get; set; } = typeof(TemplateBase<>);

        /// <summary>
        /// Compiles with debug information and keeps the generated C# source in compilation errors.
        /// </summary>
        public bool Debug { get; set; }

        /// <summary>
        /// Asks that no temporary file stay locked; this service always loads compiled templates from memory.
        /// </summary>
        public bool DisableTempFileLocking { get; set; }
    }
}
