/*
 * Checks Authorization.Authenticate against the in-process Moovin API. A good login stores a
 * Bearer token the API knows, and a repeat call reuses that token until its expiry passes. A
 * refused login returns false, leaves Token null and logs the error.
 */
using IntegracaoMoovinV2.Models;
using Xunit;

namespace IntegracaoMoovinV2.Tests
{
    [Collection("Stand-ins")]
    public class AuthenticationTests
    {
        private readonly StandIns standIns;

        public AuthenticationTests(StandIns standIns)
        {
            this.standIns = standIns;
            standIns.Reset().Wait();
        }

        [Fact]
        public void SettingsCredentialsGiveABearerTokenKeptUntilItExpires()
        {
            AppSettings.Token = null;

            Assert.True(Authorization.Authenticate());
            Assert.StartsWith("Bearer ", AppSettings.Token);
            Assert.Contains(AppSettings.Token, standIns.Store.Tokens);

            string token = AppSettings.Token!;
            Assert.True(Authorization.Authenticate());
            Assert.Equal(token, AppSettings.Token);

            // Moving the expiry a minute into the past forces a new login, whose expiry must then
            // lie more than five hours ahead.
            AppSettings.ExpirationRefreshToken = DateTime.Now.AddMinutes(-1);
            Assert.True(Authorization.Authenticate());
            Assert.NotEqual(token, AppSettings.Token);
            Assert.True(AppSettings.ExpirationRefreshToken > DateTime.Now.AddHours(5));
        }

        [Fact]
        public async Task ARefusalReturnsFalseLeavesNoTokenAndIsLogged()
        {
            // The restarted API expects another secret, so the service's Basic credentials no
            // longer match.
            await standIns.RestartMoovin("--clientSecret", "outro-segredo");
            AppSettings.Token = null;

            Assert.False(Authorization.Authenticate());
            Assert.Null(AppSettings.Token);
            Assert.Contains("Erro Autenticação: Unauthorized", StandIns.Log());
        }
    }
}
