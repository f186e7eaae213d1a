/*
 * Fetches orders with one GET on oms-order/order that carries the stored bearer token and no
 * paging or filter parameters, and returns the raw response to the caller.
 */
using IntegracaoMoovinV2.Models;
using RestSharp;

namespace IntegracaoMoovinV2.Requests
{
    public class OrderRequests
    {

        private static readonly string endpoint = "oms-order/order";

        public static RestResponse GetOrder()
        {
            try
            {

                string url = AppSettings.GetValue("url");
                var options = new RestClientOptions(url);

                var client = new RestClient(options);
                var request = new RestRequest(endpoint, Method.Get)
                    .AddHeader("X-Authorization", AppSettings.Token);

                // ExecuteGet returns the response even for an error status, so the caller must
                // check it.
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
