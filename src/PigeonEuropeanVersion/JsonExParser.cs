/*
 * Converts between dictionaries and compact JSON text with Newtonsoft.Json. toJsonString writes
 * the text without indentation. Parse walks the token tree recursively, turning objects into
 * nested dictionaries and arrays into lists.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace PigeonEuropeanVersion {
    /// <summary>
    /// The clock's JSON: compact text out, and dictionaries (nested for objects, lists for
    /// arrays) back.
    /// </summary>
    static class JsonExParser {
        public static string toJsonString(Dictionary<string, object> nodes) {
            return JsonConvert.SerializeObject(nodes, Formatting.None);
        }

        public static object Parse(string text) {
            return ToObject(JToken.Parse(text));
        }

        private static object ToObject(JToken token) {
            switch (token.Type) {
                case JTokenType.Object:
                    return ((JObject)token).Properties().ToDictionary(p => p.Name, p => ToObject(p.Value));
                case JTokenType.Array:
                    return token.Select(ToObject).ToList();
                default:
                    // Leaves give their plain value: long for integers, double for decimals and
                    // null for JSON null.
                    return ((JValue)token).Value;
            }
        }
    }
}
