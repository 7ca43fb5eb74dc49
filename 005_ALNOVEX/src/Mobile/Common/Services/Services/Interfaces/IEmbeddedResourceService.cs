/*
 * Contract returning a JavaScript page string for T, given optional replace values and a
 * placeholder token that defaults to "##".
 */
using System.Collections.Generic;

namespace ALNOVEX.Mobile.Common.Services.Services.Interfaces
{
    public interface IEmbeddedResourceService
    {
        string GetJavascriptPage<T>(Dictionary<string, string> replaceValues = null,
            string placeHolderToken = "##");
    }
}
