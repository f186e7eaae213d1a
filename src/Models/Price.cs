/*
 * PriceViewRow holds a price row that PriceController reads from its context. Price and PriceTypes
 * shape the price JSON it reads from and sends to the API.
 */
using Newtonsoft.Json;

namespace IntegracaoMoovinV2.Models
{
    public class PriceViewRow
    {
        public string gradeProduto { get; set; }
        public decimal precoPromocional { get; set; }
        public decimal preco { get; set; }
    }
    public class Price
    {
        [JsonProperty("price")]
        public PriceTypes price { get; set; }

    }

    public class PriceTypes{
        [JsonProperty("cost")]
        public decimal cost { get; set; }
        [JsonProperty("sale")]
        public decimal sale { get; set; }
        [JsonProperty("list")]
        public decimal list { get; set; } 
    }
}
