/*
 * JSON shapes for brands: BrandList wraps the returned items with their total, and Brand holds id,
 * label, description, urn and image as optional strings.
 */
using IntegracaoMoovinV2.Requests;
using Newtonsoft.Json;
using RestSharp;

namespace IntegracaoMoovinV2.Models
{
    public class BrandList
    {
        [JsonProperty("items")]
        public List<Brand> Lista { get; set; }

        [JsonProperty("total")]
        public int Total { get; set; }
    }

    /// <summary>
    /// CreateBrand fills only label, and its NullValueHandling.Ignore setting leaves the other null
    /// fields out of the sent JSON.
    /// </summary>
    public class Brand
    {
        [JsonProperty("id")]
        public string? Id { get; set; }

        [JsonProperty("description")]
        public string? description { get; set; }

        [JsonProperty("label")]
        public string? label { get; set; }

        [JsonProperty("urn")]
        public string? urn { get; set; }

        [JsonProperty("image")]
        public string? image { get; set; }
    }

}
