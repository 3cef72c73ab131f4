/*
 * Declares the attribute-mapped data read for one Test asset to drive its action menu; the Test
 * menu entries read these values to decide what is visible and enabled. It matches the Task DTO
 * except that it also maps Scope, which the regression-test entry uses to look up the user's
 * effective rights.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.ActionMenus
{
    [AssetType("Test")]
    public class TestActionMenuDto
    {
        [Oid]
        public string OidToken { get; set; }

        [AttributeDefinition("AssetState")]
        public AssetState AssetState { get; set; }

        /// <summary>
        /// The regression-test entry reads this to fetch effective rights for the test's scope.
        /// </summary>
        [AttributeDefinition("Scope")]
        public Oid Scope { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool IsReadOnly { get; set; }

        [AttributeDefinition("CheckDeepCopy")]
        public bool CheckDeepCopy { get; set; }

        /// <summary>
        /// A count of 1 or more from the IsSelf owner filter means the current user already owns
        /// the test, which disables quick sign-up.
        /// </summary>
        [AttributeDefinition("Owners[IsSelf='true'].@Count")]
        public int CountOfOwnersThatAreMe { get; set; }

        /// <summary>
        /// Computed on each read from the count, not fetched.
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

        [AttributeDefinition("Parent.Scope.Scheme.ImportantFields")]
        public IEnumerable<string> ImportantFields { get; set; }

        [AttributeDefinition("CanConvertToStory")]
        public bool CheckConvertToStory { get; set; }

        [AttributeDefinition("CanConvertToDefect")]
        public bool CheckConvertToDefect { get; set; }
    }
}
