/*
 * Reads and writes the price of one SKU at oms-pricing/price/{sku}: GetPrice sends a GET, and
 * CreateUpdatePrice sends a PUT with the Price object as JSON, both with the stored bearer token.
 */
using IntegracaoMoovinV2.Models;
using Newtonsoft.Json;
using RestSharp;

namespace IntegracaoMoovinV2.Requests
{
    public class PriceRequests
    {
        private static readonly string endpoint = "oms-pricing/price";

        public static RestResponse GetPrice(string sku)
        {
            string url = AppSettings.GetValue("url");
            var options = new RestClientOptions(url);

            var client = new RestClient(options);
            var request = new RestRequest(endpoint + "/" + sku, Method.Get).AddHeader("X-Authorization", AppSettings.Token);

            RestResponse response = client.ExecuteGet(request);

            return response;

        }

        /// <summary>
        /// One PUT is used whether or not a price already exists for the SKU.
        /// </summary>
        public static RestResponse CreateUpdatePrice(string sku, Price price)
        {
            string url = AppSettings.GetValue("url");
            var options = new RestClientOptions(url);

            var client = new RestClient(options);
            // The SKU is appended to the endpoint to form the resource path.
            var request = new RestRequest(endpoint + "/" + sku, Method.Get).AddHeader("X-Authorization", AppSettings.Token);
            request.AddJsonBody(JsonConvert.SerializeObject(price));

            // ExecutePut sends the request as PUT in place of the GET it was built with.
            RestResponse response = client.ExecutePut(request);

            return response;
        }
    }
}
