// Stand-in for the Moovin e-commerce REST API: not Moovin's code. An ASP.NET Core minimal API on
// 127.0.0.1 that keeps its data in memory, written from IntegracaoMoovinV2's requests only.
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Moovin
{
    public class MoovinStore
    {
        public readonly HashSet<string> Tokens = new();
        public readonly Dictionary<string, List<JsonObject>> Entries = new()
        {
            ["brand"] = new(), ["category"] = new(), ["attribute"] = new(), ["product"] = new()
        };
        public readonly Dictionary<string, JsonObject> Prices = new(), Stocks = new(), Orders = new();
        public readonly Dictionary<string, byte[]> Files = new();
    }

    public static class MoovinApi
    {
        public static WebApplication Create(string[] args)
        {
            var settings = new ConfigurationBuilder().AddCommandLine(args).Build();
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls("http://127.0.0.1:" + settings["port"]);
            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);
            builder.Services.AddSingleton<MoovinStore>();
            var app = builder.Build();
            var store = app.Services.GetRequiredService<MoovinStore>();
            string basic = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(settings["clientId"] + ":" + settings["clientSecret"]));

            app.Use(async (context, next) =>
            {
                if (!context.Request.Path.StartsWithSegments("/iam-manager/authentication")
                    && !store.Tokens.Contains(context.Request.Headers["X-Authorization"].ToString()))
                {
                    context.Response.StatusCode = 401;
                    return;
                }
                await next();
            });

            app.MapPost("/iam-manager/authentication", (HttpRequest request) =>
            {
                if (request.Headers.Authorization != basic || request.Headers["1eg-Account-Id"] != settings["accountId"])
                {
                    return Results.Unauthorized();
                }
                string token = Guid.NewGuid().ToString("N");
                store.Tokens.Add("Bearer " + token);
                return Json(new JsonObject { ["token"] = token });
            });

            // Brands, categories, attributes and products: found by label (a product by title).
            app.MapGet("/oms-product/{kind}", (string kind, string? query) =>
            {
                if (!store.Entries.TryGetValue(kind, out var entries))
                {
                    return Results.NotFound();
                }
                var items = entries.Where(e => ((string?)(e["label"] ?? e["title"]) ?? "").Contains(query ?? "", StringComparison.OrdinalIgnoreCase));
                return Json(new JsonObject { ["items"] = new JsonArray(items.Select(e => e.DeepClone()).ToArray()), ["total"] = items.Count() });
            });

            app.MapPost("/oms-product/{kind}", async (string kind, HttpRequest request) =>
            {
                if (!store.Entries.TryGetValue(kind, out var entries))
                {
                    return Results.NotFound();
                }
                var entry = await Body(request);
                if (kind != "product" || entry["id"] == null)
                {
                    entry["id"] = Guid.NewGuid().ToString("N");
                }
                entries.Add(entry);
                return Json(entry);
            });

            app.MapGet("/oms-product/{kind}/{id}", (string kind, string id) =>
                Find(store, kind, id) is JsonObject entry ? Json(entry) : Results.NotFound());

            app.MapPatch("/oms-product/{kind}/{id}", async (string kind, string id, HttpRequest request) =>
            {
                if (Find(store, kind, id) is not JsonObject entry)
                {
                    return Results.NotFound();
                }
                foreach (var field in await Body(request))
                {
                    if (field.Key != "id")
                    {
                        entry[field.Key] = field.Value?.DeepClone();
                    }
                }
                return Json(entry);
            });

            app.MapPut("/oms-product/product/{id}/variation/{sku}", async (string id, string sku, HttpRequest request) =>
            {
                if (Find(store, "product", id) is not JsonObject product)
                {
                    return Results.NotFound();
                }
                var variation = await Body(request);
                variation["sku"] = sku;
                var variations = product["variations"] as JsonArray ?? new JsonArray();
                variations.Remove(variations.FirstOrDefault(v => (string?)v?["sku"] == sku));
                variations.Add(variation);
                product["variations"] = variations;
                return Json(variation);
            });

            app.MapGet("/oms-pricing/price/{sku}", (string sku) =>
                store.Prices.TryGetValue(sku, out var price) ? Json(price) : Results.NotFound());

            app.MapPut("/oms-pricing/price/{sku}", async (string sku, HttpRequest request) =>
            {
                var body = await Body(request);
                store.Prices[sku] = new JsonObject { ["price"] = body["price"]?.DeepClone() };
                return Json(store.Prices[sku]);
            });

            app.MapGet("/oms-inventory/stock/{sku}", (string sku) =>
                store.Stocks.TryGetValue(sku, out var stock) ? Json(stock) : Results.NotFound());

            app.MapPut("/oms-inventory/stock/{sku}", async (string sku, HttpRequest request) =>
            {
                var body = await Body(request);
                store.Stocks[sku] = new JsonObject { ["sku"] = sku, ["total"] = body["total"]?.DeepClone(), ["updatedAt"] = DateTime.UtcNow.ToString("o") };
                return Json(store.Stocks[sku]);
            });

            app.MapGet("/oms-order/order", () =>
                Json(new JsonObject { ["items"] = new JsonArray(store.Orders.Values.Select(o => o.DeepClone()).ToArray()), ["total"] = store.Orders.Count }));

            // Orders are placed as the storefront would; the service only reads them.
            app.MapPost("/oms-order/order", async (HttpRequest request) =>
            {
                var order = await Body(request);
                order["id"] = (store.Orders.Count + 1).ToString();
                store.Orders[(string)order["id"]!] = order;
                return Json(order);
            });

            app.MapPut("/dam-storage/file/{visibility}/product/image/{name}", async (string visibility, string name, HttpRequest request) =>
            {
                var content = Regex.Match((string?)(await Body(request))["content"] ?? "", @"^data:image/\w+;base64,(.+)$");
                if (!content.Success)
                {
                    return Results.BadRequest();
                }
                try
                {
                    store.Files[visibility + "/" + name] = Convert.FromBase64String(content.Groups[1].Value);
                }
                catch (FormatException)
                {
                    return Results.BadRequest();
                }
                return Json(new JsonObject { ["link"] = $"{request.Scheme}://{request.Host}{request.Path}" });
            });

            app.MapDelete("/dam-storage/file/{visibility}/product/image/{name}", (string visibility, string name) =>
                store.Files.Remove(visibility + "/" + name) ? Results.NoContent() : Results.NotFound());

            return app;
        }

        private static JsonObject? Find(MoovinStore store, string kind, string id) =>
            store.Entries.TryGetValue(kind, out var entries) ? entries.FirstOrDefault(e => (string?)e["id"] == id) : null;

        private static async Task<JsonObject> Body(HttpRequest request) =>
            JsonNode.Parse(await new StreamReader(request.Body).ReadToEndAsync())!.AsObject();

        private static IResult Json(JsonNode node) => Results.Content(node.ToJsonString(), "application/json");
    }
}
