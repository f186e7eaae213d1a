/*
 * StockViewRow holds a stock row with the quantity as a string, and Stock mirrors the API stock
 * JSON with an integer total.
 */
using Newtonsoft.Json;

namespace IntegracaoMoovinV2.Models
{
    public class StockViewRow
    {
        public string idVariacao { get; set; }
        public string quantidadeEstoqueSemReservas { get; set; }
    }

    public class Stock
    {
        [JsonProperty("sku")]
        public string sku { get; set; }
        [JsonProperty("total")]
        public int total { get; set; }
        [JsonProperty("updatedAt")]
        public string updatedAt { get; set; }
    }
}
