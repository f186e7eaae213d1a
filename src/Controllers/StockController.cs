using System;
using System.Dynamic;
using System.Net;
using IntegracaoMoovinV2.Contexts;
using IntegracaoMoovinV2.Models;
using IntegracaoMoovinV2.Requests;
using Newtonsoft.Json;
using Oracle.ManagedDataAccess.Client;
using RestSharp;

namespace IntegracaoMoovinV2.Controllers
{
    public class StockController
    {
        protected readonly StockContext _context = new StockContext();

        public void CreateOrAlterStock()
        {
            try
            {
                // Realiza a chamada na procedure do Oracle para solicitar os itens necessários para sincronização.
                var products = _context.GetList();

                //Percorre todos os itens no DS
                foreach (var prd in products)
                {
                    // A conversion or request exception skips only this row.
                    try
                    {
                        // Transforma a quantidade em número para ser enviada na requisição da Moovin.
                        int count = Convert.ToInt32(prd.quantidadeEstoqueSemReservas);

                        // Realiza a pesquisa do estoque do produto na Moovin.
                        RestResponse response = StockRequests.GetStock(prd.idVariacao);

                        // Caso não tenha ocorrido sucesso na requisição.
                        if (!response.IsSuccessful)
                        {
                            // Realiza a criação do produto na Moovin caso ele não exista.
                            if (response.StatusCode == HttpStatusCode.NotFound)
                            {
                                RestResponse resp = StockRequests.UpdateStock(prd.idVariacao, count);

                                if (!resp.IsSuccessful)
                                {
                                    Log.WriteLog("Erro ao atualizar o estoque do produto. Erro " + resp.StatusDescription + " " + resp.ErrorMessage);
                                }

                            }
                            else
                            {
                                Log.WriteLog("Erro ao pesquisar o estoque do produto. Erro: " + response.StatusDescription + " " + response.ErrorMessage);
                            }

                            continue;
                        }


                        // Caso contrário, iremos solicitar a Moovin.
                        Stock stock = JsonConvert.DeserializeObject<Stock>(response.Content);

                        // A null body leaves the stock untouched.
                        if (stock != null)
                        {
                            // Caso o estoque da Moovin seja diferente do gestor, realiza a alteração na Moovin para que fique salvo igual
                            if (stock.total != count)
                            {
                                RestResponse resp = StockRequests.UpdateStock(prd.idVariacao, count);

                                if (!resp.IsSuccessful)
                                {
                                    Log.WriteLog("Erro ao atualizar o estoque do produto. Erro " + resp.StatusDescription + " " + resp.ErrorMessage);
                                }
                            }
                        }

                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog(ex.ToString());
                        continue;
                    }

                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("Erro ao criar/alterar estoque. Erro: " + ex.ToString());
            }
        }
    }
}
