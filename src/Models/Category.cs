/*
 * JSON shapes for categories: CategoryList wraps items with a total, and Category holds id, label,
 * description, urn and parentId, which links a category to its parent.
 */
using IntegracaoMoovinV2.Requests;
using Newtonsoft.Json;
using RestSharp;

namespace IntegracaoMoovinV2.Models
{
    public class CategoryList
    {
        [JsonProperty("items")]
        public List<Category> Lista { get; set; }

        [JsonProperty("total")]
        public int Total { get; set; }
    }
    public class Category
    {
        [JsonProperty("id")]
        public string? Id { get; set; }

        public string? label { get; set; }

        public string? description { get; set; }

        public string? urn { get; set; }

        /// <summary>
        /// CreateCategory defaults this to an empty string, which is not null and so is still
        /// serialized.
        /// </summary>
        public string? parentId { get; set; }

    }

}
