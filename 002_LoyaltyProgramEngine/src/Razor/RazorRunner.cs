/*
 * Renders Razor templates against a typed model and returns the text, or null when the template
 * fails. The public RunTemplate HTML-decodes the template and prepends an @inherits line. The
 * result is looked up in a thread-safe cache keyed by text and model type, whose factory compiles
 * it under a new GUID id. The private RunTemplate then runs that id and applies the symbol
 * replacements. The static constructor sets up the process-wide Engine.Razor service before any of
 * this can run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

using LoyaltyProgramEngine.Properties;
using LoyaltyProgramEngine.Razor.Exceptions;
using LoyaltyProgramEngine.Razor.Models;
using LoyaltyProgramEngine.Razor.Models.Cheques;
using LoyaltyProgramEngine.Razor.Models.Data;

using jalneLio.Common.Logging;

using Brarovo.Framework.Common;

using RazorEngine;
using RazorEngine.Configuration;
using RazorEngine.Templating;

using TemplateCompilationException = LoyaltyProgramEngine.Razor.Exceptions.TemplateCompilationException;

namespace LoyaltyProgramEngine.Razor
{
	public static class RazorRunner
	{
	    #region Private static methods

	    private static string CompileTemplate(string template, Type modelType)
	    {
	        // A fresh GUID gives each compiled template its own id inside the shared engine; the
	        // cache maps the key to this id.
	        string templateId = Guid.NewGuid().ToString();

            // Only FileNotFoundException is retried. With 5 iterations, failures at i = 0..3 log
            // and loop, and the failure at i = 4 is rethrown.
            int maxIterationNumber = 5;
            for (int i = 0; i < maxIterationNumber; i++)
            {
                try
                {
                    Engine.Razor.Compile(template, templateId, modelType);
                }
                catch (TemplateParsingException ex)
                {
                    Log.Warn(ex, $"Failed to parse template. Model type: {modelType}, line: {ex.Line}, column: {ex.Column}.");
                    Log.LogTemplateText(template);

                    // Parse errors are not retried; they surface as this assembly's
                    // TemplateCompilationException, which the public RunTemplate swallows.
                    throw new TemplateCompilationException($"Failed to parse template, line: {ex.Line}, column: {ex.Column}.", ex);
                }
                catch (RazorEngine.Templating.TemplateCompilationException ex)
                {
                    Log.Warn(ex, $"Failed to compile template. Model type: {modelType}.");
                    Log.LogData("Errors", String.Join(Environment.NewLine, ex.CompilerErrors));
                    Log.LogTemplateText(template);
                    if (!String.IsNullOrWhiteSpace(ex.SourceCode))
                    {
                        Log.LogData("Template source code", ex.SourceCode);
                    }

                    StringBuilder message = new StringBuilder("Failed to compile template");
                    // Warnings alone do not add to the message. Each non-warning error is appended
                    // on its own line, e.g. two errors give ", errors:" followed by two
                    // newline-prefixed entries.
                    if (ex.CompilerErrors.Any(error => !error.IsWarning))
                    {
                        message.Append($", errors: {String.Concat(ex.CompilerErrors.Where(error => !error.IsWarning).Select(error => Environment.NewLine + error))}");
                    }

                    throw new TemplateCompilationException(message.ToString(), ex);
                }
                catch (FileNotFoundException ex)
                {
                    Log.ErrorFormat(ex, $"Failed to compile template. Model type: {modelType}, iteration number: { i + 1}.");
                    Log.LogTemplateText(template);

                    if (i == maxIterationNumber - 1)
                    {
                        throw;
                    }
                    continue;
                }

                // Reached only after a successful Compile; without it the same template would be
                // compiled again on each iteration.
                break;
            }


            
		    return templateId;
		}

		private static string AppendInherits(string template, Type modelType)
		{
		    // Prefixes the template with a directive so it derives from TemplateBase of the model
		    // type. Only the type's short Name is used, resolved through the namespaces added in
		    // the static constructor.
		    return $"@inherits TemplateBase<{modelType.Name}>{Environment.NewLine}{template}";
		}

	    /// <summary>
	    /// Rejects null model, template or id. The template text is used only in the error message
	    /// here, since the compiled template is found by its id.
	    /// </summary>
	    private static string RunTemplate<T>(T model, string template, string templateId)
	    {
	        if (model == null)
	        {
	            throw new ArgumentNullException("model");
	        }
	        if (template == null)
	        {
	            throw new ArgumentNullException("template");
	        }
            if (templateId == null)
	        {
	            throw new ArgumentNullException("templateId");
	        }

            try
            {
                string rawResult = Engine.Razor.Run(templateId, typeof (T), model);
                // Each replacement runs on the result of the previous one, e.g. "a&#160;b" becomes
                // "a b".
                return ReplacedSymbols.Aggregate(rawResult, (current, replacement) => current.Replace(replacement.Key, replacement.Value));
            }
            catch (Exception ex)
            {
                // Any failure from running or replacing is wrapped, with the full template text in
                // the message.
                throw new TemplateExecutionException($"Failed to run template. Template text:{Environment.NewLine}{template}", ex);
            }
	    }

        /// <summary>
        /// Extension on ILog writing the whole template text through LogData.
        /// </summary>
        private static void LogTemplateText(this ILog log, string template)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }
            if (template == null)
            {
                throw new ArgumentNullException("template");
            }

            log.LogData("Template text", template);
        }

        /// <summary>
        /// Writes "title:", a newline and the data as one Debug entry; null for any argument
        /// throws.
        /// </summary>
        private static void LogData(this ILog log, string title, string data)
        {
            if (log == null)
            {
                throw new ArgumentNullException("log");
            }
            if (title == null)
            {
                throw new ArgumentNullException("title");
            }
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            log.Debug($"{title}:{Environment.NewLine}{data}");
        }

	    #endregion

        #region Private static properties
        
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(RazorRunner));

	    /// <summary>
	    /// Maps a template text and model type pair to the id it was compiled under. The same text
	    /// with two model types compiles twice.
	    /// </summary>
	    private static readonly ThreadSafeCache<TemplateCacheKey, string> TemplatesCache;

	    /// <summary>
	    /// Literal strings replaced in every rendered result.
	    /// </summary>
	    private static readonly Dictionary<string, string> ReplacedSymbols;

		#endregion

        static RazorRunner()
		{
            // The factory runs CompileTemplate on a cache miss, so each key is compiled only when
            // first requested.
            TemplatesCache = new ThreadSafeCache<TemplateCacheKey, string>(key => CompileTemplate(key.Template, key.ModelType));

		    ReplacedSymbols = new Dictionary<string, string> { { "&#160;", " " } };

		    TemplateServiceConfiguration templateConfiguration = new TemplateServiceConfiguration { Debug = true };
		    // These namespaces are available to every compiled template, which lets the directive
		    // in AppendInherits name TemplateBase and model types without qualification.
		    templateConfiguration.Namespaces.AddRange(new[]
		                                              {
		                                                  typeof (Resources).Namespace,
		                                                  typeof (TemplateBase<>).Namespace,
		                                                  typeof (ChequeBase).Namespace,
                                                          typeof (Organization).Namespace
		                                              });
		    // Replaces the global Engine.Razor service, so any other code using Engine.Razor
		    // shares this configuration.
		    Engine.Razor = RazorEngineService.Create(templateConfiguration);
		}

        /// <summary>
        /// Обработчик шаблона с переданной моделью.
        /// </summary>
        public static string RunTemplate<T>(T model, string template)
	    {
	        if (model == null)
	        {
	            throw new ArgumentNullException(nameof(model));
	        }

	        if (template == null)
	        {
	            throw new ArgumentNullException(nameof(template));
	        }
            
	        try
	        {
	            Type modelType = typeof (T);
	            // The template is HTML-decoded before compiling, e.g. "&lt;" becomes "<", so
	            // templates stored as HTML-escaped text still compile.
	            string templateText = AppendInherits(WebUtility.HtmlDecode(template), modelType);

                // The first request for a key compiles; later requests reuse the stored id.
                string templateId = TemplatesCache[new TemplateCacheKey(templateText, modelType)];
                return RunTemplate(model, templateText, templateId);
            }
            catch (TemplateCompilationException) { }
            catch (TemplateExecutionException ex)
            {
                Log.Warn("TemplateExecutionException in RunTemplate", ex);
            }

            // Reached only after a compilation or execution failure; other exception types are not
            // caught here.
            return null;
		}
    }
}
