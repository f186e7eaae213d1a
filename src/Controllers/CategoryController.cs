/*
 * Looks up and creates categories through the category requests, in the same way as the brand
 * lookup: the search results are matched on label ignoring case, and any unsuccessful response
 * throws.
 */
using Newtonsoft.Json;
using IntegracaoMoovinV2.Models;
using IntegracaoMoovinV2.Requests;

namespace IntegracaoMoovinV2.Controllers
{
    public class CategoryController
    {
        public bool CategoryExists(string label, out Category category){
            category = null;
            try{
                var response = CategoryRequests.GetCategory(label);
                if(!response.IsSuccessful){
                    throw new Exception("Erro ao pesquisar marcas. Erro: "+response.StatusDescription+" "+response.ErrorMessage);
                }
                var categoryList = JsonConvert.DeserializeObject<CategoryList>(response.Content);
                if(categoryList.Lista.Count == 0){return false;}
                // If several entries have the same label when case is ignored, the first one
                // returned is used.
                category = categoryList.Lista.Where(x => x.label.ToLower() == label.ToLower()).FirstOrDefault();
                if(category == null){return false;}
                return true;
            }
            catch(Exception ex){
                throw ex;
            }
        }

        /// <summary>
        /// parentId is passed to the create request as given, and leaving it out passes the
        /// parameter's default.
        /// </summary>
        public Category CreateCategory(string label, string parentId = ""){
            try{
                var response = CategoryRequests.CreateCategory(label, parentId);
                if(!response.IsSuccessful){
                    throw new Exception("Erro ao criar marca. Erro: "+response.StatusDescription+" "+response.ErrorMessage);
                }
                return JsonConvert.DeserializeObject<Category>(response.Content);
            }
            catch(Exception e){
                throw e;
            }
        }
    }
}
