using System;

namespace ALNOVEX.Mobile.NetworkSearch.Core.Logging
{
    /// <summary>
    /// Enum for all categories of log messages supported by the application
    /// </summary>
	public enum Category
	{
        /// <summary>
        /// Members take the values 0 to 3 in this order, so reordering them changes any stored or
        /// compared numeric values.
        /// </summary>
        Debug,
        Exception,
        Info,
        Warn
	};
}
