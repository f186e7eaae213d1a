/*
 * Holds the shared bearer token and its expiry time in static properties, and reads single
 * settings from appsettings.json through GetValue, which returns null when the key is absent.
 */
using Microsoft.Extensions.Configuration;

namespace IntegracaoMoovinV2.Models
{
    public static class AppSettings
    {
        public static string? Token { get; set; }

        public static DateTime ExpirationRefreshToken { get; set; }

        public static string? GetValue(string name)
        {
            var section = jsonFile.GetSection(name);
            if (section.Exists())
            {
                return section.Value;
            }
            return null;
        }
        /// <summary>
        /// Built once, when the class is first used, and then reused by every later GetValue call.
        /// </summary>
        private static IConfigurationRoot jsonFile = new ConfigurationBuilder().AddJsonFile("appsettings.json").Build();

    }
}
