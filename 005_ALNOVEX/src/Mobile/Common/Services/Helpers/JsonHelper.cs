/*
 * Tries to deserialize a JSON string to T with Newtonsoft.Json and reports whether it succeeded.
 */
using Newtonsoft.Json;

namespace ALNOVEX.Mobile.Common.Services.Helpers
{
    public static class JsonHelper
    {
        public static bool TryParseJson<T>(this string json, out T result)
        {
            try
            {
                result = JsonConvert.DeserializeObject<T>(json);
                return true;
            }
            catch (JsonException)
            {
                // Only JsonException is caught; other exception types reach the caller.
                result = default(T);
                return false;
            }
        }
    }
}
