/*
 * Reads price rows from Oracle using query text taken from the "selectPrice" setting. Each row's
 * GRADEPRODUTO, PRECO and PRECOPROMOCIONAL columns are mapped into a PriceViewRow. SaveStatus
 * records results through DbContext under the category "PRECO".
 */
using IntegracaoMoovinV2.Interfaces;
using IntegracaoMoovinV2.Models;
using Oracle.ManagedDataAccess.Client;
using System.Collections.Generic;
namespace IntegracaoMoovinV2.Contexts
{
    public class PriceContext : IObject<PriceViewRow>
    {

        protected readonly DbContext<PriceViewRow> _context = new DbContext<PriceViewRow>();

        public List<PriceViewRow> GetList()
        {
            string conn = AppSettings.GetValue("connectionString");
            string select = AppSettings.GetValue("selectPrice");
            List<PriceViewRow> priceList = new List<PriceViewRow>();
            using (OracleConnection dbconn = new OracleConnection(conn))
            {
                dbconn.Open();
                using (OracleCommand command = new OracleCommand(select, dbconn))
                {
                    OracleDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        // Prices are parsed from their string form. A NULL column becomes an empty
                        // string, which makes decimal.Parse throw, and GetList has no catch, so
                        // the exception reaches the caller.
                        priceList.Add(
                            new PriceViewRow
                            {
                                gradeProduto = reader["GRADEPRODUTO"].ToString(),
                                preco = decimal.Parse(reader["PRECO"].ToString()),
                                precoPromocional = decimal.Parse(reader["PRECOPROMOCIONAL"].ToString())
                            }
                        );
                    };
                }
            }
            return priceList;
        }

        public bool SaveStatus(long id, string status)
        {
            return _context.AddRowSincronizacaoMoovin(id, status, "PRECO");
        }
    }
}
