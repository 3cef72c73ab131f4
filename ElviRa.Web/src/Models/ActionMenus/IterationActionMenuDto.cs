/*
 * Carries timebox attributes for the iteration actions, and each property is filled from the named
 * asset attribute. Unlike the goal and issue dtos, it has no Oid property.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("Timebox")]
    public class IterationActionMenuDto
    {
        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("CheckActivate")]
        public bool CheckActivate { get; set; }

        /// <summary>
        /// The property is named CheckInactivate but is bound to the CheckClose attribute.
        /// IterationInactivateAction reads it to decide visibility.
        /// </summary>
        [AttributeDefinition("CheckClose")]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition("CheckReactivate")]
        public bool CheckReactivate { get; set; }

        [AttributeDefinition("CheckMakeFuture")]
        public bool CheckMakeFuture { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }
    }
}
