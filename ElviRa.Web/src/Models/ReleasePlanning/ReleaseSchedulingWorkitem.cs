/*
 * Workitem shape whose Scope and Team are marked writeable. Name carries no such mark.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Workitem")]
    public class ReleaseSchedulingWorkitem : DTO
    {
        [AttributeDefinition("Scope", IsWriteable = true)]
        public string Scope { get; set; }

        [AttributeDefinition("Name")]
        public string Name { get; set; }

        [AttributeDefinition("Team", IsWriteable = true)]
        public string Team { get; set; }
    }
}
