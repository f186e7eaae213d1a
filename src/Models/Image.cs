/*
 * JSON shapes for a product image: its id, link and integer position, plus an optional attribute
 * given as an id and value pair.
 */
using Newtonsoft.Json;

namespace IntegracaoMoovinV2.Models
{
    public class Image
    {

        [JsonProperty("id")]
        public string? Id { get; set; }

        [JsonProperty("link")]
        public string? link { get; set; }

        [JsonProperty("position")]
        public int position { get; set; }

        [JsonProperty("attribute")]
        public ImageAttribute? attribute { get; set; }

    }

    public class ImageAttribute
    {

        [JsonProperty("id")]
        public string? Id { get; set; }

        [JsonProperty("value")]
        public string? value { get; set; }

    }

}
