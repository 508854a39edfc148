// Stands in for the RazorEngine library (not served here): compiles templates with System.Web.Razor
// (Microsoft.AspNet.Razor) and CodeDom's C# compiler, keeps them by name and model type, and runs them.
using System;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Web.Razor;
using System.Web.Razor.Generator;
using Microsoft.CSharp;
using RazorEngine.Configuration;

namespace RazorEngine.Templating
{
    /// <summary>
    /// Compiles each Razor template into its own class: the template text goes through
    /// RazorTemplateEngine into CodeDom, and the C# provider compiles that in memory against the
    /// model's assembly and every loaded non-dynamic assembly that has a file location. The base
    /// class is the configured open generic closed over the model type, with object used when the
    /// model type is null, although the cache key keeps the null. The compiled type is cached under
    /// name and model type, and a later Compile replaces it. Run creates a new instance for each
    /// call, and a parse failure reports only the first error, with a 1-based line and column.
    /// </summary>
    public interface IRazorEngineService
    {
        bool IsTemplateCached(string name, Type modelType);

        /// <summary>
        /// Compiles the template's text and keeps it under the name and model type (a later compile replaces it).
        /// </summary>
        void Compile(string templateSource, string name, Type modelType);

        /// <summary>
        /// Runs the template compiled under the name and model type; one never compiled throws.
        /// </summary>
        string Run(string name, Type modelType, object model);
    }

    public static class RazorEngineService
    {
        public static IRazorEngineService Create(TemplateServiceConfiguration config)
        {
            return new CompilingService(config);
        }

        private sealed class CompilingService : IRazorEngineService
        {
            private readonly TemplateServiceConfiguration config;
            private readonly ConcurrentDictionary<Tuple<string, Type>, Type> templates = new ConcurrentDictionary<Tuple<string, Type>, Type>();

            public CompilingService(TemplateServiceConfiguration config)
            {
                this.config = config ?? throw new ArgumentNullException(nameof(config));
            }

            public bool IsTemplateCached(string name, Type modelType)
            {
                return templates.ContainsKey(Tuple.Create(name, modelType));
            }

            public void Compile(string templateSource, string name, Type modelType)
            {
                templates[Tuple.Create(name, modelType)] = CompileType(templateSource, modelType ?? typeof(object));
            }

            public string Run(string name, Type modelType, object model)
            {
                Type templateType;
                if (!templates.TryGetValue(Tuple.Create(name, modelType), out templateType))
                {
                    throw new InvalidOperationException($"No template '{name}' is compiled for model type {modelType}.");
                }
                return ((ITemplate)Activator.CreateInstance(templateType)).Run(model);
            }

            private Type CompileType(string templateSource, Type modelType)
            {
                var className = "Template_" + Guid.NewGuid().ToString("N");
                var host = new RazorEngineHost(new CSharpRazorCodeLanguage())
                {
                    DefaultNamespace = "RazorEngine.Dynamic",
                    DefaultClassName = className,
                    DefaultBaseClass = CSharpName(config.BaseTemplateType.MakeGenericType(modelType)),
                    GeneratedClassContext = new GeneratedClassContext("Execute", "Write", "WriteLiteral")
                };
                foreach (var ns in config.Namespaces.Distinct())
                {
                    host.NamespaceImports.Add(ns);
                }

                GeneratorResults generated;
                using (var reader = new StringReader(templateSource))
                {
                    generated = new RazorTemplateEngine(host).GenerateCode(reader);
                }
                if (!generated.Success)
                {
                    var error = generated.ParserErrors.First();
                    throw new TemplateParsingException(error.Message, error.Location.LineIndex + 1, error.Location.CharacterIndex + 1);
                }

                using (var provider = new CSharpCodeProvider())
                {
                    string source;
                    using (var writer = new StringWriter())
                    {
                        provider.GenerateCodeFromCompileUnit(generated.GeneratedCode, writer, new CodeGeneratorOptions());
                        source = writer.ToString();
                    }

                    var parameters = new CompilerParameters
                    {
                        GenerateInMemory = true,
                        IncludeDebugInformation = config.Debug
                    };
                    parameters.ReferencedAssemblies.AddRange(AppDomain.CurrentDomain.GetAssemblies()
                        .Concat(new[] { modelType.Assembly, typeof(ITemplate).Assembly, typeof(Enumerable).Assembly })
                        .Where(a => !a.IsDynamic && !string.IsNullOrEmpty(a.Location))
                        .GroupBy(a => a.GetName().Name)
                        .Select(g => g.First().Location)
                        .ToArray());

                    var results = provider.CompileAssemblyFromSource(parameters, source);
                    if (results.Errors.HasErrors)
                    {
                        throw new TemplateCompilationException(results.Errors.Cast<CompilerError>().ToList(), config.Debug ? source : null);
                    }
                    return results.CompiledAssembly.GetType("RazorEngine.Dynamic." + className);
                }
            }

            /// <summary>
            /// The type's name as C# writes it, e.g. RazorEngine.Templating.TemplateBase&lt;Some.Model&gt;.
            /// </summary>
            private static string CSharpName(Type type)
            {
                var name = type.FullName.Split('`')[0].Replace('+', '.');
                return type.IsGenericType ? name + "<" + string.Join(", ", type.GetGenericArguments().Select(CSharpName)) + ">" : name;
            }
        }
    }
}
