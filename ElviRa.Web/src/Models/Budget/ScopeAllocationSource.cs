/*
 * Maps a Scope as an allocation source, with its closed flag, its parent token, and a Children
 * relation whose path filter keeps only children whose AssetState is not Closed.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.Budget
{
    [AssetType("Scope")]
    public class ScopeAllocationSource : DTO, IAllocationSource
    {
        [Relation("Children[AssetState!='Closed']", typeof(ScopeAllocationSource))]
        public IEnumerable<ScopeAllocationSource> Children { get; set; }

        public string AssetOidToken { get { return OidToken; } }

        [AttributeDefinition("IsClosed")]
        public bool AssetIsClosed { get; set; }

        [AttributeDefinition("Parent")]
        public string ParentOidToken { get; set; }
    }
}
