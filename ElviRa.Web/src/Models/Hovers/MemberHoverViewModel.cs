/*
 * Holds the data of a hover for a Member: contact fields, avatar, links, attachments, and follow
 * and collaboration flags read from attribute definitions. Unlike the other hovers with mentions,
 * its icon is the avatar image URL rather than markup from the icon service.
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence.ColumnMapping;
using ElviRa.Web.Models.UI;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("Member")]
    public class MemberHoverViewModel : IHoverViewModelWithMentions
    {
        [AssetTypeToken()]
        public string AssetName { get; set; }

        [Oid()]
        public string OidToken { get; set; }

        [Column("NotesLinksAttachments")]
        public LinksViewModel Links { get; set; }

        [Column("NotesLinksAttachments")]
        public AttachmentsViewModel Attachments { get; set; }

        [Column()]
        public AvatarViewModel Avatar { get; set; }

        [Column()]
        public AssetLinkFieldViewModel Name { get; set; }
        
        [Column()]
        public AssetLinkFieldViewModel ShortName { get; set; }

        [Column()]
        public TextFieldViewModel Email { get; set; }

        [Column()]
        public TextFieldViewModel PhoneNumber { get; set; }

        [AttributeDefinition()]
        public bool CanFollow { get; set; }

        [AttributeDefinition()]
        public bool CanUnfollow { get; set; }

        /// <summary>
        /// Filled from the Followers.IsSelf.@Or path, separately from the CanFollow and CanUnfollow
        /// flags above.
        /// </summary>
        [AttributeDefinition("Followers.IsSelf.@Or")]
        public bool IsFollowing { get; set; }

        [AttributeDefinition("MentionedInExpressions.@Count")]
        public int MentionsCount { get; set; }

        [AttributeDefinition()]
        public bool IsCollaborator { get; set; }

        /// <summary>
        /// Zero mentions give false, and one or more give true.
        /// </summary>
        public bool IsMentioned { get { return MentionsCount > 0; } }

        public string GetIconMarkup()
        {
            // Needs Avatar to be set, because a null Avatar throws here.
            return Avatar.ImageUrl;
        }
    }
}
