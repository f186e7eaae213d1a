/*
 * Looks up brands by label and creates them through the brand requests, turning unsuccessful
 * responses into exceptions that carry the status description and error message.
 */
using Newtonsoft.Json;
using IntegracaoMoovinV2.Models;
using IntegracaoMoovinV2.Requests;

namespace IntegracaoMoovinV2.Controllers
{
    public class BrandController
    {
        public bool BrandExists(string label, out Brand brand){
            brand = null;
            try{
                var response = BrandRequests.GetBrand(label);
                if(!response.IsSuccessful){
                    throw new Exception("Erro ao pesquisar marcas. Erro: "+response.StatusDescription+" "+response.ErrorMessage);
                }
                var brandList = JsonConvert.DeserializeObject<BrandList>(response.Content);
                if(brandList.Lista.Count == 0){return false;}
                // Only an entry whose label equals the requested one, ignoring case, counts, so a
                // search that returns similar labels still yields false.
                brand = brandList.Lista.Where(x => x.label.ToLower() == label.ToLower()).FirstOrDefault();
                if(brand == null){return false;}
                return true;
            }
            catch(Exception ex){
                throw ex;
            }
        }

        public Brand CreateBrand(string label){
            try{
                var response = BrandRequests.CreateBrand(label);
                if(!response.IsSuccessful){
                    throw new Exception("Erro ao criar marca. Erro: "+response.StatusDescription+" "+response.ErrorMessage);
                }
                // The response body is parsed as the created brand and returned to the caller.
                return JsonConvert.DeserializeObject<Brand>(response.Content);
            }
            catch(Exception e){
                throw e;
            }
        }
    }
}
