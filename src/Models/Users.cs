/*
 * Holds the user a login reply carries; Login copies both fields into Constants.
 */
namespace ElvoVan.Models
{
    public class Users
    {
        public string id { get; set; }
        public int factoryId { get; set; }
    }
}
