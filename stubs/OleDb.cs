// Stand-in for the System.Data.OleDb classes that the legend editor calls: Mono's OleDb only throws
// NotImplementedException, and the host's Access engine can't be had here. They are declared in namespace
// LegendEditor, where C# finds them before the System.Data.OleDb types that System.Data also holds, so the
// code's "using System.Data.OleDb;" stays; without this assembly's reference the real OleDb comes back on Windows.
// The connection opens the file of an Access connection string ("Provider=...;Data Source=<file>") as a SQLite
// database through Mono.Data.Sqlite. The Access engine's part for the statements that the code sends is done here:
// positional parameters, values converted to their OleDbType, "delete* from", UPDATE ... INNER JOIN ... SET and
// reserved words after a dot; the rest is handed to SQLite.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace LegendEditor
{
    /// <summary>
    /// Only three members, numbered from 0, unlike System.Data.OleDb.OleDbType, where Integer is 3,
    /// Double is 5 and VarChar is 200.
    /// </summary>
    public enum OleDbType { VarChar, Integer, Double }

    public class OleDbException : Exception
    {
        public OleDbException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    public class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection sqlite;

        public OleDbConnection(string connectionString)
        {
            var access = new DbConnectionStringBuilder { ConnectionString = connectionString };
            sqlite = new SqliteConnection("Data Source=" + access["Data Source"]);
        }

        public void Open()
        {
            OleDbCommand.Run(() => { sqlite.Open(); return 0; });
        }

        public void Dispose()
        {
            sqlite.Dispose();
        }
    }

    public class OleDbParameter
    {
        private readonly OleDbType? type;

        /// <summary>
        /// The name is dropped here, whereas the real OleDbParameter keeps it as ParameterName.
        /// </summary>
        public OleDbParameter(string name, OleDbType type)
        {
            this.type = type;
        }

        internal OleDbParameter(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        internal object Converted()
        {
            if (Value == null || Value is DBNull || type == null)
                return Value;

            switch (type)
            {
                case OleDbType.Integer: return Convert.ToInt32(Value, CultureInfo.InvariantCulture);
                case OleDbType.Double: return Convert.ToDouble(Value, CultureInfo.InvariantCulture);
                default: return Convert.ToString(Value, CultureInfo.InvariantCulture);
            }
        }
    }

    public class OleDbParameterCollection
    {
        internal readonly List<OleDbParameter> list = new List<OleDbParameter>();

        public OleDbParameter Add(OleDbParameter parameter)
        {
            list.Add(parameter);
            return parameter;
        }

        /// <summary>
        /// The name is ignored and only the value is kept, unlike the real collection, which stores
        /// it in the new parameter's ParameterName.
        /// </summary>
        public OleDbParameter AddWithValue(string name, object value)
        {
            return Add(new OleDbParameter(value));
        }

        public void Clear()
        {
            list.Clear();
        }
    }

    public class OleDbCommand : IDisposable
    {
        public OleDbCommand()
        {
        }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public OleDbConnection Connection { get; set; }
        /// <summary>
        /// Stored but never read, so StoredProcedure or TableDirect runs the text as plain SQL,
        /// unlike the real command.
        /// </summary>
        public CommandType CommandType { get; set; } = CommandType.Text;
        public string CommandText { get; set; }
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = ToSqlite())
                return Run(() => cmd.ExecuteNonQuery());
        }

        /// <summary>
        /// An empty body here, unlike the real OleDbCommand, whose Dispose releases the command.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// The command in SQLite's dialect, each placeholder (? or @name) bound to the next parameter.
        /// </summary>
        internal SqliteCommand ToSqlite()
        {
            string sql = Regex.Replace(CommandText, @"delete\s*\*\s*from", "DELETE FROM", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql,
                @"UPDATE\s+(\S+)\s+AS\s+(\w+)\s+INNER\s+JOIN\s+(\S+)\s+AS\s+(\w+)\s+ON\s+(.+?)\s+SET\s+\2\.(.+)$",
                "UPDATE $1 AS $2 SET $6 FROM $3 AS $4 WHERE $5", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            sql = Regex.Replace(sql, @"\b([A-Za-z_]\w*)\.([A-Za-z_]\w*)\b", "$1.[$2]");

            SqliteCommand cmd = new SqliteCommand(Connection.sqlite);
            int next = 0;
            cmd.CommandText = Regex.Replace(sql, @"\?|@\w+", m =>
            {
                string name = "@p" + next;
                cmd.Parameters.AddWithValue(name, Parameters.list[next++].Converted());
                return name;
            });
            return cmd;
        }

        internal static T Run<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (DbException e)
            {
                throw new OleDbException(e.Message, e);
            }
        }
    }

    public class OleDbDataAdapter
    {
        public OleDbDataAdapter()
        {
        }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection connection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, connection);
        }

        public OleDbCommand SelectCommand { get; set; }
        public DataTableMappingCollection TableMappings { get; } = new DataTableMappingCollection();

        public int Fill(DataSet dataSet, string srcTable)
        {
            using (SqliteDataAdapter adapter = ToSqlite())
                return OleDbCommand.Run(() => adapter.Fill(dataSet, srcTable));
        }

        public int Fill(DataTable dataTable)
        {
            using (SqliteDataAdapter adapter = ToSqlite())
                return OleDbCommand.Run(() => adapter.Fill(dataTable));
        }

        private SqliteDataAdapter ToSqlite()
        {
            SqliteDataAdapter adapter = new SqliteDataAdapter(SelectCommand.ToSqlite());
            foreach (DataTableMapping mapping in TableMappings)
                adapter.TableMappings.Add(mapping.SourceTable, mapping.DataSetTable);
            return adapter;
        }
    }
}
