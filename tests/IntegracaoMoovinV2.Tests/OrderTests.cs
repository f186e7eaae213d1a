/*
 * Places one order on the in-process Moovin API, imports it twice and checks the Oracle tables.
 * The first import writes the order, its two items, customer, delivery address, transaction,
 * transport and one status row. The second import runs after the status changes to SHIPPED,
 * updates the order's status and adds no rows.
 */
using IntegracaoMoovinV2.Controllers;
using Xunit;

namespace IntegracaoMoovinV2.Tests
{
    [Collection("Stand-ins")]
    public class OrderTests
    {
        private readonly StandIns standIns;

        public OrderTests(StandIns standIns)
        {
            this.standIns = standIns;
            standIns.Reset().Wait();
        }

        [Fact]
        public async Task AnOrderLandsOnceInEveryTableAndItsStatusFollowsMoovin()
        {
            string id = await standIns.PlaceOrder();

            new OrderController().ImportOrder();

            // The values come from StandIns.Order: total 144.8, and 3 items, which is the sum of
            // the quantities 2 and 1.
            Assert.Equal(new[] { id + "/PAID/PAID/PIX/S/144.8/3" }, StandIns.Rows(
                "SELECT CODIGO_PEDIDO || '/' || DES_LOJA_STATUS_PEDIDO || '/' || DES_CLI_STATUS_PEDIDO || '/' || NOME_FORMA_PAGAMENTO || '/' || PAGAMENTO_EFETUADO || '/' || VALOR_TOTAL || '/' || QTD_ITENS FROM TEMP_EC_PEDIDOS"));
            // Item 3001 has no specifications, so its colour and size are NULL and read as empty
            // through COALESCE. VALOR_PAGO holds pricePaid 49.9, not price 59.9.
            Assert.Equal(new[] { "1001/Azul/P/2/49.9/" + id, "3001///1/30/" + id }, StandIns.Rows(
                "SELECT CODIGO || '/' || COALESCE(COR, '') || '/' || COALESCE(TAMANHO, '') || '/' || QTD || '/' || VALOR_PAGO || '/' || CODIGO_PEDIDO FROM TEMP_EC_ITENS ORDER BY CODIGO"));
            Assert.Equal(new[] { "c1/Maria Silva/11999990000/maria@example.com/" + id }, StandIns.Rows(
                "SELECT CODIGO || '/' || NOME || '/' || TELEFONE_CELULAR || '/' || EMAIL || '/' || CODIGO_PEDIDO FROM TEMP_EC_CLIENTE"));
            Assert.Equal(new[] { "Rua A/10/01001000/São Paulo/SP/" + id }, StandIns.Rows(
                "SELECT ENDERECO || '/' || NUMERO || '/' || CEP || '/' || CIDADE || '/' || ESTADO || '/' || CODIGO_PEDIDO FROM TEMP_EC_DADOS_ENTREGA"));
            Assert.Equal(new[] { "10/12/2026/pix/PIX/144.8/" + id }, StandIns.Rows(
                "SELECT DATA || '/' || COD_FORMA_PAGAMENTO || '/' || FORMA_PAGAMENTO || '/' || VALOR_TOTAL || '/' || CODIGO_PEDIDO FROM TEMP_EC_TRANSACAO"));
            Assert.Equal(new[] { "Correios/BR123/PAC/7/" + id }, StandIns.Rows(
                "SELECT MODALIDADE || '/' || CODIGO_RASTREIO || '/' || TIPO || '/' || PRAZO_ENTREGA || '/' || CODIGO_PEDIDO FROM TEMP_EC_DADOS_TRANSPORTE"));
            Assert.Equal(new[] { id + "/S/PEDIDO" }, StandIns.Rows(
                "SELECT GRADEPRODUTO || '/' || STATUS || '/' || TIPOSINCRONIZACAO FROM SINCRONIZACAOMOOVIN"));

            // Editing the status in the API's in-memory store plays the part of Moovin updating
            // the order.
            standIns.Store.Orders[id]["status"] = "SHIPPED";
            new OrderController().ImportOrder();

            Assert.Equal(new[] { "SHIPPED/SHIPPED" }, StandIns.Rows(
                "SELECT DES_LOJA_STATUS_PEDIDO || '/' || DES_CLI_STATUS_PEDIDO FROM TEMP_EC_PEDIDOS"));
            // A re-import must not duplicate rows: items stay at two and each other table at one.
            Assert.Equal(new[] { "2" }, StandIns.Rows("SELECT COUNT(*) FROM TEMP_EC_ITENS"));
            foreach (string table in new[] { "TEMP_EC_CLIENTE", "TEMP_EC_DADOS_ENTREGA", "TEMP_EC_TRANSACAO", "TEMP_EC_DADOS_TRANSPORTE" })
            {
                Assert.Equal(new[] { "1" }, StandIns.Rows("SELECT COUNT(*) FROM " + table));
            }
        }
    }
}
