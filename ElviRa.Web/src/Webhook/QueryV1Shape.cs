/*
 * JSON shape of a query: filter expressions as strings, select items of any type, a source name in
 * "from", named string values in "with", and a flag for deleted items.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace ElviRa.Web.Webhook
{
    public class QueryV1Shape
    {
        [JsonProperty("filter")]
        public IEnumerable<string> Filter { get; set; }

        [JsonProperty("select")]
        public IEnumerable<object> Select { get; set; }

        [JsonProperty("from")]
        public string From { get; set; }

        [JsonProperty("with")]
        public IDictionary<string, string> With { get; set; }

        [JsonProperty("deleted")]
        public bool Deleted { get; set; }
    }
}
