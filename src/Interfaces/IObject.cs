/*
 * Declares a generic contract for saving a status string against a numeric id.
 */
namespace IntegracaoMoovinV2.Interfaces
{
    public interface IObject<T>
    {
        bool SaveStatus(long id, string status);
    }
}
