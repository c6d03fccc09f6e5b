// Stand-in for System.Data.OleDb (Access / SQL Server through OLE DB), which neither runs on this
// host nor is implemented by Mono. Compiled into the site's assembly, these classes take the place
// of System.Data's and hand every call on to SQLite through Mono.Data.Sqlite. Only the members the
// site calls are here; the SQL is translated only where SQLite does not accept it as written.
namespace System.Data.OleDb
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Text.RegularExpressions;
    using System.Web;
    using Mono.Data.Sqlite;

    public sealed class OleDbConnection : IDisposable
    {
        internal SqliteConnection Inner;

        static OleDbConnection()
        {
            SqliteFunction.RegisterFunction(typeof(NowFunction));
            SqliteFunction.RegisterFunction(typeof(GetDateFunction));
            SqliteFunction.RegisterFunction(typeof(NewIdFunction));
        }

        /// <summary>
        /// Only the Data Source entry is kept, and every other key, Provider included, is dropped;
        /// the real OleDbConnection rejects a string that has no Provider.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            string file = null;
            foreach (string part in (connectionString ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0 && part.Substring(0, eq).Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    file = part.Substring(eq + 1).Trim();
                }
            }
            if (file != null && file.StartsWith("|DataDirectory|", StringComparison.OrdinalIgnoreCase))
            {
                string dir = AppDomain.CurrentDomain.GetData("DataDirectory") as string;
                if (string.IsNullOrEmpty(dir))
                {
                    dir = IO.Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data");
                }
                file = IO.Path.Combine(dir, file.Substring("|DataDirectory|".Length).TrimStart('\\', '/'));
            }
            Inner = new SqliteConnection("Data Source=" + file + ";Version=3;");
        }

        public void Open()
        {
            Inner.Open();
            // The real connection has no such step; this busy timeout makes SQLite wait up to 10
            // seconds on a locked database instead of failing at once.
            using (SqliteCommand pragma = new SqliteCommand("PRAGMA busy_timeout=10000;", Inner))
            {
                pragma.ExecuteNonQuery();
            }
        }

        public void Close()
        {
            Inner.Close();
        }

        public void Dispose()
        {
            Inner.Dispose();
        }

        // Access and SQL Server spellings that SQLite rejects, turned into SQLite's own.
        internal static string Translate(string sql)
        {
            sql = Regex.Replace(sql, @"\bdelete\s+\*\s+from\b", "delete from", RegexOptions.IgnoreCase);
            Regex top = new Regex(@"\bselect\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
            Match m;
            // For example, select top 5 * from a where id in (select top 2 id from b) becomes
            // select * from a where id in (select id from b limit 2) limit 5: the outer top is
            // rewritten first, then the next pass finds the inner one.
            while ((m = top.Match(sql)).Success)
            {
                // The limit goes where this select ends: before the bracket that closes it, or at the end.
                int depth = 0;
                int end = sql.Length;
                bool quoted = false;
                for (int i = m.Index + m.Length; i < sql.Length; i++)
                {
                    char c = sql[i];
                    if (c == '\'')
                    {
                        quoted = !quoted;
                    }
                    else if (!quoted && c == '(')
                    {
                        depth++;
                    }
                    else if (!quoted && c == ')' && depth-- == 0)
                    {
                        end = i;
                        break;
                    }
                }
                string body = sql.Substring(m.Index + m.Length, end - m.Index - m.Length).TrimEnd().TrimEnd(';');
                sql = sql.Substring(0, m.Index) + "select " + body + " limit " + m.Groups[1].Value + sql.Substring(end);
            }
            return sql;
        }
    }

    public sealed class OleDbCommand : IDisposable
    {
        private readonly string commandText;
        private readonly OleDbConnection connection;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
        }

        internal SqliteCommand Build()
        {
            return new SqliteCommand(OleDbConnection.Translate(commandText), connection.Inner);
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = Build())
            {
                return command.ExecuteNonQuery();
            }
        }

        // The rows are read at once and the SQLite statement is released, so a table can be
        // written while a reader on it is still open; CloseConnection closes the connection here.
        public OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            OleDbDataReader reader;
            using (SqliteCommand command = Build())
            using (SqliteDataReader inner = command.ExecuteReader())
            {
                reader = new OleDbDataReader(inner);
            }
            if ((behavior & CommandBehavior.CloseConnection) != 0)
            {
                connection.Close();
            }
            return reader;
        }

        public void Dispose()
        {
        }
    }

    public sealed class OleDbDataAdapter : IDisposable
    {
        private readonly OleDbCommand command;
        private readonly OleDbConnection connection;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            connection = selectConnection;
            command = new OleDbCommand(selectCommandText, selectConnection);
        }

        public int Fill(DataSet dataSet)
        {
            bool opened = connection.Inner.State != ConnectionState.Open;
            if (opened)
            {
                connection.Open();
            }
            try
            {
                using (SqliteCommand select = command.Build())
                using (SqliteDataAdapter adapter = new SqliteDataAdapter(select))
                {
                    return adapter.Fill(dataSet);
                }
            }
            finally
            {
                if (opened)
                {
                    connection.Close();
                }
            }
        }

        public void Dispose()
        {
        }
    }

    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly string[] names;
        private readonly Type[] types;
        private readonly List<object[]> rows = new List<object[]>();
        private readonly int recordsAffected;
        private int position = -1;
        private bool closed;

        internal OleDbDataReader(SqliteDataReader inner)
        {
            names = new string[inner.FieldCount];
            types = new Type[inner.FieldCount];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = inner.GetName(i);
                types[i] = inner.GetFieldType(i);
            }
            while (inner.Read())
            {
                object[] row = new object[names.Length];
                inner.GetValues(row);
                rows.Add(row);
            }
            recordsAffected = inner.RecordsAffected;
        }

        public override bool Read()
        {
            if (position < rows.Count)
            {
                position++;
            }
            return position < rows.Count;
        }

        public override object this[int ordinal]
        {
            get { return GetValue(ordinal); }
        }

        public override object this[string name]
        {
            get { return GetValue(GetOrdinal(name)); }
        }

        public override int GetOrdinal(string name)
        {
            for (int i = 0; i < names.Length; i++)
            {
                if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            throw new IndexOutOfRangeException(name);
        }

        public override object GetValue(int ordinal)
        {
            if (position < 0 || position >= rows.Count)
            {
                throw new InvalidOperationException("No data exists for the row/column.");
            }
            return rows[position][ordinal];
        }

        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, names.Length);
            Array.Copy(rows[position], values, n);
            return n;
        }

        /// <summary>
        /// Only a flag is set, so rows stay readable after Close, whereas the real reader throws
        /// once it is closed.
        /// </summary>
        public override void Close()
        {
            closed = true;
        }

        public override int FieldCount { get { return names.Length; } }
        public override bool HasRows { get { return rows.Count > 0; } }
        public override bool IsClosed { get { return closed; } }
        public override int RecordsAffected { get { return recordsAffected; } }
        public override int Depth { get { return 0; } }
        /// <summary>
        /// Only the first result set is read, so the later selects of a batch are lost; OleDb's
        /// NextResult would move on to them.
        /// </summary>
        public override bool NextResult() { return false; }
        public override string GetName(int ordinal) { return names[ordinal]; }
        public override Type GetFieldType(int ordinal) { return types[ordinal]; }
        public override string GetDataTypeName(int ordinal) { return types[ordinal].Name; }
        public override bool IsDBNull(int ordinal) { return GetValue(ordinal) is DBNull; }
        /// <summary>
        /// These getters go through Convert, so a text column read by GetInt32 is parsed, where the
        /// real reader throws InvalidCastException for a mismatched type.
        /// </summary>
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return new Guid(GetString(ordinal)); }
        /// <summary>
        /// Chunked reads of binary and long text columns, which OleDb supports, are refused here.
        /// </summary>
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { throw new NotSupportedException(); }

        public override IEnumerator GetEnumerator()
        {
            return new DbEnumerator(this);
        }
    }

    /// <summary>
    /// now and getdate return the local time as text in the server culture's format, and newid
    /// returns a GUID string, where Access and SQL Server return date and GUID values.
    /// </summary>
    [SqliteFunction(Name = "now", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal sealed class NowFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Now.ToString();
        }
    }

    [SqliteFunction(Name = "getdate", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal sealed class GetDateFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return DateTime.Now.ToString();
        }
    }

    [SqliteFunction(Name = "newid", Arguments = 0, FuncType = FunctionType.Scalar)]
    internal sealed class NewIdFunction : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return Guid.NewGuid().ToString();
        }
    }
}
