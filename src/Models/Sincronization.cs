/*
 * Declares SincronizationRow, a model class with no properties.
 */
namespace IntegracaoMoovinV2.Models
{
    public class SincronizationRow
    {
    }
}
