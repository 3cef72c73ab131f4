/*
 * Team counterpart of the scheduling scope shape, with the same name, closed and deleted fields.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Team")]
    public class ReleaseSchedulingTeam : DTO
    {
        [AttributeDefinition]
        public string Name { get; set; }

        [AttributeDefinition]
        public bool IsClosed { get; set; }

        [AttributeDefinition]
        public bool IsDeleted { get; set; }
    }
}
