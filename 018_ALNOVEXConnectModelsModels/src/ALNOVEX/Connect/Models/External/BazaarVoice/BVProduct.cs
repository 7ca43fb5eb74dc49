namespace ALNOVEX.Connect.Models.External.BazaarVoice
{
    /// <summary>
    /// One product of a BVProducts page, with its review statistics.
    /// </summary>
    public class BVProduct
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public BVReviewStatistic ReviewStatistics { get; set; }
    }
}
