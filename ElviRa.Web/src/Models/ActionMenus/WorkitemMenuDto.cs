/*
 * Holds a work item's menu data: tagged properties carry its state, scope, ownership and
 * permission flags, and untagged computed properties derive yes/no answers from them each time
 * they are read.
 */
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    public class WorkitemMenuDto
    {
        /// <summary>
        /// OidToken and Oid both carry the Oid tag, one as a string and the other as an Oid value.
        /// </summary>
        [Oid]
        public string OidToken { get; set; }

        [Oid]
        public Oid Oid { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        public bool IsTemplate
        {
            get { return AssetState == AssetState.Template; }
        }

        public bool HasSuperTemplate
        {
            get
            {
                // A null SuperAssetState gives false; reading Value without this check would
                // throw.
                if (SuperAssetState.HasValue)
                    return SuperAssetState.Value == AssetState.Template;

                return false;
            }
        }

        [AttributeDefinition("Super.AssetState")]
        public AssetState? SuperAssetState { get; set; }

        [AttributeDefinition("Inactive")]
        public bool Inactive { get; set; }

        [AttributeDefinition("Scope.AssetState")]
        public AssetState ScopeAssetState { get; set; }

        /// <summary>
        /// Can hold null, unlike ScopeAssetState, which is a plain enum.
        /// </summary>
        [AttributeDefinition("Timebox.AssetState")]
        public AssetState? IterationAssetState { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("Scope")]
        public Oid Scope { get; set; }

        [AttributeDefinition("Owners[IsSelf='true'].@Count")]
        public int CountOfOwnersThatAreMe { get; set; }
        /// <summary>
        /// True for any positive count: 0 gives false, while 1 or 3 gives true.
        /// </summary>
        public bool InstigatorIsAnOwner
        {
            get { return CountOfOwnersThatAreMe > 0; }
        }

        [AttributeDefinition("CheckInactivate")]
        public bool CheckInactivate { get; set; }

        [AttributeDefinition("CheckReactivate")]
        public bool CheckReactivate { get; set; }

        [AttributeDefinition("IsDeletable")]
        public bool IsDeletable { get; set; }
    }
}
