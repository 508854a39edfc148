/*
 * Loads an XML file, runs the upgrade rules that match the given source type, saves the result to
 * the output path and prints the final source type.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using velvoBex.Net.UpgradeTool.Core.UpgradeEngine;

namespace Examples
{
    /// <summary>
    /// Plays the upgrade tool's part: upgrade &lt;input.xml&gt; &lt;sourceType&gt; &lt;output.xml&gt;
    /// </summary>
    public static class UpgradeExample
    {
        public static int Run(string[] args)
        {
            if (args.Length != 4)
            {
                Console.Error.WriteLine("usage: upgrade <input.xml> <sourceType> <output.xml>");
                return 2;
            }
            var xml = XElement.Load(args[1]);
            var sourceType = Apply(xml, args[2]);
            xml.Save(args[3]);
            Console.WriteLine($"{args[3]}: {sourceType}");
            return 0;
        }

        /// <summary>
        /// Applies the rules of the rules assembly whose source types match, in rule-number order.
        /// </summary>
        public static string Apply(XElement xml, string sourceType)
        {
            // Reflection creates every concrete IEntityUpdateRule in the interface's own assembly.
            // The nonPublic flag of true also admits rules whose parameterless constructor is not
            // public.
            var rules = typeof(IEntityUpdateRule).Assembly.GetTypes()
                .Where(t => typeof(IEntityUpdateRule).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface)
                .Select(t => (IEntityUpdateRule)Activator.CreateInstance(t, true))
                .OrderBy(r => r.Number);
            // Rules run in ascending Number order, and OrderBy keeps the assembly's order when two
            // rules share a number.
            foreach (var rule in rules)
            {
                // The check uses the current sourceType, which each applied rule replaces. So a
                // rule taking type A to B lets a later rule for B apply in the same pass, while a
                // rule for A placed after it no longer matches.
                if (rule.SourceTypes.Contains(sourceType))
                    sourceType = rule.Apply(xml, sourceType);
            }
            return sourceType;
        }
    }
}
