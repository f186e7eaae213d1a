/*
 * Starts a generic host that can run as a Windows service and hosts Worker as its background
 * service; Run blocks until the host stops.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

namespace IntegracaoMoovinV2
{
    public class Program
    {
        public static void Main(string[] args)
        {
            IHost host = Host.CreateDefaultBuilder(args)
                .ConfigureServices(services =>
                {
                    services.AddWindowsService(options =>
                    {
                        options.ServiceName = "Serviço Moovin";
                    });
                    services.AddHostedService<Worker>();
                })
                .Build();

            host.Run();
        }
    }
}
