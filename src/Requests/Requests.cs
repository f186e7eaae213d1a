/*
 * Shared GET helper for the attribute, brand, category and product lookups: it sends the label as
 * an encoded query parameter named query to the given endpoint, with the stored bearer token.
 */
using IntegracaoMoovinV2.Models;
using RestSharp;
using RestSharp.Authenticators;
using System;

namespace IntegracaoMoovinV2.Requests
{
    public static class Requests
    {
        public static RestResponse Get(string endpoint, string label)
        {
            try
            {
                string url = AppSettings.GetValue("url");
                var options = new RestClientOptions(url);

                var client = new RestClient(options);
                var request = new RestRequest(endpoint, Method.Get)
                    .AddParameter("query", label, encode: true)
                    .AddHeader("X-Authorization", AppSettings.Token);

                // The response comes back even for an error status, so callers must check
                // IsSuccessful themselves.
                RestResponse response = client.ExecuteGet(request);

                return response;
            }
            catch (Exception e)
            {

                throw e;
            }
        }
    }
}
