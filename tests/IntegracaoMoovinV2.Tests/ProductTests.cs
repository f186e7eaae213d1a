/*
 * Loads product and image rows, runs the product sync against the in-process Moovin API and checks
 * what Moovin holds. It expects one brand, a three-level category chain, colour and size
 * attributes, and products with their variations and uploaded images. A product without a category
 * is left out and logged. A second sync with a new image of one colour tests updates. A direct
 * variation call for a missing product tests failure.
 */
using System.Text.Json.Nodes;
using IntegracaoMoovinV2.Controllers;
using IntegracaoMoovinV2.Models;
using Xunit;

namespace IntegracaoMoovinV2.Tests
{
    [Collection("Stand-ins")]
    public class ProductTests
    {
        private readonly StandIns standIns;

        public ProductTests(StandIns standIns)
        {
            this.standIns = standIns;
            standIns.Reset().Wait();
        }

        /// <summary>
        /// Inserts one 15-value row in which the description is built from the name. Brand and the
        /// four numbers are fixed, and the last value is 789 followed by the sku.
        /// </summary>
        private static void Row(string id, string sku, string? cor, string? tamanho, string nome, string? categoria, string? sub, string? subSub) =>
            StandIns.Execute("INSERT INTO PRODUTOS_MOOVIN VALUES (:1, :2, :3, :4, :5, :6, :7, :8, :9, :10, :11, :12, :13, :14, :15)",
                id, sku, cor, tamanho, nome, "Descrição de " + nome, "Marca X", categoria, sub, subSub, 20, 30, 2, 300, "789" + sku);

        /// <summary>
        /// With exists false no file is written, so only the database row points at the path. That
        /// is how the faltando.jpg upload fails below.
        /// </summary>
        private static void Image(string product, string? cor, string file, int ordem, bool exists = true)
        {
            if (exists)
            {
                File.WriteAllText(file, "imagem " + file);
            }
            StandIns.Execute("INSERT INTO IMAGENS_MOOVIN VALUES (:1, :2, :3, :4)", product, cor, file, ordem);
        }

        /// <summary>
        /// Single throws when no entry or more than one has this label (a product's title), so it
        /// also catches duplicates.
        /// </summary>
        private JsonObject Entry(string kind, string label) =>
            standIns.Store.Entries[kind].Single(e => (string?)(e["label"] ?? e["title"]) == label);

        private static List<string> Texts(JsonNode? array, Func<JsonNode, string> text) =>
            array!.AsArray().Select(n => text(n!)).ToList();

        [Fact]
        public void ProductsGoWithBrandCategoriesAttributesVariationsAndImages()
        {
            Row("100", "1001", "Azul", "P", "Camiseta Básica", "Roupas", "Camisetas", "Manga Curta");
            Row("100", "1002", "Azul", "M", "Camiseta Básica", "Roupas", "Camisetas", "Manga Curta");
            Row("100", "1003", "Verde", "P", "Camiseta Básica", "Roupas", "Camisetas", "Manga Curta");
            Row("100", "1004", "Verde", "M", "Camiseta Básica", "Roupas", "Camisetas", "Manga Curta");
            // Product 150 has no category and product 200 has only a top-level one, which covers
            // both shorter category cases.
            Row("150", "150", null, null, "Meia Sem Categoria", null, null, null);
            Row("200", "200", null, null, "Boné Liso", "Acessórios", null, null);
            Image("100", "Azul", "azul.jpg", 1);
            Image("100", "Verde", "verde.jpg", 1);
            Image("200", null, "bone.jpg", 1);
            Image("200", null, "faltando.jpg", 2, exists: false);

            new ProductController().CreateOrAlterProduct();

            // All six rows share one brand, which must be created only once.
            Assert.Single(standIns.Store.Entries["brand"]);
            JsonObject roupas = Entry("category", "Roupas"), camisetas = Entry("category", "Camisetas");
            JsonObject mangaCurta = Entry("category", "Manga Curta"), acessorios = Entry("category", "Acessórios");
            // The top category has an empty parentId, and each lower level points to the one above
            // it.
            Assert.Equal("", (string?)roupas["parentId"]);
            Assert.Equal((string?)roupas["id"], (string?)camisetas["parentId"]);
            Assert.Equal((string?)camisetas["id"], (string?)mangaCurta["parentId"]);
            Assert.Equal(new[] { "Azul", "Verde" }, Texts(Entry("attribute", "Cor")["values"], v => (string)v!));
            Assert.Equal(new[] { "P", "M" }, Texts(Entry("attribute", "Tamanho")["values"], v => (string)v!));

            JsonObject camiseta = Entry("product", "Camiseta Básica");
            // The product keeps the view's product id 100 as its Moovin id.
            Assert.Equal("100", (string?)camiseta["id"]);
            Assert.Equal((string?)mangaCurta["id"], (string?)camiseta["category"]!["id"]);
            Assert.Equal((string?)Entry("brand", "Marca X")["id"], (string?)camiseta["brand"]!["id"]);
            Assert.Equal(new[] { "1001 Azul P", "1002 Azul M", "1003 Verde P", "1004 Verde M" }, Texts(camiseta["variations"],
                v => v["sku"] + " " + string.Join(" ", Texts(v["attributes"], a => (string)a["value"]!))));
            Assert.Equal(new[] { "azul.jpg Azul", "verde.jpg Verde" }, Texts(camiseta["images"],
                i => Path.GetFileName((string)i["link"]!) + " " + i["attribute"]!["value"]));
            Assert.Equal("imagem azul.jpg", System.Text.Encoding.UTF8.GetString(standIns.Store.Files["public/azul.jpg"]));

            JsonObject bone = Entry("product", "Boné Liso");
            Assert.Equal((string?)acessorios["id"], (string?)bone["category"]!["id"]);
            Assert.Equal(new[] { "200" }, Texts(bone["variations"], v => (string)v["sku"]!));
            Assert.Equal(new[] { "bone.jpg" }, Texts(bone["images"], i => Path.GetFileName((string)i["link"]!)));
            Assert.DoesNotContain(standIns.Store.Entries["product"], p => (string?)p["id"] == "150");
            string log = StandIns.Log();
            Assert.Contains("Produto não possui categoria.", log);
            Assert.Contains("Erro ao enviar a imagem faltando.jpg", log);

            // A new image of one colour: that colour's images are replaced and the product stays active.
            Image("100", "Azul", "azul-costas.jpg", 2);
            new ProductController().CreateOrAlterProduct();

            camiseta = Entry("product", "Camiseta Básica");
            // After the second sync, the Azul images have been replaced and now follow the Verde
            // image.
            Assert.Equal(new[] { "verde.jpg", "azul.jpg", "azul-costas.jpg" }, Texts(camiseta["images"], i => Path.GetFileName((string)i["link"]!)));
            Assert.True((bool)camiseta["active"]!);
            Assert.Equal(4, camiseta["variations"]!.AsArray().Count);
            Assert.Single(standIns.Store.Entries["brand"]);

            // A variation that Moovin refuses (here its product is gone) is an error, not a success.
            var row = new ProductViewRow { gradeProduto = "9001", largura = "1", altura = "1", peso = "1", comprimento = "1" };
            // Product 999 does not exist in the API, so the variation PUT answers 404 and
            // CreateVariationProduct must throw.
            Assert.Throws<Exception>(() => new ProductController().CreateVariationProduct(row, "999", null, null));
        }
    }
}
