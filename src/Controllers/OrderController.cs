/*
 * Pulls orders from the API and writes each one into the local database through OrderContext. For
 * each order it inserts the header or updates its status, then saves the items of the first
 * shipping, the transaction, the customer if not yet stored, the address and the shipping data,
 * and last marks the order "S". An exception inside one order is logged and marks that order "E"
 * instead, and the loop moves on to the next order.
 */
using Newtonsoft.Json;
using IntegracaoMoovinV2.Contexts;
using IntegracaoMoovinV2.Models;
using IntegracaoMoovinV2.Requests;

namespace IntegracaoMoovinV2.Controllers
{
    public class OrderController
    {
        protected readonly OrderContext _context = new OrderContext();

        public void ImportOrder()
        {
            try{
                //Chamando a API
                var response = OrderRequests.GetOrder();

                OrderList orderList = JsonConvert.DeserializeObject<OrderList>(response.Content);

                foreach (var order in orderList.Items)
                {
                    try{
                        // A known order only has its status updated, and all the later steps still
                        // run for it.
                        if(!_context.OrderExists(order.Id)){

                     //Salvando no banco de dados
                        _context.SaveOrderInDatabase(order);
                        }
                        else{
                            _context.UpdateOrder(order.Status, order.Id);
                        }
                        
                    
                        //Percorrendo os items de uma ordem
                    foreach (var item in order.Shippings[0].ShippingItems)
                    {
                        _context.SaveItemsDatabase(item, order.Id);
                    }
                     //Salvando as transações
                    _context.SaveOrderTransaction(order);
                    //Salvando o cliente
                    if(!_context.CustomerExists(order.Customer.Id, order.Id)){
                        _context.SaveCustomer(order.Customer, order.Id);    
                    }

                    //Salvando o endereço
                    _context.SaveCustomerAddress(order);

                    //Salvando o shipping
                    _context.SaveShippingInfo(order.Shippings[0], order.Id);

                     _context.SaveStatus(Convert.ToInt64(order.Id), "S");
                
                    }
                    catch(Exception e){
                        //Criar log
                        Log.WriteLog(e.ToString());
                        // Convert.ToInt64 needs a numeric order id. If it throws here as well, the
                        // exception leaves the loop and reaches the outer handler.
                        _context.SaveStatus(Convert.ToInt64(order.Id), "E");
                    }
                     
                    
                }
            }
            catch(Exception e){
                    Log.WriteLog("Erro ao criar/alterar estoque. Erro: "+e.ToString());
                }
        }
    }
}
