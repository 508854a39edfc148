// Stands in for the RazorEngine library (not served here): the base class of compiled templates.
using System;
using System.IO;
using RazorEngine.Text;

namespace RazorEngine.Templating
{
    internal interface ITemplate
    {
        string Run(object model);
    }

    /// <summary>
    /// Base of every compiled template: the generated Execute writes the template's text and values.
    /// </summary>
    public abstract class TemplateBase<T> : ITemplate
    {
        private TextWriter output;

        public T Model { get; set; }

        public abstract void Execute();

        /// <summary>
        /// Writes a value of @expr: an IEncodedString as it is, anything else HTML-encoded; null writes nothing.
        /// </summary>
        public virtual void Write(object value)
        {
            WriteTo(output, value);
        }

        public virtual void WriteLiteral(string literal)
        {
            WriteLiteralTo(output, literal);
        }

        /// <summary>
        /// Writes an attribute whose value holds code: each part is (prefix, value, isLiteral), literals as they are,
        /// values as by Write. An attribute whose only part is null or false is left out.
        /// </summary>
        public virtual void WriteAttribute(string name, Tuple<string, int> prefix, Tuple<string, int> suffix, params object[] values)
        {
            var parts = Array.ConvertAll(values, v => (dynamic)v);
            if (parts.Length == 1 && (parts[0].Item2.Item1 == null || false.Equals(parts[0].Item2.Item1)))
            {
                return;
            }
            output.Write(prefix.Item1);
            foreach (var part in parts)
            {
                output.Write(part.Item1.Item1);
                if (part.Item3)
                {
                    WriteLiteral(part.Item2.Item1);
                }
                else
                {
                    Write((object)part.Item2.Item1);
                }
            }
            output.Write(suffix.Item1);
        }

        public static void WriteTo(TextWriter writer, object value)
        {
            if (value == null)
            {
                return;
            }
            var encoded = value as IEncodedString;
            writer.Write(encoded != null ? encoded.ToEncodedString() : HtmlEncoder.Encode(value.ToString()));
        }

        public static void WriteLiteralTo(TextWriter writer, string literal)
        {
            writer.Write(literal);
        }

        string ITemplate.Run(object model)
        {
            Model = (T)model;
            using (output = new StringWriter())
            {
                Execute();
                return output.ToString();
            }
        }
    }
}
