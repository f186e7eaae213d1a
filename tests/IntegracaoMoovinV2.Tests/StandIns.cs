using System.Data.Common;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using IntegracaoMoovinV2.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Moovin;
using Oracle.ManagedDataAccess.Client;
using Xunit;

namespace IntegracaoMoovinV2.Tests
{
    /// <summary>
    /// xUnit creates a collection fixture once and runs the collection's classes one after another.
    /// These classes need that, because they share one database, one port and static settings.
    /// </summary>
    [CollectionDefinition("Stand-ins")]
    public class StandInsCollection : ICollectionFixture<StandIns>
    {
    }

    // The Moovin stand-in, started with the service's own settings, and the Oracle stand-in's database
    // made from src/schema.sql. Reset() gives each test an empty database, stand-in and log.
    public class StandIns : IAsyncLifetime
    {
        /// <summary>
        /// Read once from the service's own settings, so the tests and the service use the same
        /// database file.
        /// </summary>
        private static readonly string connectionString = AppSettings.GetValue("connectionString")!;
        private static readonly string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"));

        public WebApplication Moovin = null!;

        public MoovinStore Store => Moovin.Services.GetRequiredService<MoovinStore>();

        /// <summary>
        /// The API's login then accepts the service's own credentials. Extra pairs come last, and
        /// the command-line provider keeps a repeated key's later value.
        /// </summary>
        public static string[] Args(params string[] extra) => new[]
        {
            "--port", new Uri(AppSettings.GetValue("url")!).Port.ToString(),
            "--clientId", AppSettings.GetValue("clientId")!,
            "--clientSecret", AppSettings.GetValue("clientSecret")!,
            "--accountId", AppSettings.GetValue("accountId")!
        }.Concat(extra).ToArray();

        public async Task InitializeAsync()
        {
            // The file is deleted and recreated empty because the connection opens it in ReadWrite
            // mode, which does not create a missing file.
            string database = new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"].ToString()!;
            File.Delete(database);
            File.Create(database).Close();
            Execute(schema);
            await StartMoovin();
        }

        public async Task DisposeAsync() => await Moovin.StopAsync();

        public async Task StartMoovin(params string[] extra)
        {
            Moovin = MoovinApi.Create(Args(extra));
            await Moovin.StartAsync();
        }

        // A new, empty Moovin stand-in; extra arguments replace the service's settings.
        public async Task RestartMoovin(params string[] extra)
        {
            await Moovin.StopAsync();
            await StartMoovin(extra);
        }

        public async Task Reset()
        {
            await RestartMoovin();
            // Table names come from the schema's CREATE TABLE lines, so a table added there is
            // emptied too.
            foreach (Match table in Regex.Matches(schema, @"CREATE TABLE (\w+)"))
            {
                Execute("DELETE FROM " + table.Groups[1].Value);
            }
            File.Delete(AppSettings.GetValue("LogPath")!);
            // Clearing the token forces a fresh login against the restarted API, whose token set
            // starts empty.
            AppSettings.Token = null;
            Assert.True(Authorization.Authenticate());
        }

        public static string Log()
        {
            string path = AppSettings.GetValue("LogPath")!;
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        /// <summary>
        /// Values bind by position to the placeholders in order of occurrence; the names p0, p1 and
        /// so on are only labels.
        /// </summary>
        public static void Execute(string sql, params object?[] values)
        {
            using var connection = new OracleConnection(connectionString);
            connection.Open();
            using var command = new OracleCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
            {
                command.Parameters.Add("p" + i, values[i]);
            }
            command.ExecuteNonQuery();
        }

        // The first column of each row, as text; join columns with || to read several.
        public static List<string> Rows(string sql)
        {
            using var connection = new OracleConnection(connectionString);
            connection.Open();
            using var command = new OracleCommand(sql, connection);
            var reader = command.ExecuteReader();
            var rows = new List<string>();
            while (reader.Read())
            {
                // A NULL reads as DBNull, whose text is empty.
                rows.Add(reader[0].ToString()!);
            }
            return rows;
        }

        public async Task<string> PlaceOrder()
        {
            using var http = new HttpClient { BaseAddress = new Uri(AppSettings.GetValue("url")!) };
            // Sends the service's current token, so Reset or another login must run first; without
            // a known token the API answers 401.
            http.DefaultRequestHeaders.Add("X-Authorization", AppSettings.Token);
            var answer = await http.PostAsync("oms-order/order", new StringContent(Order));
            answer.EnsureSuccessStatusCode();
            // The API numbers orders as count plus one, so after Reset the first order's id is 1.
            return (string)JsonNode.Parse(await answer.Content.ReadAsStringAsync())!["id"]!;
        }

        /// <summary>
        /// One paid order with two items in a single shipping. Item 3001 has no specifications.
        /// These values are what OrderTests expects to find in the tables.
        /// </summary>
        private const string Order = """
            {"status": "PAID", "createdAt": "2026-12-10T10:00:00Z", "updatedAt": "2026-12-10T11:00:00Z",
             "amounts": {"discounts": 10, "subtotal": 139.8, "shippings": 15, "additional": 0, "total": 144.8},
             "payments": [{"method": {"id": "pix", "type": "PIX", "installments": "1", "source": {"name": "Pagar.me"}}}],
             "customer": {"id": "c1", "name": "Maria Silva", "email": "maria@example.com", "document": "12345678900",
                          "type": "INDIVIDUAL", "phone": "11999990000"},
             "shippingAddress": {"zipCode": "01001000", "street": "Rua A", "number": "10", "complement": "ap 1",
                                 "district": "Centro", "city": "São Paulo", "state": "SP"},
             "shippings": [{"processed": true, "postDate": "2026-12-11", "deliveryDate": "2026-12-18", "pricePaid": 15,
                            "method": {"name": "PAC", "carrierName": "Correios", "deliveryTime": 7},
                            "tracking": {"code": "BR123"},
                            "items": [{"id": "i1", "productId": "100", "variationSku": "1001", "quantity": 2,
                                       "price": 59.9, "pricePaid": 49.9,
                                       "specifications": [{"value": "Azul", "attribute": {"label": "Cor"}},
                                                          {"value": "P", "attribute": {"label": "Tamanho"}}]},
                                      {"id": "i2", "productId": "300", "variationSku": "3001", "quantity": 1,
                                       "price": 30, "pricePaid": 30, "specifications": []}]}]}
            """;
    }
}
