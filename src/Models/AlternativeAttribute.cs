/*
 * Data shapes for an attribute paired with a value, where the attribute is referenced only by its
 * id and label, mapped to JSON through Newtonsoft attributes.
 */
using Newtonsoft.Json;

namespace IntegracaoMoovinV2.Models
{
    public class AlternativeAttribute
    {
        [JsonProperty("attribute")]
        public ShortAttribute attribute { get; set; }

        [JsonProperty("value")]
        public string value { get; set; }


    }

    public class ShortAttribute
    {
        [JsonProperty("id")]
        public string? id { get; set; }

        [JsonProperty("label")]
        public string? label { get; set; }
    }

}
