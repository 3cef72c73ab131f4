/*
 * Holds the retrospective fields that the seven retrospective actions read; each property except
 * OidToken is tagged with the attribute it corresponds to.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("Retrospective")]
    public class RetrospectiveActionMenuDto
    {
        /// <summary>
        /// OidToken carries only the Oid tag; the watch and unwatch actions pass it to the
        /// subscription check.
        /// </summary>
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("CheckInactivate")]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition("CheckReactivate")]
        public bool CheckReactivate { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }
    }
}
