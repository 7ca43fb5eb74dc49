namespace ALNOVEX.Connect.Models.Models.API.Reviews
{
    /// <summary>
    /// One product of an ApiProducts page.
    /// </summary>
    public class ApiProduct
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public decimal AverageOverallRating { get; set; }
        public decimal TotalReviewCount { get; set; }
    }
}
