// Stand-in for Oracle's client (ODP.NET) and server: not Oracle's code. Placeholders are :name; they
// bind by position (one parameter for each occurrence) unless BindByName is set, then by name, case
// aside. A placeholder left without a value fails as Oracle's ORA-01008; null and "" bind as NULL.
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleCommand : IDisposable
    {
        private readonly string sql;
        private readonly OracleConnection connection;

        public OracleCommand(string sql, OracleConnection connection)
        {
            this.sql = sql;
            this.connection = connection;
        }

        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();

        public bool BindByName { get; set; }

        public int ExecuteNonQuery()
        {
            using var command = Prepare();
            return command.ExecuteNonQuery();
        }

        public OracleDataReader ExecuteReader() => new OracleDataReader(Prepare().ExecuteReader());

        public void Dispose()
        {
        }

        private SqliteCommand Prepare()
        {
            var command = connection.Sqlite.CreateCommand();
            int position = 0;
            // String literals are kept as they are; each :name outside them becomes a SQLite parameter.
            command.CommandText = Regex.Replace(sql, @"'(?:[^']|'')*'|:(\w+)", match =>
            {
                if (!match.Groups[1].Success)
                {
                    return match.Value;
                }
                int index = BindByName
                    ? Parameters.Items.FindIndex(p => string.Equals(p.Key, match.Groups[1].Value, StringComparison.OrdinalIgnoreCase))
                    : position++;
                if (index < 0 || index >= Parameters.Items.Count)
                {
                    throw new InvalidOperationException("ORA-01008: not all variables bound");
                }
                string name = "@p" + index;
                if (!command.Parameters.Contains(name))
                {
                    object? value = Parameters.Items[index].Value;
                    command.Parameters.AddWithValue(name, value is null or "" ? DBNull.Value : value);
                }
                return name;
            });
            return command;
        }
    }

    public class OracleParameterCollection
    {
        internal readonly List<KeyValuePair<string, object?>> Items = new();

        public void Add(string name, object? value) => Items.Add(new KeyValuePair<string, object?>(name, value));
    }
}
