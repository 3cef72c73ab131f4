/*
 * Release summary models in three parts. ReleaseCounts reads four counts of related items whose
 * AssetState is not Dead; ReleaseSummaryViewModel adds value stream, target date, goal, version
 * and tags to the base summary; ReleaseRelationsViewModel holds a relation view for each counted
 * group.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Release")]
    public class ReleaseCounts : DTO
    {
        [AttributeDefinition("Attachments[AssetState!='Dead'].@Count")]
        public int AttachmentsCount { get; set; }

        [AttributeDefinition("Epics[AssetState!='Dead'].@Count")]
        public int EpicsCount { get; set; }

        /// <summary>
        /// Stories and defects come from the same PrimaryWorkitems relation; the :Story and :Defect
        /// suffixes split them by type.
        /// </summary>
        [AttributeDefinition("PrimaryWorkitems:Story[AssetState!='Dead'].@Count")]
        public int StoriesCount { get; set; }

        [AttributeDefinition("PrimaryWorkitems:Defect[AssetState!='Dead'].@Count")]
        public int DefectsCount { get; set; }
    }


    [AssetType("Release")]
    public class ReleaseSummaryViewModel : BaseAssetSummaryViewModel
    {
        [Column("ValueStream")]
        public UI.ListViewModel ValueStream { get; set; }

        [Column("ReleaseTargetDate")]
        public UI.TextFieldViewModel Date { get; set; }

        [Column]
        public UI.RichTextFieldViewModel Goal { get; set; }

        [Column]
        public UI.TextFieldViewModel Version { get; set; }

        [Column]
        public UI.TaggedWithViewModel TaggedWith { get; set; }

        /// <summary>
        /// Always true for releases, which switches on the activity stream tab.
        /// </summary>
        public override bool DisplayActivityStreamTab => true;
    }

    public class ReleaseRelationsViewModel
    {
        public RelationViewModel Attachments { get; set; }
        public RelationViewModel Epics { get; set; }
        public RelationViewModel Stories { get; set; }
        public RelationViewModel Defects { get; set; }
    }
}
