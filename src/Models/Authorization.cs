using IntegracaoMoovinV2.Requests;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using System;

namespace IntegracaoMoovinV2.Models
{
    /// <summary>
    /// Token is private but marked JsonProperty, so Newtonsoft can still fill it from the token
    /// response.
    /// </summary>
    public class Authorization
    {
        [JsonProperty("Token")]
        private string Token { get; set; }

        //Chamar esse método em outras classes que precisam do Token
        public static bool Authenticate()
        {
            try
            {
                //Verificar se o Token está vazio ou expirou. Se sim, Autentica-se e gera novamente
                if (String.IsNullOrWhiteSpace(AppSettings.Token) || DateTime.Now > AppSettings.ExpirationRefreshToken)
                {
                    Authorization auth = AuthorizationRequests.GetToken();
                    if (auth != null)
                    {
                        // The "Bearer " prefix is stored with the token because every request
                        // copies AppSettings.Token straight into X-Authorization.
                        AppSettings.Token = "Bearer " + auth.Token;
                        // Local-clock window: a token fetched at 10:00 is reused until 16:00.
                        AppSettings.ExpirationRefreshToken = DateTime.Now.AddHours(6);
                    }
                    else
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // Exceptions never escape. Callers only see false.
                Log.WriteLog("Erro ao gerar o token de acesso. Erro: " + e.ToString());
                return false;
            }
        }

    }
}
