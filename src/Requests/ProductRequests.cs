/*
 * Wraps oms-product/product: a search by label through Requests.Get, a fetch by id, product
 * creation with POST, a PUT of one variation under a product by SKU, and a PATCH with
 * caller-supplied JSON. Creation and variation calls drop null fields when serializing and write
 * the JSON to the log before sending. Each call builds its own RestClient from the url setting and
 * relies on AppSettings.Token already holding a bearer token.
 */
using IntegracaoMoovinV2.Models;
using Newtonsoft.Json;
using RestSharp;
using System;

namespace IntegracaoMoovinV2.Requests
{
    public class ProductRequests
    {
        public static readonly string endpoint = "oms-product/product";

        public static RestResponse GetProduct(string label)
        {

            return Requests.Get(endpoint, label);
        }

        /// <summary>
        /// A GET on product/{id}; ExecuteGet returns the response even for an error status, so
        /// callers must check it.
        /// </summary>
        public static RestResponse GetProductWithId(string id)
        {
            try
            {
                string url = AppSettings.GetValue("url");
                var options = new RestClientOptions(url);

                var client = new RestClient(options);
                var request = new RestRequest(endpoint + "/" + id, Method.Get)
                    .AddHeader("X-Authorization", AppSettings.Token);

                RestResponse response = client.ExecuteGet(request);

                return response;
            }
            catch (Exception e)
            {

                throw e;
            }
        }

        public static RestResponse CreateProduct(Product product)
        {
            try
            {
                // Null properties are dropped, so only the fields the caller set reach the API.
                string jsonProduct = JsonConvert.SerializeObject(product, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                // Written before the request, so the exact body is in the log even if the call
                // fails.
                Log.WriteLog("Json produto: " + jsonProduct);

                string url = AppSettings.GetValue("url");
                var options = new RestClientOptions(url);

                var client = new RestClient(options);
                var request = new RestRequest(endpoint, Method.Get).AddBody(jsonProduct, ContentType.Json).AddHeader("X-Authorization", AppSettings.Token);
                RestResponse response = client.ExecutePost(request);

                return response;
            }
            catch (Exception e)
            {

                throw e;
            }
        }

        /// <summary>
        /// Sends the variation with PUT to {endpoint}/{idProduto}/variation/{sku}, so the product
        /// id and SKU come from the path and not from the body.
        /// </summary>
        public static RestResponse CreateVariation(string idProduto, string sku, Variation variation)
        {

            string jsonProduct = JsonConvert.SerializeObject(variation, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
            Log.WriteLog("Json variação do produto: " + jsonProduct);

            string url = AppSettings.GetValue("url");
            var options = new RestClientOptions(url);

            var client = new RestClient(options);
            var request = new RestRequest($"{endpoint}/{idProduto}/variation/{sku}", Method.Get)
                .AddBody(jsonProduct, ContentType.Json)
                .AddHeader("X-Authorization", AppSettings.Token);

            // ExecutePut sends PUT, overriding the GET given above.
            RestResponse response = client.ExecutePut(request);

            return response;
        }

        /// <summary>
        /// The json string is sent as given, so it must already hold only the fields to change;
        /// Patch sends the request as PATCH.
        /// </summary>
        public static RestResponse UpdateProduct(string id, string json)
        {
            try
            {
                string url = AppSettings.GetValue("url");
                var options = new RestClientOptions(url);
                var client = new RestClient(options);
                var request = new RestRequest(endpoint + "/" + id, Method.Get).AddBody(json,ContentType.Json).AddHeader("X-Authorization", AppSettings.Token);
                RestResponse response = client.Patch(request);
                return response;
            }
            catch (Exception e)
            {

                throw e;
            }
        }


    }
}
