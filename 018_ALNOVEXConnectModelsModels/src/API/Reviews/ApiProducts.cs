/*
 * A paging wrapper with the same Limit, Offset, TotalResults and HasErrors shape as BVProducts,
 * but its items sit under Products.
 */
using System.Collections.Generic;

namespace ALNOVEX.Connect.Models.Models.API.Reviews
{
    public class ApiProducts
    {
        public int Limit { get; set; }
        public int Offset { get; set; }
        public int TotalResults { get; set; }
        public List<ApiProduct> Products { get; set; }
        public bool HasErrors { get; set; }
    }
}
