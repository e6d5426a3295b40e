/*
 * Looks up one item of type T by its text id, asynchronously.
 */
using System.Threading.Tasks;

namespace ElvoVan.Services
{
    public interface IDataStore<T>
    {
        Task<T> GetItemAsync(string id);
    }
}
