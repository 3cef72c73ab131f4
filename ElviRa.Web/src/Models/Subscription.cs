/*
 * A DTO for the "Subscription" asset with a name, a description and a list of term DTOs. Value
 * looks up a term's value by its attribute token.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models
{
    [AssetType("Subscription")]
    public class Subscription : DTO
    {
        [AssetType("SubscriptionTerm")]
        public class Term: DTO
        {
            [AttributeDefinition("AttributeToken")]
            public string AttributeToken { get; set; }

            [AttributeDefinition("Value")]
            public string Value { get; set; }
        }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Description")]
        public string Description { get; set; }

        /// <summary>
        /// A public field that starts as an empty list. It carries no attribute-definition mapping.
        /// </summary>
        public IList<Term> Terms = new List<Term>();

        /// <summary>
        /// Returns the value of the first term whose token matches by exact string equality. It
        /// returns null when no term matches, which looks the same as a term whose value is null.
        /// </summary>
        public string Value(string attributeToken){
            Term term = Terms.FirstOrDefault(y => y.AttributeToken == attributeToken);
            return term == null ? null : term.Value;
        }
    }
}
