/*
 * Reads and sets the stock total for one SKU at oms-inventory/stock/{sku}: GetStock sends a GET,
 * and UpdateStock sends a PUT whose body holds only the new total.
 */
using IntegracaoMoovinV2.Models;
using Newtonsoft.Json;
using RestSharp;

namespace IntegracaoMoovinV2.Requests
{
    public class StockRequests
    {
        private static readonly string endpoint = "oms-inventory/stock";

        public static RestResponse GetStock(string sku)
        {
            string url = AppSettings.GetValue("url");
            var options = new RestClientOptions(url);

            var client = new RestClient(options);
            var request = new RestRequest(endpoint + "/" + sku, Method.Get).AddHeader("X-Authorization", AppSettings.Token);

            RestResponse response = client.ExecuteGet(request);

            return response;
        }

        /// <summary>
        /// The SKU goes into the path, and the total goes into the body as the only field.
        /// </summary>
        public static RestResponse UpdateStock(string sku, int total)
        {
            string url = AppSettings.GetValue("url");
            var options = new RestClientOptions(url);

            var client = new RestClient(options);
            var request = new RestRequest(endpoint + "/" + sku, Method.Get).AddHeader("X-Authorization", AppSettings.Token);
            // The body is built from a dictionary, so it serializes to a single key, e.g. total 5
            // gives {"total":5}.
            Dictionary<string, object> stock = new Dictionary<string, object>();
            stock.Add("total", total);
            request.AddJsonBody(JsonConvert.SerializeObject(stock));

            // ExecutePut sends PUT in place of the GET given above.
            RestResponse response = client.ExecutePut(request);

            return response;
        }
    }
}
