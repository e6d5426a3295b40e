/*
 * Serves three fixed items from memory by id, with no server call.
 */
using ElvoVan.Models;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ElvoVan.Services
{
    /// <summary>
    /// A few bus stops held in memory.
    /// </summary>
    public class MockDataStore : IDataStore<Item>
    {
        readonly List<Item> items = new List<Item>
        {
            new Item { Id = "0", Text = "وسط المدينة", Description = "ميدان طلعت حرب" },
            new Item { Id = "1", Text = "المهندسين", Description = "ميدان لبنان" },
            new Item { Id = "2", Text = "المعادى", Description = "ميدان الحرية" },
        };

        public Task<Item> GetItemAsync(string id)
        {
            // FirstOrDefault gives null for an unknown id such as "3", and the returned task is
            // already completed.
            return Task.FromResult(items.FirstOrDefault(item => item.Id == id));
        }
    }
}
