/*
 * Compiles and runs SMS Razor templates through RazorEngine's global Engine.Razor service. Each
 * template is cached under an MD5 hash of its text together with the model type.
 */
using RazorEngine;
using RazorEngine.Configuration;
using RazorEngine.Templating;
using Brarovo.Front.Api.DeliverySms.Extensions;

namespace Brarovo.Front.Api.DeliverySms
{
    public sealed class SmsRazorService
    {
        /// <summary>
        /// Runs once before the type is first used and replaces the process-wide Engine.Razor, so
        /// all other users of Engine.Razor share this configuration.
        /// </summary>
        static SmsRazorService()
        {
            Engine.Razor = RazorEngineService.Create(GetRazorConfig());
        }

        private static RazorEngine.Configuration.TemplateServiceConfiguration GetRazorConfig()
        {
            var config = new TemplateServiceConfiguration();
            // Imports the helpers' namespace into every template, so templates need no using
            // directive of their own.
            config.Namespaces.Add(typeof(SmsTemplatesHelper).Namespace);
            return config;
        }

        /// <summary>
        /// Does nothing when the same text is already cached for the same model type, so repeated
        /// calls are cheap.
        /// </summary>
        public void Compile<T>(string razorTemplate) 
        {
            var cacheName = CryptographyUtils.CalculateMd5Hash(razorTemplate);
            
            if (Engine.Razor.IsTemplateCached(cacheName, typeof(T)))
            {
                return;
            }
            
            Engine.Razor.Compile(razorTemplate, cacheName, typeof(T));
        }
        
        /// <summary>
        /// Looks up the template by the same hash that Compile used, so razorTemplate must match
        /// the compiled text exactly and T must match the compiled model type.
        /// </summary>
        public string Run<T>(string razorTemplate, T model)
        {
            var cacheName = CryptographyUtils.CalculateMd5Hash(razorTemplate);
            var result = Engine.Razor.Run(cacheName, typeof(T), model);

            return result;
        }
    }
}
