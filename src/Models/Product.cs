/*
 * ProductViewRow holds a product row with every field as a string, including dimensions, weight
 * and eangtin. Product, ProductList and the nested types mirror the product JSON exchanged with
 * the API through Newtonsoft.Json. Brand, Category and Attribute reuse the models that the brand,
 * category and attribute controllers look up and create.
 */
using Newtonsoft.Json;

namespace IntegracaoMoovinV2.Models
{
    public class ProductViewRow
    {
        public string Id { get; set; }
        public string gradeProduto { get; set; }
        public string gradeCor { get; set; }
        public string gradeTamanho { get; set; }
        public string nome { get; set; }
        public string descricao { get; set; }
        public string marca { get; set; }
        public string categoriaDesc { get; set; }
        public string subCategoriaDesc { get; set; }
        public string subSubCategoriaDesc { get; set; }
        public string largura { get; set; }
        public string comprimento { get; set; }
        public string altura { get; set; }
        public string peso { get; set; }
        public string eangtin { get; set; }
    }

    /// <summary>
    /// Lista binds the JSON "items" array, and Total binds the "total" count.
    /// </summary>
    public class ProductList
    {
        [JsonProperty("items")]
        public List<Product> Lista { get; set; }
        [JsonProperty("total")]
        public int Total { get; set; }
    }

    public class Product
    {      
        [JsonProperty("id")]
        public string Id { get; set;}
        [JsonProperty("title")]
        public string title { get; set; }
        [JsonProperty("description")]
        public string description { get; set; }
        [JsonProperty("brand")]
        public Brand brand { get; set; }
        [JsonProperty("category")]
        public Category category  { get; set; }
        /// <summary>
        /// The JSON field is singular, "variationTemplate", while the property name is plural, and
        /// the JsonProperty attribute is what links them.
        /// </summary>
        [JsonProperty("variationTemplate")]
        public VariationTemplates variationTemplates { get; set; }
        [JsonProperty("active")]
        public bool active { get; set; }
        /// <summary>
        /// Specifications here are plain strings, unlike the value and attribute pairs on order
        /// items.
        /// </summary>
        [JsonProperty("specifications")]
        public string[] specifications { get; set; }  
        [JsonProperty("groups")]
        public Group[] groups { get; set; }
        [JsonProperty("images")]
        public List<Image> Images { get; set; }
        [JsonProperty("variations")]
        public List<Variation> variations { get; set; }
    }
    /// <summary>
    /// One variation identified by sku, with its own gtin, shipping dimensions and a list of
    /// AlternativeAttribute entries.
    /// </summary>
    public class Variation{
        [JsonProperty("sku")]
        public string sku { get; set; }
        [JsonProperty("gtin")]
        public string gtin { get; set; }
        [JsonProperty("shipping")]
        public Shipping shipping { get; set; }
        [JsonProperty("attributes")]
        public List<AlternativeAttribute> attributes { get; set; } 
        [JsonProperty("specifications")]
        public string[] specifications { get; set; }
    }

    public class Group{
        [JsonProperty("urn")]
        public string urn { get; set; }
        [JsonProperty("attribute")]
        public Attribute attribute { get; set; }
        }

    /// <summary>
    /// Dimensions, weight and crossDocking are whole numbers here, while ProductViewRow carries
    /// largura, altura, comprimento and peso as strings.
    /// </summary>
    public class Shipping{
        [JsonProperty("width")]
        public int width { get; set; }
         [JsonProperty("height")]
        public int height { get; set; }
         [JsonProperty("length")]
        public int length { get; set; }
        [JsonProperty("weight")]
        public int weight { get; set; }
        [JsonProperty("crossDocking")]
        public int crossDocking { get; set; }
    }

    /// <summary>
    /// Wraps the attribute list under the "attributes" field of the variation template.
    /// </summary>
    public class VariationTemplates{
        [JsonProperty("attributes")]
        public List<Attribute> attributes { get; set; }
    }
}
