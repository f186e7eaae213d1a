/*
 * Wraps the "items" array of the order list response, bound by case-insensitive name.
 */
namespace IntegracaoMoovinV2.Models
{
    public class OrderList
    {
        public List<Order> Items { get; set; }
    }
}
