/*
 * Runs one installer custom action outside the installer. A Session is built over a database read
 * from the given file and given the NAME=value properties from the command line. The named public
 * static method of RegistryActions is then invoked through reflection. Afterwards every table's
 * rows are printed, with temporary rows marked, followed by the session's properties and log
 * lines.
 */
using System;
using System.Linq;
using System.Reflection;
using Brarovo.Deployment.CustomActions.Common;
using Microsoft.Deployment.WindowsInstaller;

namespace Examples
{
    /// <summary>
    /// Plays the installer's part (013): installer &lt;database.xml&gt; &lt;customAction&gt; [NAME=value ...]
    /// </summary>
    public static class InstallerExample
    {
        public static int Run(string[] args)
        {
            // args[0] is the command name, so both the database file and the action name are
            // needed; the usage text is printed and 2 returned otherwise.
            if (args.Length < 3)
            {
                Console.Error.WriteLine("usage: installer <database.xml> <customAction> [NAME=value ...]");
                return 2;
            }
            var session = new Session(new Database(args[1]));
            // The properties start after the command, database and action arguments. The split
            // makes at most two parts, so "A=b=c" sets A to "b=c", and a bare "A" sets A to an
            // empty string.
            foreach (var property in args.Skip(3).Select(a => a.Split(new[] { '=' }, 2)))
                session[property[0]] = property.Length > 1 ? property[1] : "";
            Console.WriteLine($"{args[2]}: {Play(session, args[2])}");
            foreach (var table in session.Database.Tables.Values)
            {
                Console.WriteLine($"{table.Name} ({string.Join(", ", table.Columns)}):");
                // Each table is read through a view over its own select statement, and the view is
                // disposed after its rows are printed.
                using (var view = session.Database.OpenView(table.SqlSelectString))
                {
                    view.Execute();
                    foreach (var record in view)
                        Console.WriteLine("  " + string.Join(" | ", table.Columns.Select(c => record[c] ?? "<null>")) + (record.Temporary ? "  (temporary)" : ""));
                }
            }
            Console.WriteLine("Properties:");
            foreach (var property in session.Properties)
                Console.WriteLine($"  {property.Key} = {property.Value}");
            Console.WriteLine("Log:");
            foreach (var line in session.LogLines)
                Console.WriteLine("  " + line);
            return 0;
        }

        /// <summary>
        /// Runs the custom action of that entry point name, as the installer does.
        /// </summary>
        public static ActionResult Play(Session session, string customAction)
        {
            // Only public static methods of RegistryActions are found, and only those carrying
            // CustomActionAttribute count as actions; any other name throws ArgumentException.
            var method = typeof(RegistryActions).GetMethod(customAction, BindingFlags.Public | BindingFlags.Static);
            if (method == null || method.GetCustomAttribute<CustomActionAttribute>() == null)
                throw new ArgumentException("No custom action " + customAction, nameof(customAction));
            // The session is the method's only argument, and the object it returns is cast to
            // ActionResult.
            return (ActionResult)method.Invoke(null, new object[] { session });
        }
    }
}
