using IntegracaoMoovinV2.Contexts;
using IntegracaoMoovinV2.Models;
using IntegracaoMoovinV2.Requests;
using Newtonsoft.Json;
using Oracle.ManagedDataAccess.Client;
using RestSharp;

namespace IntegracaoMoovinV2.Controllers
{
    public class ProductController
    {
        protected readonly ProductContext _context = new ProductContext();
        protected readonly BrandController _brandController = new BrandController();
        protected readonly CategoryController _categoryController = new CategoryController();
        protected readonly AttributeController _attributeController = new AttributeController();

        public void CreateOrAlterProduct()
        {
            try
            {
                // Solicita ao Contexto os itens de acordo com os retornos da stored procedure.
                var dbProducts = _context.GetList();

                // Percorre os itens retornados.
                foreach (var el in dbProducts)
                {
                    // Any exception thrown for a row is logged and the loop moves on to the next
                    // row. No partial rollback is done, so a brand or category created before the
                    // failure stays in Moovin.
                    try
                    {
                        Brand brand;
                        bool brandExists = _brandController.BrandExists(el.marca, out brand);

                        if (!brandExists)
                        {
                            brand = _brandController.CreateBrand(el.marca);
                        }

                        Category mainCategory;
                        // Starts empty instead of unassigned, so the Id checks below still work
                        // when the row has no subcategory.
                        Category subCategory = new();
                        Category subSubCategory = new();
                        Category lastCategory;
                        Models.Attribute? colorAttribute;
                        Models.Attribute? sizeAttribute;

                        // Verifica se a categoria está vazia
                        if (!string.IsNullOrWhiteSpace(el.categoriaDesc))
                        {
                            bool mainCategoryExists = _categoryController.CategoryExists(el.categoriaDesc, out mainCategory);

                            if (!mainCategoryExists)
                            {
                                // Realiza a criação da categoria principal
                                mainCategory = _categoryController.CreateCategory(el.categoriaDesc, "");
                            }
                        }
                        else
                        {
                            // A main category is required. Without one, the whole row is skipped.
                            throw new Exception("Produto não possui categoria.");
                        }


                        // Verifica se a subcategoria está vazia
                        if (!string.IsNullOrWhiteSpace(el.subCategoriaDesc))
                        {
                            bool subCategoryExists = _categoryController.CategoryExists(el.subCategoriaDesc, out subCategory);

                            if (!subCategoryExists)
                            {
                                // Realiza a criação da subcategoria
                                subCategory = _categoryController.CreateCategory(el.subCategoriaDesc, mainCategory.Id);
                            }
                        }

                        // Verifica se a subsubcategoria retornou 
                        if (!string.IsNullOrWhiteSpace(el.subSubCategoriaDesc))
                        {
                            bool subSubCategoryExists = _categoryController.CategoryExists(el.subSubCategoriaDesc, out subSubCategory);

                            if (!subSubCategoryExists)
                            {
                                // Realiza a criação da subcategoria
                                subSubCategory = _categoryController.CreateCategory(el.subSubCategoriaDesc, subCategory.Id);
                            }

                        }

                        // Define qual categoria irá para o produto de acordo com o cenario acima.
                        // Primeiro validamos se a subcategoria está vazia. Caso esteja, a categoria selecionada será a principal
                        if (string.IsNullOrWhiteSpace(subCategory.Id))
                        {
                            lastCategory = mainCategory;
                        }
                        // Caso a subcategoria esteja preenchida, continuamos a validação.
                        // Caso a subsubcategoria esteja vazia, a categoria selecionada será a subcategoria, caso contrário iremos selecionar a subsubcategoria
                        else
                        {
                            lastCategory = string.IsNullOrEmpty(subSubCategory.Id) ? subCategory : subSubCategory;
                        }


                        // Realiza a busca dos atributos de cor e tamanho
                        colorAttribute = _attributeController.GetAttribute("Cor", el.gradeCor);
                        sizeAttribute = _attributeController.GetAttribute("Tamanho", el.gradeTamanho);

                        // Images are looked up before the existence check because they are needed
                        // both for creation and for the update.
                        var images = GetImages(el.Id, el.gradeCor, colorAttribute);

                        //Verifica se o produto principal existe. Retorno pode ser nulo caso o produto não exista.
                        bool productExists = ProductExists(el.nome, out Product? product);

                        // Caso não exista, será produto será criado na Moovin
                        if (!productExists)
                        {
                            product = CreateProduct(el, colorAttribute, sizeAttribute, images, brand.Id, lastCategory.Id);
                        }
                        // Caso exista, o produto será alterado na Moovin
                        else
                        {
                            // For an existing product, only images are updated. Other product
                            // fields are not sent.
                            UpdateProduct(el.Id, el.gradeCor, colorAttribute);
                        }

                        // When the product was just created, its initial variation is included
                        // here. This keeps the first row from creating a duplicate variation.
                        bool variationExists = VariationExists(product, el.gradeCor, el.gradeTamanho);

                        // Verifica se algum dos atributos existe.
                        if (colorAttribute != null || sizeAttribute != null)
                        {
                            // Verifica se a variação existe. Caso não exista, e o produto da grade (pai) seja diferente do que está sendo lido no momento, o produto será criado na Moovin.
                            if (!variationExists && el.Id != el.gradeProduto)
                            {
                                CreateVariationProduct(el, product.Id, colorAttribute?.Id, sizeAttribute?.Id);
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
                Log.WriteLog("Erro ao criar/alterar produto. Erro: " + ex.ToString());
            }
        }

        /// <summary>
        /// Verifica se o produto existe.
        /// </summary>
        /// <param name="label">Nome do produto, vindo do banco de dados</param>
        /// <param name="product">Retorno do produto existente</param>
        /// <returns></returns>
        public bool ProductExists(string label, out Product product)
        {
            product = null;

            try
            {
                // Realiza a chamada na moovin para pesquisarmos se o produto existe.
                RestResponse response = ProductRequests.GetProduct(label);

                // Caso a chamada não tenha retornado com sucesso.
                if (!response.IsSuccessful)
                {
                    // A failed search throws, so the calling row is skipped instead of being
                    // treated as a new product.
                    throw new Exception("Erro ao pesquisar atributos (cor e tamanho) do produto. Erro: " + response.StatusDescription + " " + response.ErrorMessage);
                }

                // Realiza o parser para uma lista de produtos.
                ProductList products = JsonConvert.DeserializeObject<ProductList>(response.Content);

                // Caso o retorno esteja com a quantidade de itens zerados, não existe produto na Moovin. Retorna que o produto não existe.
                if (products.Lista.Count == 0)
                {
                    return false;
                }

                // Realizamos uma busca com os resultados para validar se realmente existe.
                product = products.Lista.Where(x => x.title.ToLower() == label.ToLower()).FirstOrDefault();

                // Caso o produto não seja nulo, o produto existe na Moovin.
                if (product == null)
                {
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Verifica se a variação existe.
        /// </summary>
        /// <param name="mainProduct">Produto principal</param>
        /// <param name="color">Cor (atributo)</param>
        /// <param name="size">Tamanho (atributo)</param>
        /// <returns></returns>
        public bool VariationExists(Product mainProduct, string color, string size)
        {
            // Pega as variações do produto.
            var variations = mainProduct.variations;

            // A variation matches only when one variation holds both the color value and the size
            // value. Comparison ignores case.
            foreach (var item in variations)
            {
                if (item.attributes.Any(x => x.value.ToLower() == color.ToLower()))
                {
                    if (item.attributes.Any(x => x.value.ToLower() == size.ToLower()))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Realiza ou não a criação do produto na Moovin.
        /// </summary>
        /// <param name="dbRow">Informações vindas do banco de dados (retorno da stored procedure)</param>
        /// <param name="color">Cor (atributo)</param>
        /// <param name="size">Tamanho (atributo)</param>
        /// <returns></returns>
        public Product CreateProduct(ProductViewRow dbRow, Models.Attribute? color, Models.Attribute? size, List<Image> images, string brandId, string categoryId)
        {
            try
            {
                List<Models.Attribute> attributes = new();
                AlternativeAttribute colorAttribute = null;
                List<AlternativeAttribute> subVariations = new();

                // De acordo com o retorno da pesquisa dos atributos (cor e tamanho), os atributos serão inseridos no produto.
                if (color != null)
                {
                    // An attribute is added only when its lookup returned one. A missing color or
                    // size simply leaves it out of the variation.
                    attributes.Add(new Models.Attribute { Id = color.Id });
                    colorAttribute = new AlternativeAttribute { attribute = new ShortAttribute { id = color.Id }, value = dbRow.gradeCor };
                    subVariations.Add(colorAttribute);
                }
                // Caso seja nulo, significa que o produto não possui variação de tamanho.
                if (size != null)
                {
                    attributes.Add(new Models.Attribute { Id = size.Id });
                    subVariations.Add(new AlternativeAttribute { attribute = new ShortAttribute { id = size.Id }, value = dbRow.gradeTamanho });
                }
                Product product = new Product
                {
                    Id = dbRow.Id,
                    title = dbRow.nome,
                    description = dbRow.descricao,
                    category = new Category { Id = categoryId },
                    variationTemplates = attributes.Count > 1 ? new VariationTemplates { attributes = attributes } : null,
                    brand = new Brand { Id = brandId },
                    specifications = new string[] { },
                    groups = new Models.Group[] { },
                    active = true,
                    Images = images,
                    variations = new List<Variation> {
                        // Inicialização inicial do objeto.
                        new Variation{
                            // The product is created with one initial variation whose sku is the
                            // grade product of this row.
                            sku=dbRow.gradeProduto,
                            gtin=dbRow.eangtin,
                            shipping = new Shipping{height=Convert.ToInt32(dbRow.altura), weight=Convert.ToInt32(dbRow.peso), width=Convert.ToInt32(dbRow.largura), length=Convert.ToInt32(dbRow.comprimento), crossDocking=0},
                            attributes = subVariations,
                            specifications = new string[] {},
                        }
                        }
                };

                // Realiza a chamada na Moovin para criar o produto.
                RestResponse response = ProductRequests.CreateProduct(product);

                Log.WriteLog("JSON de resposta: " + response.Content);
                // Caso o registro não tenha sido criado com sucesso na Moovin, será retornado uma mensagem de erro.
                if (!response.IsSuccessful)
                {
                    throw new Exception($"Erro ao criar produto (ID: {dbRow.Id}, VARIAÇÃO ID: {dbRow.gradeProduto}). Erro: {response.StatusDescription} {response.ErrorMessage}");
                }

                // Realiza a desserialização do conteúdo de resposta para obter o ID do produto criado, posteriormente utilizada para criar as variações.
                product = JsonConvert.DeserializeObject<Product>(response.Content);
                return product;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Realiza a criação das variações na Moovin.
        /// </summary>
        /// <param name="dbRow">Informação vinda do banco de dados (retorno da stored procedure)</param>
        /// <param name="productId">ID do produto, vindo da Moovin</param>
        /// <param name="attribute1Id">ID do atributo 1</param>
        /// <param name="attribute2Id">ID do atributo 2</param>
        /// <returns></returns>
        public Product CreateVariationProduct(ProductViewRow dbRow, string productId, string attribute1Id, string attribute2Id)
        {
            List<AlternativeAttribute> attributes = new();

            // Caso o atributo 1 não seja nulo, irá adicionar ele a lista de variações do produto.
            if (attribute1Id != null)
            {
                attributes.Add(new AlternativeAttribute { attribute = new ShortAttribute { id = attribute1Id }, value = dbRow.gradeCor });
            }
            if (attribute2Id != null)
            {
                attributes.Add(new AlternativeAttribute { attribute = new ShortAttribute { id = attribute2Id }, value = dbRow.gradeTamanho });
            }

            Variation itemVariation = new Variation
            {
                sku = dbRow.gradeProduto,
                gtin = dbRow.eangtin,
                shipping = new Shipping { width = Convert.ToInt32(dbRow.largura), height = Convert.ToInt32(dbRow.altura), weight = Convert.ToInt32(dbRow.peso), length = Convert.ToInt32(dbRow.comprimento) },
                specifications = new string[] { },
                attributes = attributes
            };

            // Chamada à Moovin para criar a variação.
            RestResponse response = ProductRequests.CreateVariation(productId, dbRow.gradeProduto, itemVariation);

            if (!response.IsSuccessful)
            {
                // The failure is thrown so the row's catch logs it with the product and variation
                // ids.
                throw new Exception($"Erro ao criar variação (ID: {productId}, VARIAÇÃO ID: {dbRow.gradeProduto}). Erro: {response.StatusDescription} {response.ErrorMessage}");
            }

            return null;
        }


        /// <summary>
        /// Realiza busca e forma a resposta com as imagens
        /// </summary>
        /// <param name="id"></param>
        /// <param name="gradeCor"></param>
        /// <param name="colorAttribute"></param>
        /// <returns></returns>
        public List<Models.Image> GetImages(string id, string gradeCor, Models.Attribute? colorAttribute)
        {
            // Images are filtered by color only when a color attribute exists. Otherwise no filter
            // is passed.
            AlternativeAttribute? attributeFilter = null;
            if (colorAttribute != null)
            {
                attributeFilter = new AlternativeAttribute() { attribute = new ShortAttribute { id = colorAttribute.Id }, value = gradeCor };
            }

            return _context.GetImages(id, attributeFilter);

        }


        public void UpdateProduct(string productId, string color, Models.Attribute colorAttribute)
        {
            try
            {
                List<Models.Image> images = GetImages(productId, color, colorAttribute);

                // Caso não tenha imagens, retorna nada.
                if (images.Count() == 0)
                {
                    return;
                }

                RestResponse response = ProductRequests.GetProductWithId(productId);

                // Caso esteja com o status de erro, será realizado o log.
                if (!response.IsSuccessful)
                {
                    Log.WriteLog("Erro ao pesquisar dados do produto. Erro: " + response.StatusDescription + " - " + response.ErrorMessage);
                    return;
                }

                Product product = JsonConvert.DeserializeObject<Product>(response.Content);


                // The count covers images tagged with this color. When there is no color, it
                // covers all of the product's images.
                int imagesCount = 0;

                // Caso o produto tenha cor na variação
                if (!string.IsNullOrWhiteSpace(color))
                {
                    imagesCount = product.Images.Where(x => x.attribute.value == color).Count();
                }
                else
                {
                    imagesCount = product.Images.Count();
                }


                // If Moovin has no images for this color, the local images are appended to the
                // existing ones.
                if (imagesCount == 0)
                {
                    // Adiciona as novas imagens na lista de imagens do produto para alteração na Moovin.
                    product.Images.AddRange(images);

                    // Objeto de retorno, evita problemas na criação do JSON e no envio da requisição.
                    Product updatedProduct = new Product { Images = product.Images, active = true };

                    // Realiza a serialização com a lista de imagens alterada para ser utilizada na atualização.
                    var jsonString = JsonConvert.SerializeObject(updatedProduct, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                    RestResponse resp = ProductRequests.UpdateProduct(productId, jsonString);

                    if (!resp.IsSuccessful)
                    {
                        Log.WriteLog("Erro ao atualizar as imagens. Erro: " + resp.StatusDescription + " - " + resp.ErrorMessage);
                    }
                }
                else if (images.Count() != imagesCount)
                {
                    //Remove as imagens existentes, adiciona nova lista e atualiza o produto

                    List<Models.Image> imagesToUpdate = product.Images.Where(x => x.attribute.value != color).ToList();

                    // Adiciona as novas imagens na lista de imagens do produto para alteração na Moovin.
                    imagesToUpdate.AddRange(images);

                    // Objeto de retorno, evita problemas na criação do JSON e no envio da requisição.
                    Product updatedProduct = new Product { Images = imagesToUpdate, active = true };

                    // Realiza a serialização com a lista de imagens alterada para ser utilizada na atualização.
                    var jsonString = JsonConvert.SerializeObject(updatedProduct, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });

                    RestResponse resp = ProductRequests.UpdateProduct(productId, jsonString);

                    if (!resp.IsSuccessful)
                    {
                        Log.WriteLog("Erro ao atualizar as imagens. Erro: " + resp.StatusDescription + " - " + resp.ErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged here and not thrown, so an image failure does not skip the
                // variation step of the caller.
                Log.WriteLog("Erro ao tentar atualizar as imagens. Erro: " + ex.ToString());
            }




        }
    }
}
