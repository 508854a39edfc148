/*
 * Runs two installer custom actions by name through InstallerExample.Play against a Session built
 * over a Database, then checks the resulting table rows, session properties and log lines. The
 * first case loads its database from data/Install.xml in the test output. The second builds an
 * ExRegLocator table in memory whose rows point at a registry key the test creates under the
 * current user and deletes afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Examples;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Xunit;

namespace Tests.CustomActions
{
    public class RegistryActionsTests
    {
        [Fact]
        public void PlaceholdersExpandIntoTemporaryRows()
        {
            var session = new Session(new Database(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "Install.xml")));

            // The expected rows pair each registry row with its value and Temporary flag: regList
            // and regPort stay as they were, while regPaths and regName come out temporary. The
            // log line shows regName's value before expansion, holding the {~ProductName}
            // placeholder.
            Assert.Equal(ActionResult.Success, InstallerExample.Play(session, "RegExpandMiltiValueEntries"));
            using (var view = session.Database.OpenView("SELECT Registry, Value FROM Registry"))
            {
                view.Execute();
                Assert.Equal(new[] { "regList [~]a[~][~]b[~] False", "regPort #8080 False",
                        "regPaths /opt/restaurantpos/bin[~]/opt/restaurantpos/logs True", "regName Restaurant POS True" },
                    view.Select(r => $"{r["Registry"]} {r["Value"]} {r.Temporary}"));
            }
            Assert.Contains("RegExpandMiltiValueEntries: Processing row Id: regName, Value: {~ProductName}", session.LogLines);
        }

        [Fact]
        public void RegistryValuesThatExistBecomeProperties()
        {
            const string key = @"Software\RestaurantPosTests013";
            var file = Path.GetTempFileName();
            // HOME is read so the expected values can show the expand-string entries after %HOME%
            // is substituted.
            var home = Environment.GetEnvironmentVariable("HOME");
            try
            {
                using (var regKey = Registry.CurrentUser.CreateSubKey(key))
                {
                    regKey.SetValue("str", "plain");
                    regKey.SetValue("exp", "%HOME%/x", RegistryValueKind.ExpandString);
                    regKey.SetValue("multi", new[] { "a", "b" });
                    regKey.SetValue("bin", new byte[] { 1 });
                    regKey.SetValue("dword", 5);
                    regKey.SetValue("qword", 1234567890123L, RegistryValueKind.QWord);
                    regKey.SetValue("dir", "%HOME%", RegistryValueKind.ExpandString);
                    regKey.SetValue("nodir", "/nonexistent/dir");
                    regKey.SetValue("file", file);
                    regKey.SetValue("nofile", "/nonexistent/file");
                }
                // Each row is Property, Root, Name and an optional Type. BAD uses root 9, and
                // NOFILE has no Type, so a null attribute is passed, which XElement skips.
                var rows = new[] { "STR -1 str 2", "EXP 1 exp 18", "MULTI 1 multi 2", "BIN 1 bin 2", "BAD 9 str 2", "DWORD 1 dword 18",
                    "QWORD 1 qword 2", "DIR 1 dir 16", "NODIR 1 nodir 0", "FILE 1 file 1", "NOFILE 1 nofile" };
                var session = new Session(new Database(new XElement("database", new XElement("table",
                    new XAttribute("name", "ExRegLocator"), new XAttribute("columns", "Property Root:i Key Name Type:i"),
                    rows.Select(r => r.Split(' ')).Select(f => new XElement("row", new XAttribute("Property", f[0]), new XAttribute("Root", f[1]),
                        new XAttribute("Key", key), new XAttribute("Name", f[2]), f.Length > 3 ? new XAttribute("Type", f[3]) : null))))));

                Assert.Equal(ActionResult.Success, InstallerExample.Play(session, "ExRegLocator"));
                // Traced from the rows: BIN is dropped with a log line, BAD with a Root error, and
                // NODIR and NOFILE because their paths don't exist. DIR gains a trailing slash,
                // DWORD and QWORD get a # prefix, and MULTI joins a and b with [~].
                Assert.Equal($"DIR={home}/;DWORD=#5;EXP=#%{home}/x;FILE={file};MULTI=a[~]b;QWORD=#1234567890123;STR=plain",
                    string.Join(";", session.Properties.Select(p => p.Key + "=" + p.Value)));
                Assert.Contains("binary values is unsupported", session.LogLines);
                Assert.Contains(session.LogLines, l => l.StartsWith("ExRegLocator: Unexpected value in Root column"));
            }
            finally
            {
                // Passing false keeps DeleteSubKeyTree from throwing if the key was never created.
                Registry.CurrentUser.DeleteSubKeyTree(key, false);
                File.Delete(file);
            }
            // A database with no ExRegLocator table leaves the action NotExecuted.
            Assert.Equal(ActionResult.NotExecuted, InstallerExample.Play(new Session(new Database(new XElement("database"))), "ExRegLocator"));
        }
    }
}
