/*
 * Sends attribute requests to oms-product/attribute: a search by label through the shared
 * Requests.Get, creation of an attribute with one starting value, and a patch that adds values to
 * an existing attribute. Each call builds a new RestClient from the url setting and sends
 * AppSettings.Token in X-Authorization, so Authorization.Authenticate must have stored a token
 * first.
 */
using IntegracaoMoovinV2.Models;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;

namespace IntegracaoMoovinV2.Requests
{
    public class AttributeRequests
    {

        public static readonly string endpoint = "oms-product/attribute";

        public static RestResponse GetAttribute(string label)
        {

            return Requests.Get(endpoint, label);
        }

        /// <summary>
        /// Serializes a new Attribute holding only the label and a one-item values list; the null
        /// Id is dropped, so label "Size" and value "M" give {"label":"Size","values":["M"]}.
        /// </summary>
        public static RestResponse CreateAttribute(string label, string value)
        {
            try
            {

                Models.Attribute attribute = new Models.Attribute();
                attribute.label = label;
                attribute.values = new List<string> { value };
                string json = JsonConvert.SerializeObject(attribute, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                string url = AppSettings.GetValue("url");
                var options = new RestClientOptions(url);

                var client = new RestClient(options);
                // The Method.Get given to the constructor does not decide the verb, because
                // ExecutePost sends the request as POST.
                var request = new RestRequest(endpoint, Method.Get).AddBody(json, ContentType.Json).AddHeader("X-Authorization", AppSettings.Token);
                RestResponse response = client.ExecutePost(request);

                return response;
            }
            catch (Exception e)
            {

                throw e;
            }
        }

        /// <summary>
        /// Moves the id into the URL and clears it on the passed object before serializing, so the
        /// body carries only label and values; the caller's object is left with Id set to null.
        /// </summary>
        public static RestResponse CreateValueInAttribute(Models.Attribute attribute)
        {
            string AttributeId = attribute.Id;
            attribute.Id = null;
            string json = JsonConvert.SerializeObject(attribute, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

            string url = AppSettings.GetValue("url");
            var options = new RestClientOptions(url);

            var client = new RestClient(options);
            var request = new RestRequest(endpoint + "/" + AttributeId, Method.Get).AddBody(json, ContentType.Json).AddHeader("X-Authorization", AppSettings.Token);
            // Switches the verb to PATCH, so Execute sends it as PATCH instead of the GET it was
            // built with.
            request.Method = Method.Patch;
            return client.Execute(request);
        }

    }
}
