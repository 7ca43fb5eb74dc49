/*
 * Shapes the search info response: the tenant code, the multipackage switch with its package
 * names, the program's code and name, and the FAQ and nominate links.
 */
using System.Collections.Generic;

namespace ALNOVEX.Shell.Model
{
    /// <summary>
    /// Body of FITNESS_APP_SEARCH_INFO_URL, handed to the network search page (camelCase) by
    /// NetworkSearchHelper.
    /// </summary>
    public class SearchInfo
    {
        public string TenantCode { get; set; }
        public Features Features { get; set; }
        public Program Program { get; set; }
        public ExternalLinks ExternalLinks { get; set; }
    }

    public class Features
    {
        public MultipackageOptions MultipackageOptions { get; set; }
    }

    public class MultipackageOptions
    {
        /// <summary>
        /// Whether the multipackage option applies; Packages holds the package names it offers.
        /// </summary>
        public bool Enabled { get; set; }
        public List<string> Packages { get; set; }
    }

    public class Program
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }

    public class ExternalLinks
    {
        public string Faq { get; set; }
        public string Nominate { get; set; }
    }
}
