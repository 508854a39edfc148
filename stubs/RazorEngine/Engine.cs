// Stands in for the RazorEngine library (not served here): the process-wide service that callers replace.
using RazorEngine.Templating;

namespace RazorEngine
{
    /// <summary>
    /// Holds the process-wide template service; callers replace it with one made from their configuration.
    /// </summary>
    public static class Engine
    {
        private static IRazorEngineService razor;

        public static IRazorEngineService Razor
        {
            get { return razor ?? (razor = RazorEngineService.Create(new Configuration.TemplateServiceConfiguration())); }
            set { razor = value; }
        }
    }
}
