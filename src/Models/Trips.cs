using System;

namespace ElvoVan.Models
{
    /// <summary>
    /// One run of a trip; Index and duration are filled in by the list.
    /// </summary>
    public class Trips
    {
        public int id { get; set; }
        public string tripName { get; set; }
        public DateTime? startDateTime { get; set; }
        public DateTime? endtDateTime { get; set; }
        public bool isDone { get; set; }
        public TimeSpan? duration { get; set; }
        public int Index { get; set; }
    }
}
