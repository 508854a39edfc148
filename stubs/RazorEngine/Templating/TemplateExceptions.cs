// Stands in for the RazorEngine library (not served here): the errors of parsing and compiling a template.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Linq;

namespace RazorEngine.Templating
{
    /// <summary>
    /// The template's Razor syntax is wrong; Line and Column (from 1) point at the first error.
    /// </summary>
    public class TemplateParsingException : Exception
    {
        public TemplateParsingException(string message, int line, int column)
            : base($"{message} (line {line}, column {column})")
        {
            Line = line;
            Column = column;
        }

        public int Line { get; }

        public int Column { get; }
    }

    /// <summary>
    /// The C# generated from the template does not compile; SourceCode holds it when the service runs in Debug.
    /// </summary>
    public class TemplateCompilationException : Exception
    {
        public TemplateCompilationException(IReadOnlyList<CompilerError> compilerErrors, string sourceCode)
            : base("Template does not compile:" + string.Concat(compilerErrors.Where(e => !e.IsWarning).Select(e => Environment.NewLine + e)))
        {
            CompilerErrors = compilerErrors;
            SourceCode = sourceCode;
        }

        public IReadOnlyList<CompilerError> CompilerErrors { get; }

        public string SourceCode { get; }
    }
}
