/*
 * Picks an example by its first argument and runs it, returning its exit code. The whole argument
 * array is passed on, so each command reads its own arguments from index 1 onward.
 */
using System;
using System.Collections.Generic;

namespace Examples
{
    /// <summary>
    /// One short command per library part: Examples.exe &lt;command&gt; [arguments]
    /// </summary>
    public static class Program
    {
        private static readonly Dictionary<string, Func<string[], int>> Commands = new Dictionary<string, Func<string[], int>>
        {
            ["upgrade"] = UpgradeExample.Run,
            ["contracts"] = ContractsExample.Run,
            ["installer"] = InstallerExample.Run,
            ["datalayer"] = DataLayerExample.Run,
            ["plugin-api"] = PluginApiExample.Run,
            ["loyalty"] = LoyaltyExample.Run,
            ["loyalty-order"] = OrderLoyaltyExample.Run,
            ["hostconfig"] = HostConfigExample.Run,
            ["sync-url"] = SyncUrlExample.Run,
            ["protocol"] = ProtocolExample.Run,
        };

        public static int Main(string[] args)
        {
            // Both an empty command line and an unknown command name end in the usage text.
            if (args.Length == 0 || !Commands.TryGetValue(args[0], out var command))
            {
                Console.Error.WriteLine("usage: Examples.exe <" + string.Join("|", Commands.Keys) + "> [arguments]");
                // Exit code 2 marks a usage error, the same code the commands return for bad
                // arguments.
                return 2;
            }
            // For example, "loyalty-order in.json" reaches OrderLoyaltyExample.Run with args[1]
            // equal to "in.json".
            return command(args);
        }
    }
}
