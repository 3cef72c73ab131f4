/*
 * Maps a Workitem asset's Scope attribute onto a string property.
 */
using ElviRa.Web.Persistence;
using ElviRa.Retrieval;

namespace ElviRa.Web.Controllers
{
    [AssetType("Workitem")]
    public class ScopedDTO : DTO
    {
        [AttributeDefinition]
        public string Scope { get; set; }
    }
}
