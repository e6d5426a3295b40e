using System;

namespace ElvoVan.Models
{
    /// <summary>
    /// A location recorded during a trip run.
    /// </summary>
    public class Locations
    {
        public double latitude { get; set; }
        public double longitude { get; set; }
        public DateTime time { get; set; }
    }
}
