/*
 * Splits an attribute object into its top-level JSON properties by kind. Values that are not
 * JTokens are first converted with JToken.FromObject. Only direct children are examined: for
 * {Name:"x", Owners:[...], Scope:{...}}, Name counts as scalar, Owners as array, and Scope is in
 * neither set. A JArray input has no property children, so both methods return nothing for it.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ElviRa.AssetRepository.Helpers
{
    internal static class JsonHelper
    {
        public static IList<JProperty> GetScalarProperties(object attributes)
        {
            var jToken = attributes is JToken ? (JToken)attributes : JToken.FromObject(attributes);

            var properties = jToken.Select(token => new { token, jProperty = token as JProperty })
                .Where(a => a.jProperty!=null && a.token.Type == JTokenType.Property && a.jProperty.Value.Type != JTokenType.Array && a.jProperty.Value.Type != JTokenType.Object)
                .Select(a => a.token as JProperty);
            // The scalar list is materialised, whereas GetArrayProperties returns a lazy query
            // that runs again on each enumeration.
            return properties.ToList();
        }

        public static IEnumerable<JProperty> GetArrayProperties(object attributes)
        {
            var jToken = attributes is JToken ? (JToken)attributes : JToken.FromObject(attributes);

            var properties = jToken.Select(token => new { token, jProperty = token as JProperty })
                .Where(a => a.jProperty != null && a.token.Type == JTokenType.Property && a.jProperty.Value.Type == JTokenType.Array)
                .Select(a => a.token as JProperty);
            return properties;
        }
    }
}
