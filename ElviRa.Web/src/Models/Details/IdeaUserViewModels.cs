/*
 * Describes the idea user detail page: a relation slot for ideas the user created, and a summary
 * whose columns map to IdeaUser-prefixed column names for email, activity counts, flagged items,
 * last activity and email notification preference. The user is neither mentionable nor
 * link-capable, and is shown as closed when suspended.
 */
using ElviRa.Localization;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details {
    public class IdeaUserRelationsViewModel {
        public RelationViewModel IdeasCreated { get; set; }
    }

    [AssetType("IdeaUser")]
    public class IdeaUserSummaryViewModel : BaseIdeaSummaryViewModel {
        public override bool IsAssetTypeMentionable { get { return false; } }
        public override bool IsLinkCapable {get { return false; }}

        [Column("IdeaUserEmail")]
        public TextFieldViewModel Email { get; set; }

        [Column("IdeaUserNumberOfComments")]
        public TextFieldViewModel IdeasCommentsCount { get; set; }

        [Column("IdeaUserNumberOfIdeas")]
        public TextFieldViewModel IdeasSubmittedCount { get; set; }

        [Column("IdeaUserNumberOfVotes")]
        public TextFieldViewModel IdeasVotesCount { get; set; }

        [Column("IdeaUserInappropriateItems")]
        public TextFieldViewModel InappropriateItemCount { get; set; }

        [Column("IdeaUserFlaggedItems")]
        public TextFieldViewModel FlaggedItemCount { get; set; }

        [Column]
        public TextFieldViewModel FullName { get; set; }

        [Column("IdeaUserLastActivity")]
        public TextFieldViewModel LastActivity { get; set; }

        [Column("IdeaUserReceiveEmailNotifications")]
        public CheckBoxFieldViewModel ReceivesEmailNotifications { get; set; }

        [AttributeDefinition]
        public bool IsSuspended { get; set; }

        /// <summary>
        /// The getter reads through to IsSuspended and the setter discards its value, so closed
        /// state follows IsSuspended alone.
        /// </summary>
        public override bool IsClosed { get { return IsSuspended; } set { } }
    }
} 
