/*
 * Looks up brands by label through Requests.Get and creates a brand by POSTing a label-only Brand
 * to oms-product/brand with the stored bearer token.
 */
using IntegracaoMoovinV2.Models;
using Newtonsoft.Json;
using RestSharp;
using System;

namespace IntegracaoMoovinV2.Requests
{
    public class BrandRequests
    {
        private static readonly string endpoint = "oms-product/brand";

        public static RestResponse GetBrand(string label)
        {
            return Requests.Get(endpoint, label);
        }

        public static RestResponse CreateBrand(string label)
        {
            try
            {

                Brand brand = new Brand();
                brand.label = label;
                // With null fields ignored, the body is just the label, e.g. {"label":"Nova"}.
                string json = JsonConvert.SerializeObject(brand, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                string url = AppSettings.GetValue("url");
                var options = new RestClientOptions(url);

                var client = new RestClient(options);
                // Built with Method.Get, but ExecutePost overrides it and sends POST.
                var request = new RestRequest(endpoint, Method.Get).AddBody(json, ContentType.Json).AddHeader("X-Authorization", AppSettings.Token);
                RestResponse response = client.ExecutePost(request);

                return response;
            }
            catch (Exception e)
            {

                throw e;
            }
        }
    }
}
