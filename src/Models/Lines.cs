/*
 * Holds one line of a factory as the server sends it; LinesViewModel numbers Index from 1.
 */
namespace ElvoVan.Models
{
    public class Lines
    {
        public int Index { get; set; }
        public string LineName { get; set; }
        public string Name { get; set; }
        public string From { get; set; }
        public string To { get; set; }
    }
}
