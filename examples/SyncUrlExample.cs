/*
 * Builds a synchronization address from a host, a port, a method name and optional name=value
 * query pairs, using the shared SyncUrlHelperSingleton, and prints it.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using midaRex.Pos.Synchronization.Helpers;

namespace Examples
{
    /// <summary>
    /// sync-url &lt;host&gt; &lt;port&gt; &lt;method&gt; [name=value ...]: prints the POS sync address of a method.
    /// </summary>
    public static class SyncUrlExample
    {
        public static int Run(string[] args)
        {
            if (args.Length < 4)
            {
                Console.Error.WriteLine("usage: sync-url <host> <port> <method> [name=value ...]");
                return 2;
            }
            var parameters = new NameValueCollection();
            // Splitting with a limit of 2 keeps later '=' signs in the value, so "q=a=b" gives
            // name q and value "a=b". An argument without '=' gets an empty value.
            foreach (var pair in args.Skip(4).Select(arg => arg.Split(new[] { '=' }, 2)))
                parameters.Add(pair[0], pair.Length > 1 ? pair[1] : "");
            // The base is set on the shared instance before GetUri runs, and a port that is not a
            // number makes int.Parse throw.
            SyncUrlHelperSingleton.Instance.UpdateBaseUri(args[1], int.Parse(args[2]));
            Console.WriteLine(SyncUrlHelperSingleton.Instance.GetUri(args[3], parameters).AbsoluteUri);
            return 0;
        }
    }
}
