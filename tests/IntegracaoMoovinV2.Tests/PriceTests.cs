/*
 * Fills PRECOS_MOOVIN, runs one price sync against the in-process Moovin API and checks the prices
 * Moovin then holds and the status rows written. After a status row is deleted and another sync
 * runs, it checks that status IDs stay distinct.
 */
using System.Text.Json.Nodes;
using IntegracaoMoovinV2.Controllers;
using Xunit;

namespace IntegracaoMoovinV2.Tests
{
    [Collection("Stand-ins")]
    public class PriceTests
    {
        private readonly StandIns standIns;

        public PriceTests(StandIns standIns)
        {
            this.standIns = standIns;
            standIns.Reset().Wait();
        }

        private static JsonObject Price(decimal list, decimal sale) =>
            new JsonObject { ["price"] = new JsonObject { ["cost"] = 0, ["sale"] = sale, ["list"] = list } };

        private (decimal, decimal) ListAndSale(string sku) =>
            ((decimal)standIns.Store.Prices[sku]["price"]!["list"]!, (decimal)standIns.Store.Prices[sku]["price"]!["sale"]!);

        [Fact]
        public void PricesAreCreatedOrUpdatedZeroIsSkippedAndEachPriceSentHasItsStatus()
        {
            // The placeholders :1 to :3 bind by position to the three values, because Execute
            // leaves BindByName unset.
            StandIns.Execute("INSERT INTO PRECOS_MOOVIN VALUES (:1, :2, :3)", "1001", 59.9m, 49.9m);
            StandIns.Execute("INSERT INTO PRECOS_MOOVIN VALUES (:1, :2, :3)", "1002", 39.9m, 39.9m);
            StandIns.Execute("INSERT INTO PRECOS_MOOVIN VALUES (:1, :2, :3)", "1003", 0m, 0m);
            StandIns.Execute("INSERT INTO PRECOS_MOOVIN VALUES (:1, :2, :3)", "1004", 89.9m, 79.9m);
            StandIns.Execute("INSERT INTO PRECOS_MOOVIN VALUES (:1, :2, :3)", "1005", 19.9m, 14.9m);
            var prices = standIns.Store.Prices;
            // 1004 already has a different price in Moovin and must be updated. 1005 already
            // matches, and it gets no status row below.
            prices["1004"] = Price(99.9m, 89.9m);
            prices["1005"] = Price(19.9m, 14.9m);

            new PriceController().CreateOrAlterPrice();

            Assert.Equal((59.9m, 49.9m), ListAndSale("1001"));
            // 1002's list and sale prices are equal, and Moovin ends with sale 0 for it. 1003's
            // zero price is never sent.
            Assert.Equal((39.9m, 0m), ListAndSale("1002"));
            Assert.False(prices.ContainsKey("1003"));
            Assert.Equal((89.9m, 79.9m), ListAndSale("1004"));
            Assert.Equal(
                new[] { "1001/S/PRECO", "1002/S/PRECO", "1004/S/PRECO" },
                StandIns.Rows("SELECT GRADEPRODUTO || '/' || STATUS || '/' || TIPOSINCRONIZACAO FROM SINCRONIZACAOMOOVIN ORDER BY ID"));

            // After a status row is deleted, the next one still gets an ID of its own.
            StandIns.Execute("DELETE FROM SINCRONIZACAOMOOVIN WHERE ID = 1");
            // Raising 1001's price to 69.9 makes it differ from Moovin's 59.9, so the next sync
            // sends it again and writes a new status row.
            StandIns.Execute("UPDATE PRECOS_MOOVIN SET PRECO = 69.9 WHERE GRADEPRODUTO = '1001'");
            new PriceController().CreateOrAlterPrice();
            // COUNT(*) minus COUNT(DISTINCT ID) is zero only when no ID repeats.
            Assert.Equal(new[] { "0" }, StandIns.Rows("SELECT COUNT(*) - COUNT(DISTINCT ID) FROM SINCRONIZACAOMOOVIN"));
        }
    }
}
