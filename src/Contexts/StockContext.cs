/*
 * Returns the stock rows read by the configured stock query through the generic DbContext.
 */
using IntegracaoMoovinV2.Models;
namespace IntegracaoMoovinV2.Contexts
{
    public class StockContext
    {

        protected readonly DbContext<StockViewRow> _context = new DbContext<StockViewRow>();

        public List<StockViewRow> GetList()
        {
            return _context.GetList(AppSettings.GetValue("selectStock"));
        }
    }
}
