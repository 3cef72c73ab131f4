/*
 * Describes a scheme by its token, related tokens and important field names. Both collections
 * start empty rather than null, so they can be enumerated without a check.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.ImportantFields
{
    public class Scheme
    {
        public IList<string> RelatedOidTokens { get; set; } = new List<string>();
        public IEnumerable<string> ImportantFields { get; set; } = new List<string>();
        public string OidToken { get; set; }
        public bool IsRequiredAtClose { get; set; }
    }
}
