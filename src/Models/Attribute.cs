/*
 * JSON shapes for product attributes: AttributeList wraps the returned items with their total
 * count, and Attribute carries an id, a label and its list of values.
 */
using IntegracaoMoovinV2.Requests;
using Newtonsoft.Json;
using RestSharp;
using System.Text.Json.Nodes;

namespace IntegracaoMoovinV2.Models
{
    public class AttributeList
    {
        [JsonProperty("items")]
        public List<Attribute> Lista { get; set; }

        [JsonProperty("total")]
        public int Total { get; set; }
    }

    public class Attribute
    {
        [JsonProperty("id")]
        public string? Id { get; set; }

        [JsonProperty("label")]
        public string? label { get; set; }

        public List<string>? values { get; set; }

    }
}
