/*
 * Minimal scope shape for release scheduling: a name plus closed and deleted flags, declared
 * without explicit attribute names.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Models.ReleasePlanning
{
    [AssetType("Scope")]
    public class ReleaseSchedulingScope : DTO
    {
        [AttributeDefinition]
        public string Name { get; set; }

        [AttributeDefinition]
        public bool IsClosed { get; set; }

        [AttributeDefinition]
        public bool IsDeleted { get; set; }
    }
}
