// Stand-in for Oracle's client (ODP.NET): not Oracle's code. Columns are found by name case aside,
// NULL reads as DBNull and a fractional NUMBER as decimal, as ODP.NET answers them.
using Microsoft.Data.Sqlite;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleDataReader
    {
        private readonly SqliteDataReader reader;

        internal OracleDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public bool Read() => reader.Read();

        public object this[int index]
        {
            get
            {
                object value = reader.GetValue(index);
                return value is double number ? (decimal)number : value;
            }
        }

        public object this[string name]
        {
            get
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    if (string.Equals(reader.GetName(i), name, StringComparison.OrdinalIgnoreCase))
                    {
                        return this[i];
                    }
                }
                throw new IndexOutOfRangeException(name);
            }
        }
    }
}
