/*
 * Describes the member label detail page under MemberGroup names: a count of live assigned
 * members, its relation slot, and a summary whose deletion flags are bound attributes rather than
 * fixed values.
 */
using ElviRa.Localization;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Models.Details;

namespace ElviRa.Web.Models.Details
{
    [AssetType("MemberLabel")]
    public class MemberGroupCounts : DTO
    {
        [AttributeDefinition("Members[AssetState!='Dead'].@Count")]
        public int AssignedMembers { get; set; }
    }

    public class MemberGroupRelationsViewModel
    {
        public RelationViewModel AssignedMembers { get; set; }
    }

    [AssetType("MemberLabel")]
    public class MemberGroupSummaryViewModel: BasicSummaryViewModel
    {
        /// <summary>
        /// Both flags become settable auto-properties bound by AttributeDefinition, whereas the
        /// Bundle and Delivery summaries fix IsUndeletable to false.
        /// </summary>
        [AttributeDefinition]
        public override bool IsDeleted { get; set; }

        [AttributeDefinition]
        public override bool IsUndeletable { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        /// <summary>
        /// Labels are neither mentionable nor link-capable, as with idea users.
        /// </summary>
        public override bool IsAssetTypeMentionable { get { return false; } }
        public override bool IsLinkCapable {get { return false; }}

        [Column]
        public TextFieldViewModel ChangeDate { get; set; }

        [Column]
        public AssetLinkFieldViewModel ChangedBy { get; set; }

        [Column]
        public AssetLinkFieldViewModel CreatedBy { get; set; }
    }
}
