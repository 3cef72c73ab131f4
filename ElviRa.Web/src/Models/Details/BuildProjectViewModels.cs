/*
 * Describes the BuildProject detail page through attribute-bound types: a DTO of related-item
 * counts, a set of relation slots, and a summary that adds a Reference column to the base summary.
 * The counts and the relation slots name the same related items, such as build runs, links and
 * attachments.
 */
using ElviRa.Localization;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details {
    [AssetType("BuildProject")]
    public class BuildProjectCounts : DTO {
        /// <summary>
        /// Build runs and scopes leave out 'Closed' items, while links and attachments below leave
        /// out 'Dead' ones.
        /// </summary>
        [AttributeDefinition("BuildRuns[AssetState!='Closed'].@Count")]
        public int BuildRunCount { get; set; }

        [AttributeDefinition("Scopes[AssetState!='Closed'].@Count")]
        public int ProjectCount { get; set; }

        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }

        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }
    }

    public class BuildProjectRelationsViewModel {
        public RelationViewModel Projects { get; set; }
        public RelationViewModel BuildRuns { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
    }


    [AssetType("BuildProject")]
    public class BuildProjectSummaryViewModel : BaseAssetSummaryViewModel {
        [Column]
        public TextFieldViewModel Reference { get; set; }
    }
} 
