/*
 * Holds one name from the server's passenger or station list for a trip run.
 */
namespace ElvoVan.Models
{
    public class Passengers
    {
        public string Name { get; set; }
    }
}
