/*
 * Looks up categories by label through Requests.Get and creates one, optionally under a parent, by
 * POSTing to oms-product/category with the stored bearer token.
 */
using IntegracaoMoovinV2.Models;
using Newtonsoft.Json;
using RestSharp;
using System;

namespace IntegracaoMoovinV2.Requests
{
    public class CategoryRequests
    {
        private static readonly string endpoint = "oms-product/category";

        public static RestResponse GetCategory(string label)
        {
            return Requests.Get(endpoint, label);
        }

        /// <summary>
        /// When parentId is omitted it is an empty string, not null, so NullValueHandling.Ignore
        /// keeps it and the body becomes {"label":"...","parentId":""}; only a null parentId drops
        /// the key.
        /// </summary>
        public static RestResponse CreateCategory(string label, string parentId = "")
        {
            try
            {

                Category category = new Category();
                category.label = label;
                category.parentId = parentId;
                string json = JsonConvert.SerializeObject(category, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                string url = AppSettings.GetValue("url");
                var options = new RestClientOptions(url);

                var client = new RestClient(options);
                // The request is built as GET, but ExecutePost sends it as POST.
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
