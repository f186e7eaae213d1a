/*
 * Runs the service's background loop: each round authenticates and then syncs products, prices,
 * stock and orders in that order, logging the start and end of each step, then waits 15 minutes. A
 * failed authentication skips the whole round, and an exception inside a round is logged to the
 * file while the loop continues. Cancellation during the wait ends the loop quietly, while any
 * other exception escaping the loop is logged and ends the process with exit code 1.
 */
using IntegracaoMoovinV2.Controllers;
using IntegracaoMoovinV2.Models;

namespace IntegracaoMoovinV2
{
    public class Worker : BackgroundService
    {
        private readonly ILogger<Worker> _logger;

        public Worker(ILogger<Worker> logger)
        {
            _logger = logger;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            try
            {
                while (!stoppingToken.IsCancellationRequested)
                {
                    ExecutaSincronizacao();
                    // The 15 minutes count from the end of a round, so rounds never overlap; on
                    // shutdown the token ends the delay at once with a TaskCanceledException,
                    // which is caught below.
                    await Task.Delay(TimeSpan.FromMinutes(15), stoppingToken);
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception e)
            {
                _logger.LogError(e, "{Message}", e.Message);
                // Ends the whole process with code 1 instead of leaving the host running without
                // its loop.
                Environment.Exit(1);
            }
        }

        private void ExecutaSincronizacao()
        {
            try
            {

                // Runs first so that AppSettings.Token holds a current bearer token before any
                // controller sends requests; a false result leaves all work to the next round.
                if (!Authorization.Authenticate())
                {
                    return;
                }

                Log.WriteLog("Integração de produtos - Início");
                ProductController productController = new ProductController();
                productController.CreateOrAlterProduct();
                Log.WriteLog("Integração de produtos - Fim");

                Log.WriteLog("Integração de preço - Início");
                PriceController priceController = new PriceController();
                priceController.CreateOrAlterPrice();
                Log.WriteLog("Integração de preço - Fim");

                Log.WriteLog("Integração de estoque - Início");
                StockController stockController = new StockController();
                stockController.CreateOrAlterStock();
                Log.WriteLog("Integração de estoque - Fim");

                Log.WriteLog("Integração de pedidos - Início");
                OrderController orderController = new OrderController();
                orderController.ImportOrder();
                Log.WriteLog("Integração de pedidos - Fim");

            }
            catch (Exception e)
            {
                // This catch stops a failing round from reaching ExecuteAsync, so one bad round
                // does not stop the service.
                Log.WriteLog("Erro ao sincronizar os dados. Erro: " + e.ToString());
            }
        }
    }
}
