/*
 * Copies each entry of a string-keyed dictionary into a new Prism NavigationParameters.
 */
using Prism.Navigation;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.Common.Services.Helpers
{
    public static class IDictionaryExtensions
    {
        public static NavigationParameters ToNavigationParameters(this IDictionary<string, object> value)
        {
            var navigationParameters = new NavigationParameters();

            // Keys and values are added as they are, in the dictionary's enumeration order; a null
            // dictionary throws here.
            foreach (var item in value)
            {
                navigationParameters.Add(item.Key, item.Value);
            }
            return navigationParameters;
        }
    }
}
