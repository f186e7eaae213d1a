/*
 * Generic Oracle data access whose methods each open their own connection from the connection
 * string read when the instance is built. GetList runs a query and fills one new T per row by
 * matching public property names to column names. InsertOrUpdate and SaveStatus run write
 * statements, log any failure and report it as false. AddRowSincronizacaoMoovin first calls
 * GetLastId to read the highest ID in SINCRONIZACAOMOOVIN, then inserts the next row after it.
 */
using System.Reflection;
using IntegracaoMoovinV2.Models;
using Oracle.ManagedDataAccess.Client;

namespace IntegracaoMoovinV2.Contexts
{
    public class DbContext<T>
    {
        string connectionString = AppSettings.GetValue("connectionString");

        public List<T> GetList(string query)
        {
            List<T> lista = new List<T>();

            using (OracleConnection conn = new OracleConnection(connectionString))
            {
                conn.Open();

                using (OracleCommand command = new OracleCommand(query, conn))
                {
                    OracleDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        // T needs a public parameterless constructor, and every public property of
                        // T must match a column name in the query result. A missing column makes
                        // the indexer throw, and GetList has no catch, so the exception reaches
                        // the caller.
                        Type instanceType = typeof(T);

                        // Criação de uma instância da classe genérica T
                        T instance = (T)Activator.CreateInstance(instanceType);

                        // Acessando todas as propriedades da classe genérica T
                        PropertyInfo[] properties = instanceType.GetProperties();

                        // Iterando sobre as propriedades e acessando informações
                        foreach (PropertyInfo property in properties)
                        {
                            // Convert.ChangeType cannot target Nullable<T>, so an int? property
                            // converts to int instead.
                            Type tipo = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                            object valor = reader[property.Name];

                            // Coluna nula em propriedade que não é texto: mantém o valor padrão (nulo, se anulável).
                            if (valor is DBNull && tipo != typeof(string))
                            {
                                continue;
                            }

                            // Each value goes through its text form before conversion, so NUMBER
                            // 12.5 becomes "12.5" and then a decimal. A null column on a string
                            // property becomes an empty string, because DBNull.ToString() returns
                            // "".
                            property.SetValue(instance, Convert.ChangeType(
                                valor.ToString(), tipo)
                                );
                        }

                        lista.Add(instance);
                    }
                }
            }

            return lista;
        }

        /// <summary>
        /// Runs the given SQL exactly as passed. It returns true once ExecuteNonQuery finishes,
        /// even if no rows changed, and returns false after logging any exception.
        /// </summary>
        public bool InsertOrUpdate(string sql)
        {
            bool retorno = false;
            try
            {
                using (OracleConnection conn = new OracleConnection(connectionString))
                {
                    conn.Open();

                    using (OracleCommand command = new OracleCommand(sql, conn))
                    {
                        command.ExecuteNonQuery();
                        retorno = true;
                    }

                    conn.Close();
                }
                return retorno;
            }
            catch (Exception ex)
            {
                Log.WriteLog("Erro ao executar insert/update da tabela: " + ex.ToString());
                return false;
            }
        }


        public bool SaveStatus(long id, string status)
        {
            string sql = "UPDATE ADDERISINC SET STATUS=:status WHERE ID = :id";

            bool retorno = false;
            try
            {
                using (OracleConnection conn = new OracleConnection(connectionString))
                {
                    conn.Open();

                    using (OracleCommand command = new OracleCommand(sql, conn))
                    {
                        // OracleCommand binds parameters by position by default, so they are added
                        // in the same order as :status and :id appear in the SQL.
                        command.Parameters.Add("status", status);
                        command.Parameters.Add("id", id);

                        command.ExecuteNonQuery();
                        retorno = true;
                    }

                    conn.Close();
                }
                return retorno;
            }
            catch (Exception ex)
            {
                Log.WriteLog("Erro ao salvar o status na tabela de sincronização: " + ex.ToString());
                return false;
            }
        }
    

        /// <summary>
        /// The process argument only appears in the log message. Unlike the other methods, a
        /// failure here is logged and rethrown, not turned into false.
        /// </summary>
        public long GetLastId(string process)
        {
            long lastId = 0;
            // COALESCE makes an empty table return 0 rather than NULL.
            string query = "SELECT COALESCE(MAX(ID), 0) FROM SINCRONIZACAOMOOVIN";
            try
            {
                using (OracleConnection conn = new OracleConnection(connectionString))
                {
                    conn.Open();

                    using (OracleCommand command = new OracleCommand(query, conn))
                    {
                        OracleDataReader reader = command.ExecuteReader();

                        while (reader.Read())
                        {
                            lastId = Convert.ToInt64(reader[0].ToString());
                        }

                    }
                }
                return lastId;
            }
            catch (Exception ex)
            {
                Log.WriteLog($"Erro ao salvar os registros de {process}. Erro: {ex.Message} - {ex.StackTrace}");
                throw;
            }
        }

        public bool AddRowSincronizacaoMoovin(long id, string status, string tipoTabela)
        {
            string sql = "INSERT INTO SINCRONIZACAOMOOVIN (ID, GRADEPRODUTO, DATA, STATUS, TIPOSINCRONIZACAO) VALUES (:id, :gradeProduto, :data, :status, :tiposincronizacao)";

            try
            {
                // Any exception from GetLastId is caught below, so this method returns false. The
                // new row gets the current maximum plus one: a maximum of 41 gives 42, and an
                // empty table gives 1.
                long lastId = GetLastId("produtos");

                using (OracleConnection conn = new OracleConnection(connectionString))
                {
                    conn.Open();

                    using (OracleCommand command = new OracleCommand(sql, conn))
                    {
                        command.Parameters.Add("id", lastId + 1);
                        // The id argument goes into GRADEPRODUTO, not ID. As with SaveStatus,
                        // parameters are added in the same order as their placeholders.
                        command.Parameters.Add("gradeProduto", id);
                        // The date is sent as day/month/year text, and the database converts it
                        // for the DATA column.
                        command.Parameters.Add("data", DateTime.Now.ToString("dd/MM/yyyy"));
                        command.Parameters.Add("status", status);
                        command.Parameters.Add("tiposincronizacao", tipoTabela);


                        command.ExecuteNonQuery();
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("Erro ao tentar salvar o status da sincronização. Erro : " + ex.Message + " " + ex.StackTrace);
                return false;
            }
        }
    }
}
