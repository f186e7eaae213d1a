/*
 * Finds or creates a named attribute and makes sure a given value is among its values, using the
 * remote attribute requests. GetAttribute drives the flow: AttributeExists looks the attribute up,
 * then either CreateAttribute makes a new one that carries the value, or CreateValueInAttribute
 * adds a missing value to the existing one. Any call that gets an unsuccessful response throws
 * with the status description and error message, so callers get either the attribute parsed from
 * the response body or an exception.
 */
using Newtonsoft.Json;
using IntegracaoMoovinV2.Models;
using IntegracaoMoovinV2.Requests;
using Attribute = IntegracaoMoovinV2.Models.Attribute;

/*
Cor e Tamanho
*/
namespace IntegracaoMoovinV2.Controllers
{
    public class AttributeController
    {
        /// <summary>
        /// A blank or whitespace value returns null and sends no request. For example, asking for
        /// "Cor" with "Azul" when "Cor" holds only "Preto" ends with the list ["Preto", "Azul"]
        /// being sent.
        /// </summary>
        public Attribute GetAttribute(string attributeName, string value)
        {
            if(string.IsNullOrWhiteSpace(value)){return null;}
            Attribute attribute;
            //Verificando se existe
            var exists = AttributeExists(attributeName, value, out attribute);
            if(!exists){
                attribute = CreateAttribute(attributeName, value);
            }
            else{
                if(!attribute.values.Contains(value)){
                    attribute = CreateValueInAttribute(attribute, value);
                }
            }
            return attribute;
        }

        public bool AttributeExists(string label, string value, out Attribute attribute){
            attribute = null;
            try{
                var response = AttributeRequests.GetAttribute(label);
                if(!response.IsSuccessful){
                    throw new Exception("Erro ao pesquisar atributos (cor e tamanho) do produto. Erro: "+response.StatusDescription+" "+response.ErrorMessage);
                }
                var attributeList = JsonConvert.DeserializeObject<AttributeList>(response.Content);
                if(attributeList.Lista.Count == 0){return false;}
                // The label is matched ignoring case and the first match wins, so a non-empty
                // result with no matching label still returns false.
                attribute = attributeList.Lista.Where(x => x.label.ToLower() == label.ToLower()).FirstOrDefault();
                if(attribute == null){return false;}
                return true;
            }
            catch(Exception ex){
                throw ex;
            }
        }

        public Attribute CreateAttribute(string label, string value){
            try{
                var response = AttributeRequests.CreateAttribute(label, value);
                if(!response.IsSuccessful){
                    throw new Exception("Erro ao criar atributo (cor ou tamanho). Erro: "+response.StatusDescription+" "+response.ErrorMessage);
                }
                return JsonConvert.DeserializeObject<Attribute>(response.Content);
            }
            catch(Exception e){
                throw e;
            }
        }

        public Attribute CreateValueInAttribute(Attribute attribute, string newValue){
            // The value is added to the caller's object before the request, so the full values
            // list goes out, and the object keeps the new entry even if the call fails.
            attribute.values.Add(newValue);
            try{
                var response = AttributeRequests.CreateValueInAttribute(attribute);
                if(!response.IsSuccessful){
                    throw new Exception("Erro ao criar marca. Erro: "+response.StatusDescription+" "+response.ErrorMessage);
                }
                return JsonConvert.DeserializeObject<Attribute>(response.Content);
            }
            catch(Exception e){
                throw e;
            }
        }
    }
}
