// Stand-in for Windows Installer (the host program that runs custom actions) and the
// Microsoft.Deployment.WindowsInstaller (DTF) classes that 013 calls; the real ones call msi.dll,
// which no machine here has. The install database's tables are held in memory, loaded from an XML
// file: <database><table name="Registry" columns="Registry Root:i Key Name Value Component_">
// <row Registry="r1" Root="1" .../></table>...</database>. ":i" marks an integer column, an omitted
// attribute is a null field and the first column is the primary key. The Property table gives the
// session's first properties. Views take "SELECT columns FROM table" only.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Deployment.WindowsInstaller
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class CustomActionAttribute : Attribute
    {
    }

    public enum ActionResult
    {
        Success,
        NotExecuted,
    }

    /// <summary>msidbRegistryRoot* values of the Root column.</summary>
    public enum RegistryRoot
    {
        UserOrMachine = -1,
        ClassesRoot = 0,
        CurrentUser = 1,
        LocalMachine = 2,
        Users = 3,
    }

    /// <summary>msidbLocatorType* bits of a locator's Type column.</summary>
    [Flags]
    public enum LocatorTypes
    {
        Directory = 0,
        FileName = 1,
        RawValue = 2,
        SixtyFourBit = 16,
    }

    /// <summary>msidbRemoveFileInstallMode* values of the InstallMode column.</summary>
    [Flags]
    public enum RemoveFileModes
    {
        None = 0,
        OnInstall = 1,
        OnRemove = 2,
    }

    public sealed class Session
    {
        private readonly SortedDictionary<string, string> properties = new SortedDictionary<string, string>(StringComparer.Ordinal);

        /// <summary>The host starts a session on a database; its Property table gives the first properties.</summary>
        public Session(Database database)
        {
            Database = database;
            if (database.IsTablePersistent("Property"))
                foreach (var row in database.Tables["Property"].Rows)
                    this[(string)row.Values[0]] = (string)row.Values[1];
        }

        public Database Database { get; }

        /// <summary>Lines the session logged, for the host to show.</summary>
        public List<string> LogLines { get; } = new List<string>();

        public IReadOnlyDictionary<string, string> Properties => properties;

        /// <summary>An unset property reads as empty; setting it empty removes it.</summary>
        public string this[string property]
        {
            get { return properties.TryGetValue(property, out var value) ? value : string.Empty; }
            set
            {
                if (string.IsNullOrEmpty(value)) properties.Remove(property);
                else properties[property] = value;
            }
        }

        /// <summary>The message is formatted as the installer does: "[\[]" gives "[" and so on.</summary>
        public void Log(string msg)
        {
            LogLines.Add(Regex.Replace(msg, @"\[\\(.)\]", "$1"));
        }

        public void Log(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }
    }

    public sealed class Database
    {
        public Database(string path) : this(XElement.Load(path))
        {
        }

        public Database(XElement database)
        {
            Tables = new Dictionary<string, TableInfo>(StringComparer.Ordinal);
            foreach (var table in database.Elements("table"))
            {
                var info = new TableInfo((string)table.Attribute("name"),
                    ((string)table.Attribute("columns")).Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
                foreach (var row in table.Elements("row"))
                    info.Add(info.Columns.Select(c => info.Parse(c, (string)row.Attribute(c))).ToArray(), false);
                Tables.Add(info.Name, info);
            }
        }

        public IDictionary<string, TableInfo> Tables { get; }

        public bool IsTablePersistent(string table)
        {
            return Tables.ContainsKey(table);
        }

        public View OpenView(string sql)
        {
            var match = Regex.Match(sql, @"^\s*SELECT\s+(.+?)\s+FROM\s+`?(\w+)`?\s*$", RegexOptions.IgnoreCase);
            if (!match.Success || !Tables.TryGetValue(match.Groups[2].Value, out var table))
                throw new ArgumentException("Unsupported query or unknown table: " + sql, "sql");
            var columns = match.Groups[1].Value.Trim() == "*" ? table.Columns
                : match.Groups[1].Value.Split(',').Select(c => c.Trim().Trim('`')).ToArray();
            return new View(table, columns);
        }
    }

    public sealed class TableInfo
    {
        private readonly HashSet<string> integerColumns = new HashSet<string>();

        internal TableInfo(string name, string[] columns)
        {
            Name = name;
            Columns = columns.Select(c => c.Split(':')[0]).ToArray();
            foreach (var column in columns.Where(c => c.EndsWith(":i")))
                integerColumns.Add(column.Split(':')[0]);
        }

        public string Name { get; }

        public string[] Columns { get; }

        public string SqlSelectString => "SELECT " + string.Join(", ", Columns.Select(c => "`" + c + "`")) + " FROM `" + Name + "`";

        internal List<Row> Rows { get; } = new List<Row>();

        internal object Parse(string column, string text)
        {
            return text == null || !integerColumns.Contains(column) ? (object)text : int.Parse(text);
        }

        /// <summary>Adds a row; the first column is the primary key and may not repeat.</summary>
        internal void Add(object[] values, bool temporary)
        {
            if (Rows.Any(r => Equals(r.Values[0], values[0])))
                throw new InvalidOperationException($"{Name}: a row with key '{values[0]}' exists");
            Rows.Add(new Row { Values = values, Temporary = temporary });
        }
    }

    internal sealed class Row
    {
        public object[] Values;
        public bool Temporary;
    }

    public sealed class View : IEnumerable<Record>, IDisposable
    {
        private readonly TableInfo table;
        private readonly string[] columns;
        private List<Row> fetched;

        internal View(TableInfo table, string[] columns)
        {
            this.table = table;
            this.columns = columns;
        }

        /// <summary>Takes the rows the view will fetch; later changes to the table don't change them.</summary>
        public void Execute()
        {
            fetched = table.Rows.ToList();
        }

        public IEnumerator<Record> GetEnumerator()
        {
            if (fetched == null) throw new InvalidOperationException("View not executed");
            return fetched.Select(r => new Record(columns, columns.Select(c => r.Values[Array.IndexOf(table.Columns, c)]).ToArray(), r)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>Deletes the row the record was fetched from.</summary>
        public void Delete(Record record)
        {
            table.Rows.Remove(record.Row);
        }

        /// <summary>Adds the record as a row that lives only for this session.</summary>
        public void InsertTemporary(Record record)
        {
            table.Add(table.Columns.Select(c => Array.IndexOf(columns, c) < 0 ? null : record[c]).ToArray(), true);
        }

        public void Dispose()
        {
        }
    }

    public sealed class Record : IDisposable
    {
        private readonly string[] columns;
        private readonly object[] values;

        internal Record(string[] columns, object[] values, Row row)
        {
            this.columns = columns;
            this.values = values;
            Row = row;
        }

        internal Row Row { get; }

        /// <summary>Whether the row was fetched from a temporary row.</summary>
        public bool Temporary => Row.Temporary;

        /// <summary>A field by its column name; a null field reads as null.</summary>
        public object this[string fieldName]
        {
            get { return values[Field(fieldName)]; }
            set { values[Field(fieldName)] = value; }
        }

        public string GetString(string fieldName)
        {
            return this[fieldName]?.ToString();
        }

        public int GetInteger(string fieldName)
        {
            return Convert.ToInt32(this[fieldName]);
        }

        private int Field(string fieldName)
        {
            var index = Array.IndexOf(columns, fieldName);
            if (index < 0) throw new ArgumentOutOfRangeException("fieldName", fieldName, "No such column");
            return index;
        }

        public void Dispose()
        {
        }
    }
}
