/*
 * Loads a JavaScript file embedded in the assembly that defines T and fills in its placeholders
 * before returning the text.
 */
using ALNOVEX.Mobile.Common.Services.Services.Interfaces;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace ALNOVEX.Mobile.Common.Services.Services.Implementations
{
    public class EmbeddedResourceService : IEmbeddedResourceService
    {
        public EmbeddedResourceService() { }
         
        public string GetJavascriptPage<T>(Dictionary<string, string> replaceValues = null, string placeHolderToken = "##")
        {
            var assembly = typeof(T).Assembly;

            // Single throws when no resource name, or more than one, contains the search text.
            // Because Contains matches substrings, for T named Login both "App.Login.js" and
            // "App.AdminLogin.js" would match.
            var resourceName = assembly.GetManifestResourceNames()
                .Single(x => x.Contains($"{typeof(T).Name}.js"));

            using (var streamReader = new StreamReader(assembly.GetManifestResourceStream(resourceName)))
            {
                var jsCode = streamReader.ReadToEnd();

                if (replaceValues != null)
                {
                    foreach (KeyValuePair<string, string> pair in replaceValues)
                    {
                        // With key "url" and the default token, every "##url##" is replaced. Pairs
                        // are applied in dictionary order, so a value that contains another
                        // placeholder can be replaced by a later pair.
                        jsCode = jsCode.Replace($"{placeHolderToken}{pair.Key}{placeHolderToken}", pair.Value);
                    }
                }

                return jsCode;
            }
        }
    }
}
