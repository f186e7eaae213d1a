/*
 * Runs the real Worker for one cycle against the StandIns fixture and judges it only by the text
 * of StandIns.Log(). One test expects start and end lines for the product, price, stock and order
 * jobs, a stock record for SKU 2001, and the placed order's id as the single row in
 * TEMP_EC_PEDIDOS. The other restarts the Moovin side with a different accountId and expects an
 * authentication error and no job line at all.
 */
using IntegracaoMoovinV2.Models;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;

namespace IntegracaoMoovinV2.Tests
{
    [Collection("Stand-ins")]
    public class WorkerTests
    {
        private readonly StandIns standIns;

        public WorkerTests(StandIns standIns)
        {
            this.standIns = standIns;
            standIns.Reset().Wait();
        }

        // Starts the service's Worker, waits for its first cycle to write the given line, and stops it.
        private static async Task<string> RunCycleUntil(string line)
        {
            // Clearing the token keeps a token set by an earlier test from carrying into this
            // cycle.
            AppSettings.Token = null;
            var worker = new Worker(NullLogger<Worker>.Instance);
            await worker.StartAsync(CancellationToken.None);
            // Polls every 100 ms at most 300 times, about 30 seconds. If the line never appears,
            // the loop ends and the caller's assertions fail on the returned log instead of the
            // test hanging.
            for (int i = 0; i < 300 && !StandIns.Log().Contains(line); i++)
            {
                await Task.Delay(100);
            }
            await worker.StopAsync(CancellationToken.None);
            return StandIns.Log();
        }

        [Fact]
        public async Task ACycleRunsEveryJobOrdersIncluded()
        {
            StandIns.Execute("INSERT INTO ESTOQUE_MOOVIN VALUES (:1, :2)", "2001", 5);
            string id = await standIns.PlaceOrder();

            string log = await RunCycleUntil("Integração de pedidos - Fim");

            foreach (string job in new[] { "produtos", "preço", "estoque", "pedidos" })
            {
                Assert.Contains($"Integração de {job} - Início", log);
                Assert.Contains($"Integração de {job} - Fim", log);
            }
            Assert.True(standIns.Store.Stocks.ContainsKey("2001"));
            Assert.Equal(new[] { id }, StandIns.Rows("SELECT CODIGO_PEDIDO FROM TEMP_EC_PEDIDOS"));
        }

        [Fact]
        public async Task ARefusedAuthenticationStopsTheCycle()
        {
            await standIns.RestartMoovin("--accountId", "outra-conta");

            string log = await RunCycleUntil("Erro Autenticação");

            Assert.Contains("Erro Autenticação: Unauthorized", log);
            // With no "Integração de" line at all, no job started after authentication was
            // refused.
            Assert.DoesNotContain("Integração de", log);
        }
    }
}
