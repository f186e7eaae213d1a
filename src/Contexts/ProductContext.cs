/*
 * Reads product rows and, for one product and an optional colour attribute, uploads every image
 * path the image query returns to Moovin's file storage, turning each successful upload into an
 * Image for that product. GetList passes the configured product query to the generic DbContext.
 * GetImages opens its own Oracle connection and binds the product id and colour by name.
 */
using IntegracaoMoovinV2.Models;
using IntegracaoMoovinV2.Requests;
using Newtonsoft.Json;
using Oracle.ManagedDataAccess.Client;
using RestSharp;
namespace IntegracaoMoovinV2.Contexts
{
    public class ProductContext
    {

        protected readonly DbContext<ProductViewRow> _context = new DbContext<ProductViewRow>();

        public List<ProductViewRow> GetList()
        {
            return _context.GetList(AppSettings.GetValue("selectProduct"));
        }

        public List<Image> GetImages(string id, AlternativeAttribute? attribute)
        {
            string conn = AppSettings.GetValue("connectionString");
            string select = AppSettings.GetValue("selectImages");
            List<Image> images = new List<Image>();
            using (OracleConnection dbconn = new OracleConnection(conn))
            {
                dbconn.Open();
                using (OracleCommand command = new OracleCommand(select, dbconn))
                {
                    // With name binding, the query's placeholders are matched to produto and cor
                    // by name, so each may appear in the query in any order and any number of
                    // times.
                    command.BindByName = true;
                    command.Parameters.Add("produto", id);
                    // With no attribute the colour binds as null, so the query alone decides which
                    // images a product without colours gets.
                    command.Parameters.Add("cor", attribute?.value);
                    OracleDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        string path = reader[0].ToString();
                        // Each path is uploaded on its own: a failed response or an exception is
                        // logged and skipped, so one bad file does not stop the remaining images.
                        try
                        {
                            RestResponse response = FileRequests.SaveImage(path, "public");
                            if (!response.IsSuccessful)
                            {
                                Log.WriteLog("Erro ao enviar a imagem " + path + ". Erro: " + response.StatusDescription + " " + response.ErrorMessage);
                                continue;
                            }
                            // Position counts only images that uploaded. If the second of three
                            // paths fails, the other two get positions 1 and 2, with no gap.
                            images.Add(
                                new Image
                                {
                                    link = JsonConvert.DeserializeObject<Image>(response.Content).link,
                                    position = images.Count + 1,
                                    attribute = attribute == null ? null : new ImageAttribute { Id = attribute.attribute.id, value = attribute.value }
                                }
                            );
                        }
                        catch (Exception e)
                        {
                            Log.WriteLog("Erro ao enviar a imagem " + path + ". Erro: " + e.ToString());
                        }
                    };
                }
            }
            // Empty when no row matches or every upload fails.
            return images;
        }
    }
}
