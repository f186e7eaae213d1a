/*
 * Describes the order JSON returned by the API, which Newtonsoft.Json deserializes into Order and
 * its nested types: amounts, shippings with their items, method and tracking, payments, customer
 * and shipping address. JsonProperty names bind the camelCase fields. Amounts has no attribute and
 * binds through Newtonsoft's case-insensitive name match. Dates stay as the strings the API sends.
 */
using Newtonsoft.Json;

namespace IntegracaoMoovinV2.Models
{
    /// <summary>
    /// OrderController reads Id, Status, Customer and the first entry of Shippings directly, and
    /// hands the whole object to the context for saving.
    /// </summary>
    public class Order
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("sequentialId")]
        public string SequentialId { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
        public Amounts Amounts { get; set; }  
        [JsonProperty("shippings")]
        public List<Shippings> Shippings { get; set; }    
        [JsonProperty("createdAt")]
        public string CreatedAt { get; set; }
        [JsonProperty("updatedAt")]
        public string updatedAt { get; set; }  
        [JsonProperty("payments")]
        public Payment[] Payments { get; set; } 
        [JsonProperty("customer")]
        public Customer Customer { get; set; }
        [JsonProperty("shippingAddress")]
        public ShippingAddress ShippingAddress { get; set; }
    }

    /// <summary>
    /// The order's money totals, kept as decimal so the values are not subject to binary
    /// floating-point error.
    /// </summary>
    public class Amounts{
        [JsonProperty("discounts")]
        public decimal Discounts { get; set; }
        [JsonProperty("subtotal")]
        public decimal SubTotal { get; set; } 
        [JsonProperty("shippings")]
        public decimal Shippings { get; set; }
        [JsonProperty("additional")]
        public decimal Additional { get; set; } 
        [JsonProperty("total")]
        public decimal Total { get; set; } 
    }

    /// <summary>
    /// One shipment of the order. Its items list holds the ordered products, and SaveItemsDatabase
    /// receives them one at a time along with the order id.
    /// </summary>
    public class Shippings{
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("processed")]
        public bool Processed { get; set; }
        [JsonProperty("deliveryDate")]
        public string DeliveryDate { get; set; }
        [JsonProperty("postDate")]
        public string PostDate { get; set; }
        [JsonProperty("items")]
        public List<OrderItem> ShippingItems { get; set; }
        [JsonProperty("pricePaid")]
        public decimal PricePaid { get; set; }
        [JsonProperty("method")]
        public ShippingMethod Method { get; set; }
        [JsonProperty("tracking")]
        public Tracking Tracking { get; set; } 
    }

    public class ShippingMethod{
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("carrierName")]
        public string CarrierName { get; set; }
        [JsonProperty("deliveryTime")]
        public int DeliveryTime { get; set; }
    }

    public class Tracking{
        [JsonProperty("code")]
        public string Code { get; set; }
        [JsonProperty("link")]
        public string Link { get; set; }
    }

    /// <summary>
    /// Only the payment method is bound, and any other payment fields in the JSON are ignored by
    /// default.
    /// </summary>
    public class Payment
    {
        [JsonProperty("method")]
        public PaymentMethod Method { get; set; }
    }

    public class PaymentMethod{
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("creditCardBrand")]
        public string CreditCardBrand { get; set; }  
        /// <summary>
        /// Installments is kept as a string, not a number.
        /// </summary>
        [JsonProperty("installments")]
        public string Installments { get; set; }
        [JsonProperty("source")]
        public Source Source { get; set; }
        
    }

    public class Source{
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// Customer data that SaveCustomer stores only when CustomerExists returns false for this
    /// customer id and order id.
    /// </summary>
    public class Customer{
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("name")]
        public string Name { get; set; }
        [JsonProperty("email")]
        public string Email { get; set; }
        [JsonProperty("document")]
        public string Document { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("phone")]
        public string Phone { get; set; }
    }

    /// <summary>
    /// Delivery address of the order. The import passes the whole order to SaveCustomerAddress, not
    /// this object alone.
    /// </summary>
    public class ShippingAddress
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("zipCode")]
        public string ZipCode { get; set; }
        [JsonProperty("street")]
        public string Street { get; set; }
        [JsonProperty("number")]
        public string Number { get; set; }
        [JsonProperty("complement")]
        public string Complement { get; set; }
        [JsonProperty("district")]
        public string District { get; set; }
        [JsonProperty("city")]
        public string City { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }
    }

    /// <summary>
    /// One ordered product line. Price and PricePaid are separate decimals, and each specification
    /// pairs a value with the attribute it belongs to.
    /// </summary>
    public class OrderItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }
        [JsonProperty("description")]
        public string Description { get; set; }
        [JsonProperty("productId")]
        public string ProductId { get; set; }
        [JsonProperty("variationSku")]
        public string VariationSku { get; set; } 
        [JsonProperty("specifications")]
        public List<Specification> specifications { get; set; } 
        [JsonProperty("quantity")]
        public int Quantity { get; set; }
        [JsonProperty("price")]
        public decimal Price { get; set; }
        [JsonProperty("pricePaid")]
        public decimal PricePaid { get; set; }
    }

    public class Specification{
        [JsonProperty("value")]
        public string Value { get; set; } 
        /// <summary>
        /// Resolves to the Attribute model in this namespace, the same type the attribute
        /// controller looks up and creates.
        /// </summary>
        [JsonProperty("attribute")]
        public Attribute attribute { get; set; }
    }
}
