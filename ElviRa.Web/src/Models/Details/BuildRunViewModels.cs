/*
 * Describes the BuildRun detail page: a DTO whose integer counts are bound to filtered query
 * paths, relation slots that match those counts by name, and a summary view model that adds date,
 * build project, elapsed time, source, status and reference columns. Every count here leaves out
 * items in the 'Dead' state.
 */
using ElviRa.Localization;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details {
    [AssetType("BuildRun")]
    public class BuildRunCounts : DTO {
        [AttributeDefinition("FoundDefects[AssetState!='Dead'].@Count")]
        public int FoundDefectsCount { get; set; }

        [AttributeDefinition("CompletesPrimaryWorkitems[AssetState!='Dead'].@Count")]
        public int CompletesPrimaryWorkitemsCount { get; set; }

        [AttributeDefinition("ChangeSets[AssetState!='Dead'].PrimaryWorkitems[AssetState!='Dead'].@DistinctCount")]
        public int ChangeSetsPrimaryWorkitemsCount { get; set; }

        [AttributeDefinition("ChangeSets[AssetState!='Dead'].@Count")]
        public int ChangeSetsCount { get; set; }

        [AttributeDefinition("Links[AssetState!='Dead'].@Count")]
        public int LinksCount { get; set; }

        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }
    }

    public class BuildRunRelationsViewModel {
        public RelationViewModel FoundDefects { get; set; }
        public RelationViewModel CompletesPrimaryWorkitems { get; set; }
        public RelationViewModel ChangeSetsPrimaryWorkitems { get; set; }
        public RelationViewModel ChangeSets { get; set; }
        public RelationViewModel Links { get; set; }
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Expressions { get; set; }
    }


    [AssetType("BuildRun")]
    public class BuildRunSummaryViewModel : BaseAssetSummaryViewModel {
        /// <summary>
        /// Returns an empty string on every read, so build runs show no subheading whatever the
        /// base class would supply.
        /// </summary>
        public override string Subheading {
            get { return string.Empty; }
        }

        [Column]
        public TextFieldViewModel Date { get; set; }

        /// <summary>
        /// Bound as a single-value lookup rather than plain text, unlike Date and Elapsed.
        /// </summary>
        [Column]
        public SingleValueLookupViewModel BuildProject { get; set; }

        [Column]
        public TextFieldViewModel Elapsed { get; set; }

        [Column]
        public ListViewModel Source { get; set; }

        [Column]
        public ListViewModel Status { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }
    }
} 
