/*
 * Starts a private PostgreSQL server for the tests and builds the NHibernate configuration and
 * session factory for it. The constructor makes a temp folder, picks a free loopback port, runs
 * initdb and pg_ctl start, and then configures sessions. Dispose reverses this: it closes the
 * session factory, stops the server and deletes the folder. When the tests run as root, every
 * PostgreSQL tool runs as the postgres user through runuser, and that user is given the folder
 * first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Examples;
using NHibernate;
using Configuration = NHibernate.Cfg.Configuration;

namespace Tests.DataLayer
{
    /// <summary>
    /// A PostgreSQL server of the tests' own (Debian's postgresql): initdb and pg_ctl in a temp folder, on
    /// 127.0.0.1 and a free port, as the postgres user when the tests run as root; stopped and removed on Dispose.
    /// </summary>
    public sealed class PostgresServer : IDisposable
    {
        private static readonly bool AsRoot = Environment.UserName == "root";
        /// <summary>
        /// Takes the last version folder after ordering by name length and then by name; for "12"
        /// and "16" it takes "16".
        /// </summary>
        private readonly string bin = Directory.GetDirectories("/usr/lib/postgresql").OrderBy(d => d.Length).ThenBy(d => d).Last() + "/bin/";
        /// <summary>
        /// A new folder per instance, so parallel servers never share data or sockets.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "pg" + Guid.NewGuid().ToString("N"));

        public readonly string ConnectionString;
        public readonly Configuration Configuration;
        public readonly ISessionFactory Sessions;

        public PostgresServer()
        {
            Directory.CreateDirectory(dir);
            // initdb refuses to run as root, so the folder goes to postgres, which runs the tools.
            if (AsRoot)
                Run("chown", "postgres " + dir);
            // Port 0 asks the system for a free port; the listener is closed at once so the server
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            // Trust authentication for the postgres user so the connection string needs no
            // password; -N skips syncing files to disk.
            Pg("initdb", $"-D {dir}/data -U postgres -A trust -N");
            Pg("pg_ctl", $"-D {dir}/data -l {dir}/log -w -o \"-p {port} -k {dir} -c listen_addresses=127.0.0.1\" start");
            // Pooling off, so closed sessions do not keep connections open.
            ConnectionString = $"Host=127.0.0.1;Port={port};Username=postgres;Database=postgres;Pooling=false";
            Configuration = DataLayerExample.Configure(ConnectionString);
            Sessions = Configuration.BuildSessionFactory();
        }

        public void Dispose()
        {
            // Sessions close before the server stops; fast mode disconnects any remaining clients.
            Sessions.Dispose();
            Pg("pg_ctl", $"-D {dir}/data -m fast -w stop");
            Directory.Delete(dir, true);
        }

        private void Pg(string tool, string arguments)
        {
            if (AsRoot)
                Run("runuser", $"-u postgres -- {bin}{tool} {arguments}");
            else
                Run(bin + tool, arguments);
        }

        private static void Run(string file, string arguments)
        {
            var start = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(start))
            {
                // Both streams are read to the end before waiting, and their text goes into the
                // exception on a nonzero exit.
                var output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                    throw new InvalidOperationException($"{file} {arguments}: {output}");
            }
        }
    }
}
