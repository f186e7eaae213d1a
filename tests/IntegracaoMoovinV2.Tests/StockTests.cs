/*
 * Checks that StockController.CreateOrAlterStock brings the stock records in the shared StandIns
 * store in line with the rows in ESTOQUE_MOOVIN. SKU 2001 has no record and must be created, 2002
 * differs (7 against 3) and must be rewritten with a new updatedAt, and 2003 matches (4) and must
 * keep its updatedAt of "antes". xUnit builds a new instance for each test, so the constructor
 * resets the shared StandIns first.
 */
using Moovin;
using System.Text.Json.Nodes;
using IntegracaoMoovinV2.Controllers;
using Xunit;

namespace IntegracaoMoovinV2.Tests
{
    [Collection("Stand-ins")]
    public class StockTests
    {
        private readonly StandIns standIns;

        public StockTests(StandIns standIns)
        {
            this.standIns = standIns;
            // Wait blocks the constructor until Reset finishes, so the test body never runs
            // against half-reset state.
            standIns.Reset().Wait();
        }

        [Fact]
        public void MissingStockIsCreatedADifferentOneUpdatedAnEqualOneLeftAlone()
        {
            StandIns.Execute("INSERT INTO ESTOQUE_MOOVIN VALUES (:1, :2)", "2001", 5);
            StandIns.Execute("INSERT INTO ESTOQUE_MOOVIN VALUES (:1, :2)", "2002", 7);
            StandIns.Execute("INSERT INTO ESTOQUE_MOOVIN VALUES (:1, :2)", "2003", 4);
            MoovinStore store = standIns.Store;
            store.Stocks["2002"] = new JsonObject { ["sku"] = "2002", ["total"] = 3, ["updatedAt"] = "antes" };
            store.Stocks["2003"] = new JsonObject { ["sku"] = "2003", ["total"] = 4, ["updatedAt"] = "antes" };

            new StockController().CreateOrAlterStock();

            Assert.Equal(5, (int)store.Stocks["2001"]["total"]!);
            Assert.Equal(7, (int)store.Stocks["2002"]["total"]!);
            Assert.NotEqual("antes", (string)store.Stocks["2002"]["updatedAt"]!);
            // An unchanged updatedAt shows that a record whose total already matches is not
            // rewritten.
            Assert.Equal("antes", (string)store.Stocks["2003"]["updatedAt"]!);
        }
    }
}
