// Stand-in for Oracle's client (ODP.NET) and server: not Oracle's code. The connection opens the
// SQLite file named by the connection string's Data Source, where Oracle's one-row table DUAL exists.
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnection : IDisposable
    {
        internal readonly SqliteConnection Sqlite;

        public OracleConnection(string connectionString)
        {
            var settings = new DbConnectionStringBuilder { ConnectionString = connectionString };
            Sqlite = new SqliteConnection(new SqliteConnectionStringBuilder
            {
                DataSource = (string)settings["Data Source"],
                Mode = SqliteOpenMode.ReadWrite
            }.ToString());
        }

        public void Open()
        {
            Sqlite.Open();
            using var command = Sqlite.CreateCommand();
            command.CommandText = "CREATE TEMP VIEW IF NOT EXISTS DUAL AS SELECT 'X' AS DUMMY";
            command.ExecuteNonQuery();
        }

        public void Close() => Sqlite.Close();

        public void Dispose() => Sqlite.Dispose();
    }
}
