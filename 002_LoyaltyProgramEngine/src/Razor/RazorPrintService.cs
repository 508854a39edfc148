/*
 * Renders Razor templates against model objects and reports whether template text compiles. Text
 * is HTML-decoded and given an inherits first line, then compiled once per distinct text and model
 * type through a thread-safe cache whose factory is CompileTemplate. The template id that the
 * cache returns is then passed to the engine's Run. Compile and run failures are logged and
 * wrapped in this namespace's exceptions: RunTemplate turns them into null, and RunTemplateSafe
 * turns anything else into an empty string. When lockEngineUsage is set, every Compile and Run
 * call is serialized on the engine instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using daldeZa.Common;
using jalneLio.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.OperatorInterfaces;
using LoyaltyProgramEngine.Properties;
using LoyaltyProgramEngine.Razor.Models;
using LoyaltyProgramEngine.Razor.Models.Cheques;
using ModelData = LoyaltyProgramEngine.Razor.Models.Data;
using RazorEngine.Configuration;
using RazorEngine.Templating;
using Brarovo.Framework.Common;
using LoyaltyProgramEngine.Razor.Exceptions;
using System.Net;
using System.Text;

namespace LoyaltyProgramEngine.Razor
{
	public class RazorPrintService : IPrintService
	{
		/// <summary>
		/// Applied to every rendered result, with each key's text replaced by its value.
		/// </summary>
		private static readonly Dictionary<string, string> ReplacedSymbols = new Dictionary<string, string> { { "&#160;"," " } };
		private readonly bool lockEngineUsage;

		public RazorPrintService(bool debug, bool disableTempFileLocking, bool lockEngineUsage)
		{
			this.lockEngineUsage = lockEngineUsage;
			log = DaldeZaLogManager.GetLogger(typeof (RazorPrintService));

			log.Debug($"Init printService with {nameof(debug)} = {debug}, {nameof(disableTempFileLocking)} = {disableTempFileLocking}.");

			// Setting debug and disabling temp-file locking together is rejected, and the
			// exception is thrown before the engine is created.
			if (debug && disableTempFileLocking)
			{
				throw new InvalidOperationException($"{nameof(debug)} and {nameof(disableTempFileLocking)} cannot be both equaled true.");
			}

			// Compilation happens lazily on the first lookup of each key, not at construction, and
			// the cached value is the engine's template id.
			templatesCache = new ThreadSafeCache<TemplateCacheKey, string>(key => CompileTemplate(key.Template, key.ModelType));

			var config = new TemplateServiceConfiguration
			{
				Debug = debug,
				DisableTempFileLocking = disableTempFileLocking,
				BaseTemplateType = typeof(TemplateBase<>)
			};
			config.Namespaces.AddRange(new[] { typeof(Resources).Namespace, typeof(TemplateBase<>).Namespace, typeof(ChequeAndSmsBase).Namespace, typeof(ModelData.Organization).Namespace});
			this.razorEngineService = RazorEngineService.Create(config);
		}

		private readonly IRazorEngineService razorEngineService;
		private readonly ILog log;
		private readonly ThreadSafeCache<TemplateCacheKey, string> templatesCache;

		/// <summary>
		/// Returns null both for empty text and for success, and the resource message for any
		/// failure. It compiles under a fresh id and bypasses the cache, so checking the same text
		/// twice compiles it twice.
		/// </summary>
		public string TryCompile(string templateText, Type modelType)
		{
			if (templateText.IsNullOrEmpty())
			{
				return null;
			}

			try
			{
				CompileTemplate(AppendInherits(WebUtility.HtmlDecode(templateText), modelType), modelType);
			}
			catch (Exception)
			{
				return Resources.TemplateCompilationExceptionMessage;
			}
			return null;
		}

		/// <summary>
		/// Compiles the text as it is: the callers decode it and prepend the inherits line first, so
		/// HTML-escaped Razor (for example from an editor) compiles as code, and decoded only once.
		/// </summary>
		private string CompileTemplate(string template, Type modelType)
		{
			var templateToCompile = template;
			var templateId = Guid.NewGuid().ToString();
			// Makes up to five attempts, retrying only when the engine throws
			// FileNotFoundException; the fifth such failure (i == 4) is rethrown. Every attempt
			// reuses the same id.
			for (var i = 0; i < 5; i++)
			{
				try
				{
					if (lockEngineUsage)
					{
						lock (razorEngineService)
							razorEngineService.Compile(templateToCompile, templateId, modelType);
					}
					else
						razorEngineService.Compile(templateToCompile, templateId, modelType);

					break;
				}
				catch (TemplateParsingException ex)
				{
					log.Warn($"Failed to parse template. Model type: {modelType}, line: {ex.Line}, column: {ex.Column}.", ex);
					LogTemplateText(log, templateToCompile);
					throw new Exceptions.TemplateCompilationException($"Failed to parse template, line: {ex.Line}, column: {ex.Column}.", ex);
				}
				catch (RazorEngine.Templating.TemplateCompilationException ex)
				{
					log.Warn($"Failed to compile template. Model type: {modelType}.", ex);
					LogData(log, $"Errors", string.Join(Environment.NewLine, ex.CompilerErrors));
					LogTemplateText(log, templateToCompile);

					if (!string.IsNullOrWhiteSpace(ex.SourceCode))
					{
						LogData(log, $"Template source code", ex.SourceCode);
					}

					var exceptionMessageBuilder = new StringBuilder("Failed to compile template");
					// Only errors go into the message, each on its own line, while warnings are
					// still logged above. For example, two errors and one warning give "Failed to
					// compile template, errors:" followed by two lines.
					if (ex.CompilerErrors.Any(error => !error.IsWarning))
					{
						exceptionMessageBuilder.Append($", errors: {string.Join(string.Empty, ex.CompilerErrors.Where(error => !error.IsWarning).Select(error => Environment.NewLine + error))}");
					}

					throw new Exceptions.TemplateCompilationException(exceptionMessageBuilder.ToString(), ex);
				}
				catch (System.IO.FileNotFoundException ex)
				{
					log.ErrorFormat(ex, "Failed to compile template. Model type: {0}, iteration number: {1}.", modelType, i + 1);
					LogTemplateText(log, templateToCompile);
					if (i == 4)
					{
						throw;
					}
				}
				catch (Exception ex)
				{
					log.ErrorFormat(ex, $"Failed to compile template. Model type: {modelType}");
					LogTemplateText(log, template);
					throw;
				}
			}
			return templateId;
		}

		public string RunTemplate<T>(T model, string template)
		{
			// These checks sit outside the try, so null arguments surface as
			// ArgumentNullException, which RunTemplateSafe turns into an empty string.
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
				var modelType = model.GetType();
				// The decoded, inherits-prefixed text is the cache key, the text compiled and the text
				// reported on failure.
				var templateToRun = AppendInherits(WebUtility.HtmlDecode(template), modelType);
				// The same text and model type give an equal key, so a second call reuses the id
				// compiled for the first.
				var templateId = templatesCache[new TemplateCacheKey(templateToRun, modelType)];
				return RunTemplate<T>(model, templateToRun, templateId);
			}
			catch (Exceptions.TemplateCompilationException)
			{
				return null;
			}
			catch (Exceptions.TemplateExecutionException ex)
			{
				log.Warn("TemplateExecutionException in RunTemplate", ex);
				return null;
			}
		}

		public string RunTemplateSafe<T>(T model, string template)
		{
			try
			{
				// Null means a compile or run failure already handled inside RunTemplate. An empty
				// string means any other exception, which is logged here together with the raw
				// template.
				return RunTemplate(model, template);
			}
			catch (Exception ex)
			{
				log.Error($"Unhandled exception processing template '{template}' with model of type {typeof(T)}.", ex);
				return string.Empty;
			}
		}

		private static string AppendInherits(string template, Type modelType)
		{
			return string.Format("@inherits TemplateBase<{0}>{1}{2}", modelType.Name, Environment.NewLine, template);
		}

		private string RunTemplate<T>(T model, string template, string templateId)
		{
			if (model == null)
			{
				throw new ArgumentNullException(nameof(model));
			}

			if (template == null)
			{
				throw new ArgumentNullException(nameof(template));
			}

			if (templateId == null)
			{
				throw new ArgumentNullException(nameof(templateId));
			}

			try
			{
				string res;
				if (lockEngineUsage)
				{
					lock (razorEngineService)
						res = razorEngineService.Run(templateId, model.GetType(), model);
				}
				else
					res = razorEngineService.Run(templateId, model.GetType(), model);
				return ReplacedSymbols.Aggregate(res, (current, replacement) => current.Replace(replacement.Key, replacement.Value));
			}
			catch (Exception ex)
			{
				// Every run failure becomes TemplateExecutionException, and the full template text
				// goes into its message.
				throw new Exceptions.TemplateExecutionException($"Failed to run template. Template text:{Environment.NewLine}{template}", ex);
			}
		}

		private void LogTemplateText(ILog log, string template)
		{
			if (log == null)
			{
				throw new ArgumentNullException(nameof(log));
			}

			if (template == null)
			{
				throw new ArgumentNullException(nameof(template));
			}

			LogData(log, $"Template text", template);
		}

		private void LogData(ILog log, string title, string data)
		{
			if (log == null)
			{
				throw new ArgumentNullException(nameof(log));
			}

			if (title == null)
			{
				throw new ArgumentNullException(nameof(title));
			}

			if (data == null)
			{
				throw new ArgumentNullException(nameof(data));
			}

			log.Debug($"{title}:{Environment.NewLine}{data}");
		}
	}
}
