namespace ElvoVan.Models
{
    public class Factories
    {
        public int? id { get; set; }
        public string name { get; set; }
        public string email { get; set; }
        // The amount still due and the total amount.
        public decimal? payment { get; set; }
        public decimal? allPayment { get; set; }
        public byte[] image { get; set; }
    }
}
