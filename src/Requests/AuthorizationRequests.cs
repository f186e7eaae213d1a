/*
 * Fetches an access token from iam-manager/authentication with a POST that uses HTTP basic auth
 * from clientId and clientSecret plus account and role headers. A successful body is deserialized
 * into Authorization. A failure status or an exception is logged and returns null, which
 * Authorization.Authenticate treats as a failed login.
 */
using IntegracaoMoovinV2.Models;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;

namespace IntegracaoMoovinV2.Requests
{
    public class AuthorizationRequests
    {

        private static readonly string endpoint = "iam-manager/authentication";

        public static Authorization GetToken()
        {
            // Declared before the try so the catch can still log its status and content; if the
            // exception comes before Execute, these hold empty defaults.
            RestResponse response = new RestResponse();
            try
            {
                string url = AppSettings.GetValue("url");

                string clientId = AppSettings.GetValue("clientId");
                string clientSecret = AppSettings.GetValue("clientSecret");
                string accountId = AppSettings.GetValue("accountId");

                var options = new RestClientOptions(url)
                {
                    Authenticator = new HttpBasicAuthenticator(clientId, clientSecret),
                    MaxTimeout = -1
                };
                var client = new RestClient(options);
                var request = new RestRequest(endpoint, Method.Post);
                request.AddHeader("1eg-Account-Id", accountId);
                request.AddHeader("1eg-App-Auth", "true");
                request.AddHeader("1eg-User-RoleType", "MANAGER");

                // Execute does not throw on an error status, so the IsSuccessful check below
                // decides the outcome.
                response = client.Execute(request);

                if (response.IsSuccessful)
                {
                    // Newtonsoft can fill the private Token property because it carries a
                    // JsonProperty attribute.
                    return JsonConvert.DeserializeObject<Authorization>(response.Content);
                }
                else
                {

                    Log.WriteLog($"Erro Autenticação: {response.StatusCode} - {response.StatusDescription}, {response.Content}, conteúdo: {response.Content}");
                    return null;
                }
            }
            catch (Exception e)
            {

                Log.WriteLog($"Erro Autenticação: {response.StatusCode} - {response.StatusDescription}, {response.Content}, exceção gerada: {e}");
                return null;
            }
        }

    }
}
