/*
 * Holds two Windows Installer custom actions that fill in installer data.
 * RegExpandMiltiValueEntries walks the Registry table and replaces each row whose Value holds
 * {~name} placeholders with a temporary row. In that row the placeholders are swapped for session
 * property values and the [~] separators are tidied. ExRegLocator reads each row of an optional
 * ExRegLocator table, opens the named key in the chosen hive and 32- or 64-bit view, and writes
 * the converted value into that row's property. GetValue and ConvertRegistryValue turn raw
 * registry data into the MSI-style strings stored there, checking that file and directory paths
 * exist.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using System.Text.RegularExpressions;

namespace Brarovo.Deployment.CustomActions.Common
{
    public static class RegistryActions
    {
        /// <summary>
        /// Deferred custom action to expand placeholders in Registry table values.
        /// Early bound custom action canno process registry values because of:
        /// [1] Installer--Binary Image file update operation in ICE69
        /// [2] System Error 144 in MSI log 
        /// </summary>
        [CustomAction]
        public static ActionResult RegExpandMiltiValueEntries(Session session)
        {
            using (session.AttachCustomActionTracing("RegExpandMiltiValueEntries"))
            {
                var database = session.Database;
                // Every row of the Registry table is selected; rows without a placeholder are
                // skipped one by one inside the loop.
                using (var view = database.OpenView(database.Tables[MsiTableRegistry.TableName].SqlSelectString))
                {
                    view.Execute();
                    foreach (var rec in view)
                    {
                        using (rec)
                        {
                            string value = rec.GetString("Value");
                            // Only values containing the {~ marker are rewritten, so plain values
                            // keep their persistent rows.
                            if (!value.Contains("{~")) continue;
                            
                            Trace.TraceInformation(@"Processing row Id: {0}, Value: {1}",
                                rec[MsiTableRegistry.ColumnNames.Id], value.EscapeBrackets());
                            // The row is deleted and then reinserted as temporary, so the expanded
                            // value applies only to this installer session and the database file
                            // keeps its placeholders.
                            view.Delete(rec);

                            value = session.ExpandPlaceHolder(value);

                            Trace.TraceInformation(@"Result: {0}", value.EscapeBrackets());
                            rec["Value"] = value;
                            view.InsertTemporary(rec);
                        }
                    }
                }
            }
            return ActionResult.Success;
        }

        /// <summary>
        /// Matches {~name}, where name is letters, digits or underscores, e.g. {~INSTALLDIR}.
        /// </summary>
        private static readonly Regex propertyPlaceholdeRegex = new Regex(@"(?:\{~(?'name'[a-zA-Z_0-9]+)\})",
            RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);

        /// <summary>
        /// A run of [~] tokens, each possibly followed by whitespace, at the very end of the
        /// string.
        /// </summary>
        private static readonly Regex trailingNullRegex = new Regex(@"(\[\~\]\s*)+\Z", RegexOptions.Compiled);
        private static readonly Regex repeatedNullRegEx = new Regex(@"(\[\~\]\s*)+", RegexOptions.Compiled);

        /// <summary>
        /// For example, "a{~P}[~][~]b[~]" with P = "x" becomes "ax[~][~]b[~]", then "ax[~][~]b"
        /// after the trailing run is dropped, and finally "ax[~]b".
        /// </summary>
        private static string ExpandPlaceHolder(this Session session, string input)
        {
            // Each placeholder becomes the session property with that name; a property that is not
            // set yields whatever the session returns for it.
            string result = propertyPlaceholdeRegex.Replace(input,
                match => session[match.Groups["name"].Value]);
            // Trailing separators are removed first; otherwise the collapse step below would leave
            // a single [~] at the end.
            result = trailingNullRegex.Replace(result, string.Empty);
            // не только в конце строки
            result = repeatedNullRegEx.Replace(result, @"[~]");
            return result;
        }

        private const string ExRegLocatorTableName = "ExRegLocator";

        [CustomAction]
        public static ActionResult ExRegLocator(Session session)
        {
            // Without a persistent ExRegLocator table there is nothing to search, and the action
            // reports NotExecuted.
            if (!session.Database.IsTablePersistent(ExRegLocatorTableName))
            {
                return ActionResult.NotExecuted;
            }
            var tableInfo = session.Database.Tables[ExRegLocatorTableName];

            using (session.AttachCustomActionTracing(ExRegLocatorTableName))
            using (var view = session.Database.OpenView(tableInfo.SqlSelectString))
            {
                view.Execute();
                foreach (var record in view)
                {
                    using (record)
                    {
                        try
                        {
                            var property = (string)record["Property"];
                            var rawRoot = (RegistryRoot)record["Root"];
                            var key = (string)record["Key"];
                            var name = (string)record["Name"];
                            // A null Type column defaults to FileName, so such rows are checked as
                            // file paths.
                            var type = (LocatorTypes?)(int?)record["Type"] ?? LocatorTypes.FileName;

                            // A row without a target property is rejected; the exception is caught
                            // below and only logged.
                            if (string.IsNullOrEmpty(property))
                            {
                                throw new ArgumentNullException("property");
                            }

                            RegistryHive hive;
                            switch (rawRoot)
                            {
                                    // msidbRegistryRootUserOrMachineKey
                                case RegistryRoot.UserOrMachine:
                                    // The per-user-or-machine root follows ALLUSERS: exactly "1"
                                    // picks HKEY_LOCAL_MACHINE, and any other value, including an
                                    // empty one, picks HKEY_CURRENT_USER.
                                    hive = session["ALLUSERS"] == "1"
                                        ? RegistryHive.LocalMachine // HKEY_LOCAL_MACHINE
                                        : RegistryHive.CurrentUser; // HKEY_CURRENT_USER
                                    break;
                                    // msidbRegistryRootClassesRoot
                                case RegistryRoot.ClassesRoot:
                                    hive = RegistryHive.ClassesRoot;
                                    break;
                                    // msidbRegistryRootCurrentUser
                                case RegistryRoot.CurrentUser:
                                    hive = RegistryHive.CurrentUser;
                                    break;
                                    // msidbRegistryRootLocalMachine
                                case RegistryRoot.LocalMachine:
                                    hive = RegistryHive.LocalMachine;
                                    break;
                                    // msidbRegistryRootUsers
                                case RegistryRoot.Users:
                                    hive = RegistryHive.Users;
                                    break;
                                default:
                                    throw new ArgumentOutOfRangeException("rawRoot", rawRoot,
                                        "ExRegLocator: Unexpected value in Root column");
                            }

                            // The 32-bit registry view is used unless the SixtyFourBit flag is set
                            // in Type.
                            var view64 = RegistryView.Registry32;
                            if ((type & LocatorTypes.SixtyFourBit) == LocatorTypes.SixtyFourBit)
                            {
                                view64 = RegistryView.Registry64;
                            }

                            using (var regBase = RegistryKey.OpenBaseKey(hive, view64))
                            using (var regKey = regBase.OpenSubKey(key))
                            {
                                // A missing key is logged and the property is left untouched.
                                if (regKey == null)
                                {
                                    session.Log(@"key {0}: '{1}' not exists", hive, key);
                                    continue;
                                }

                                session.Log(@"Opened {0}: '{1}'", hive, key);
                                var value = GetValue(regKey, name, type);
                                // A null result (value absent, path not found, or a None value)
                                // leaves any earlier value of the property in place.
                                if (value == null) continue;

                                session[property] = value;
                            }
                        }
                        catch (Exception e)
                        {
                            // Any failure in one row, such as a bad Root, a binary value or an
                            // unsupported type, is logged and the loop moves on, so the action
                            // still returns Success.
                            session.Log(e.Message);
                        }
                    }
                }
            }
            return ActionResult.Success;
        }

        /// <summary>
        /// Returns the string to store in the property, or null when nothing should be set.
        /// </summary>
        private static string GetValue(RegistryKey regKey, string name, LocatorTypes type)
        {
            var value = regKey.GetValue(name);
            if (value == null)
            {
                Trace.TraceInformation(@"Value '{0}' not exists", name ?? "(default)");
                return null;
            }
            // A null name reads the key's default value, shown as "(default)" in the trace.
            var kind = regKey.GetValueKind(name);
            string result = ConvertRegistryValue(value, kind);
            Trace.TraceInformation(@"Read {1} value: '{0}' = '{2}'", name ?? "(default)", kind,
                result.EscapeBrackets());

            // Only the FileName and RawValue bits take part in the switch, so extra flags such as
            // SixtyFourBit don't change which case runs.
            switch (type & (LocatorTypes.FileName | LocatorTypes.RawValue))
            {
                    // msidbLocatorTypeDirectory
                case LocatorTypes.Directory:

                    // Path checks start from the raw registry value, not from the #-prefixed
                    // string made above. Environment variables are expanded, and the result is
                    // resolved to a full path before it is tested.
                    result = Environment.ExpandEnvironmentVariables(value.ToString());
                    result = Path.GetFullPath(result);
                    if (!Directory.Exists(result))
                    {
                        Trace.TraceInformation(@"Directory not found: {0}", result);
                        return null;
                    }

                    // A found directory always ends in a separator, e.g. "...\App" becomes
                    // "...\App\".
                    result = PathHelper.EnsureTrailingPathSeparator(result);
                    break;

                    // msidbLocatorTypeFileName
                case LocatorTypes.FileName:

                    result = Environment.ExpandEnvironmentVariables(value.ToString());
                    result = Path.GetFullPath(result);
                    if (!File.Exists(result))
                    {
                        Trace.TraceInformation(@"File not found: {0}", result);
                        return null;
                    }

                    break;

                    // msidbLocatorTypeRawValue
                case LocatorTypes.RawValue:
                    // A raw value keeps the prefixed form built by ConvertRegistryValue.
                    break;

                default:
                    throw new InvalidOperationException(string.Format("Unsupported locator type: {0}", type));
            }
            return result;
        }


        /// <summary>
        /// Formats registry data the way MSI property values encode registry types; a binary value,
        /// or any kind not listed, throws.
        /// </summary>
        private static string ConvertRegistryValue(object value, RegistryValueKind kind)
        {
            if (value == null) return null;
            switch (kind)
            {
                case RegistryValueKind.Unknown:
                case RegistryValueKind.String:
                    return value.ToString();
                case RegistryValueKind.ExpandString:
                    // An expandable string keeps its %VAR% references, marked with a "#%" prefix.
                    return string.Format(@"#%{0}", value);
                case RegistryValueKind.Binary:
                    throw new InvalidOperationException("binary values is unsupported");
                case RegistryValueKind.DWord:
                case RegistryValueKind.QWord:
                    // Numbers get a "#" prefix, e.g. DWORD 5 becomes "#5".
                    return string.Format(@"#{0}", value);
                case RegistryValueKind.MultiString:
                    // Multi-string entries are joined with [~], e.g. {"a","b"} becomes "a[~]b".
                    return string.Join(@"[~]", (string[])value);
                case RegistryValueKind.None:
                    return null;
                default:
                    throw new ArgumentOutOfRangeException("kind", kind, "Unexpected value type.");
            }
        }

        /// <summary>
        /// Names of the MSI Registry table and the columns read from it; the key column shares the
        /// table's name.
        /// </summary>
        private static class MsiTableRegistry
        {
            public const string TableName = "Registry";

            public static class ColumnNames
            {
                public const string Id = "Registry";
                public const string Value = "Value";
            }
        }
    }
}
