/*
 * Describes the idea detail page: a counts DTO for linked stories, epics and requests, matching
 * relation slots, and a summary view model with description, forum, status, vote and flag totals,
 * author fields and hotness. Attribute-bound flags for inactivity and marking as appropriate sit
 * beside the columns, and IsClosed is derived from IsInactive.
 */
using System;
using System.Collections.Generic;
using ElviRa.Localization;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Idea")]
    public class IdeaCounts : DTO
    {
        /// <summary>
        /// Unlike the other count DTOs in these files, these properties carry no
        /// AttributeDefinition path.
        /// </summary>
        public int StoriesCount { get; set; }
        public int EpicsCount { get; set; }
        public int RequestsCount { get; set; }
    }

    public class IdeaRelationsViewModel
    {
        public RelationViewModel Stories { get; set; }
        public RelationViewModel Epics { get; set; }
        public RelationViewModel Requests { get; set; }
    }

    [AssetType("Idea")]
    public class IdeaSummaryViewModel : BaseIdeaSummaryViewModel
    {
        public override bool IsAssetTypeMentionable { get { return false; } }
        public override bool IsLinkCapable { get { return false; } }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        [Column("IdeaCategory")]
        public TextFieldViewModel Category { get; set; }

        [Column("IdeaForum")]
        public AssetLinkFieldViewModel Forum { get; set; }

        [Column]
        public TextFieldViewModel Status { get; set; }

        /// <summary>
        /// Column names differ from property names here: the TotalVotes column feeds Votes, and the
        /// same holds for flags and comment flags.
        /// </summary>
        [Column("TotalVotes")] 
        public TextFieldViewModel Votes { get; set; }

        [Column("TotalFlags")]
        public TextFieldViewModel Flags { get; set; }

        [Column("TotalCommentFlags")]
        public TextFieldViewModel CommentFlags { get; set; }

        [Column]
        public TextFieldViewModel CreatedBy { get; set; }

        [Column]
        public TextFieldViewModel IdeaAuthorEmail { get; set; }

        [Column]
        public TextFieldViewModel Hotness { get; set; }

        [AttributeDefinition]
        public IEnumerable<string> AttachedImages { get; set; }

        [AttributeDefinition]
        public bool IsInactive { get; set; }

        [AttributeDefinition]
        public bool CanMarkAppropriate { get; set; }

        /// <summary>
        /// The getter mirrors IsInactive and the setter ignores its value, so an idea cannot be
        /// closed directly through this property.
        /// </summary>
        public override bool IsClosed { get { return IsInactive; } set { }}
    }
} 
