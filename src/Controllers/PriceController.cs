/*
 * Pushes database prices to the API. Each row from PriceContext.GetList with a non-zero preco is
 * looked up by gradeProduto. A 404 creates the price, any other failure is only logged, and an
 * existing price is replaced only when CheckPrice finds a difference. Writes are recorded with
 * SaveStatus as "S" or "E", and exceptions are logged per row, so one bad row does not stop the
 * rest.
 */
using Newtonsoft.Json;
using System.Net;
using IntegracaoMoovinV2.Contexts;
using IntegracaoMoovinV2.Models;
using IntegracaoMoovinV2.Requests;

namespace IntegracaoMoovinV2.Controllers
{
    public class PriceController{
        protected readonly PriceContext _context = new PriceContext();
        public void CreateOrAlterPrice(){
            try{
                var priceList = _context.GetList();
                foreach(var price in priceList){
                    try{
                        // Rows with no list price are skipped and get no status.
                        if(price.preco == 0){
                            continue;
                        }
                        var response = PriceRequests.GetPrice(price.gradeProduto);
                        if(!response.IsSuccessful){
                            //Não encontrou preço
                            if(response.StatusCode == HttpStatusCode.NotFound){
                                // Cost is always sent as 0, and sale goes out as 0 when the
                                // promotional price equals the list price. For example, preco 100
                                // with precoPromocional 80 gives list 100 and sale 80, while 100
                                // with 100 gives list 100 and sale 0.
                                var newPrice = new Price{
                                    price = new PriceTypes{
                                        cost = 0,
                                        list = price.preco,
                                        sale = price.precoPromocional == price.preco ? 0 : price.precoPromocional
                                    }
                                };
                                var priceCreateResponse = PriceRequests.CreateUpdatePrice(price.gradeProduto, newPrice);
                                _context.SaveStatus(Convert.ToInt64(price.gradeProduto), priceCreateResponse.IsSuccessful ? "S" : "E");
                            }
                            else{
                                Log.WriteLog("Erro ao pesquisar preço atual do produto. Erro: "+response.StatusDescription+" "+response.ErrorMessage);
                            }
                            // Every unsuccessful lookup stops here, whether a price was created or
                            // only an error was logged.
                            continue;
                        }
                        var currentPrice = JsonConvert.DeserializeObject<Price>(response.Content);
                        var priceHasChanged = CheckPrice(currentPrice, price);

                        if(priceHasChanged){
                            var newPrice = new Price{
                                price = new PriceTypes{
                                    cost = 0,
                                    list = price.preco,
                                    sale = price.precoPromocional == price.preco ? 0 : price.precoPromocional
                                }
                            };
                            var priceUpdateResponse = PriceRequests.CreateUpdatePrice(price.gradeProduto, newPrice);
                            _context.SaveStatus(Convert.ToInt64(price.gradeProduto), priceUpdateResponse.IsSuccessful ? "S" : "E");
                            if(!priceUpdateResponse.IsSuccessful){
                                Log.WriteLog("Erro ao atualizar o preço do produto. Erro "+priceUpdateResponse.StatusDescription+" "+priceUpdateResponse.ErrorMessage);
                            }
                        }
                    }
                    catch(Exception e){
                        Log.WriteLog(e.ToString());
                    }
                }
            }
            catch(Exception e){
                Log.WriteLog("Erro ao enviar preço dos produtos. Erro: "+e.ToString());
            }

            
        }

        /// <summary>
        /// Returns true when the remote list price differs from preco or the remote sale price
        /// differs from precoPromocional. Cost is not compared.
        /// </summary>
        public bool CheckPrice(Price currentPrice, PriceViewRow valueOnDb){
            if(currentPrice.price.list != valueOnDb.preco || currentPrice.price.sale != valueOnDb.precoPromocional){
                return true;
            }
            return false;
        }
    }
}
