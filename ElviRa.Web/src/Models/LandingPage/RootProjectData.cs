/*
 * Maps a Scope asset's OID together with its Schedule reference.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.LandingPage
{
    [AssetType("Scope")]
    public class RootProjectData
    {
        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("Schedule")]
        public Oid Schedule { get; set; }
    }
}
