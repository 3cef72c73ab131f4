/*
 * Declares the data read for one Task asset to drive its action menu. Each tagged property names
 * the attribute path that fills it, and the Task menu entries read these values to decide what is
 * shown and enabled.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("Task")]
    public class TaskActionMenuDto
    {
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("CheckDeepCopy")]
        public bool CheckDeepCopy { get; set; }

        /// <summary>
        /// Counts only the owners that match the IsSelf filter, so 1 or more means the current user
        /// is already an owner.
        /// </summary>
        [AttributeDefinition("Owners[IsSelf='true'].@Count")]
        public int CountOfOwnersThatAreMe { get; set; }

        /// <summary>
        /// Has no attribute tag, so it is not fetched but computed on each read; for example, a
        /// count of 0 gives false and a count of 2 gives true.
        /// </summary>
        public bool InstigatorIsAnOwner
        {
            get
            {
                return CountOfOwnersThatAreMe > 0;
            }
        }

        [AttributeDefinition("CheckInactivate")]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition("CheckReactivate")]
        public bool CheckReactivate { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }

        [AttributeDefinition("CheckQuickSignup")]
        public bool CheckQuickSignup { get; set; }

        [AttributeDefinition("CheckQuickClose")]
        public bool CheckQuickClose { get; set; }

        [AttributeDefinition("Parent.AssetType")]
        public string ParentAssetType { get; set; }

        [AttributeDefinition("Parent.Scope.Scheme.IsRequiredAtClose")]
        public bool IsRequiredAtClose { get; set; }

        /// <summary>
        /// Holds attribute names from the parent's scope scheme; quick close checks whether any of
        /// them belongs to Task.
        /// </summary>
        [AttributeDefinition("Parent.Scope.Scheme.ImportantFields")]
        public IEnumerable<string> ImportantFields { get; set; }

        [AttributeDefinition("CanConvertToStory")]
        public bool CheckConvertToStory { get; set; }

        [AttributeDefinition("CanConvertToDefect")]
        public bool CheckConvertToDefect { get; set; }
    }
}
