/*
 * Copies the entries of a Prism NavigationParameters into a new string-keyed Dictionary.
 */
using Prism.Navigation;
using System.Collections.Generic;

namespace ALNOVEX.Mobile.Common.Services.Helpers
{
    public static class NavigationParametersExtension
    {
        public static IDictionary<string,object> ToDictionary(this NavigationParameters value)
        {
            var resultDictionary = new Dictionary<string, object>();

            foreach (KeyValuePair<string, object> item in value)
            {
                // If the parameters yield the same key twice, Dictionary.Add throws
                // ArgumentException and the whole conversion fails.
                resultDictionary.Add(item.Key, item.Value);
            }

            return resultDictionary;
        }
    }
}
