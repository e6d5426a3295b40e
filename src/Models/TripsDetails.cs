using System;

namespace ElvoVan.Models
{
    /// <summary>
    /// One run of a trip with its trip's line, driver and ends.
    /// </summary>
    public class TripsDetails
    {
        public string tripName { get; set; }
        public DateTime? startDateTime { get; set; }
        public DateTime? endtDateTime { get; set; }
        public string driverName { get; set; }
        public string lineName { get; set; }
        public string from { get; set; }
        public string to { get; set; }
        public int linesId { get; set; }
        public int tripsId { get; set; }
    }
}
