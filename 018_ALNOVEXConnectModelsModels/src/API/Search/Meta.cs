/*
 * Result counts for a paged search: the page count and the total number of results.
 */
namespace ALNOVEX.Connect.Models.Models.API.Search
{
    public class Meta
    {
        public int PageCount { get; set; }
        public int TotalResultsCount { get; set; }
    }
}
