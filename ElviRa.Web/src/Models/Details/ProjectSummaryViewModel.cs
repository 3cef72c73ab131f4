/*
 * Declares the summary fields for a Scope asset on top of those inherited from
 * BaseAssetSummaryViewModel. Each property carries a Column attribute that ties it to a source
 * column. Where the attribute has a string argument, that string names the column instead of the
 * property, as ParentScope does for ParentProject and Schedule does for IterationSchedule.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Scope")]
    public class ProjectSummaryViewModel : BaseAssetSummaryViewModel
    {
        [Column("ParentScope")]
        public ScopeFieldViewModel ParentProject { get; set; }

        [Column]
        public ListViewModel PlanningLevel { get; set; }

        [Column]
        public TextFieldViewModel BeginDate { get; set; }

        [Column]
        public TextFieldViewModel EndDate { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }

        [Column]
        public ProjectPathViewModel ProjectPath { get; set; }

        [Column]
        public ListViewModel Status { get; set; }

        [Column]
        public SingleValueLookupViewModel Owner { get; set; }

        [Column]
        public AssetLinkFieldViewModel TestSuite { get; set; }

        /// <summary>
        /// TotalEstimate reads the TotalEstimateRollup column and, with ProgressBar below, is one
        /// of only two columns in this class flagged IsDeferred.
        /// </summary>
        [Column("TotalEstimateRollup", IsDeferred = true)]
        public TextFieldViewModel TotalEstimate { get; set; }

        [Column("Schedule")]
        public AssetLinkFieldViewModel IterationSchedule { get; set; }

        [Column]
        public AssetLinksViewModel BuildProjects { get; set; }

        [Column("Progress", IsDeferred = true)]
        public ProgressBarFieldViewModel ProgressBar { get; set; }

        [Column]
        public TextFieldViewModel TargetSwag { get; set; }

        [Column]
        public TextFieldViewModel TargetEstimate { get; set; }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }

        /// <summary>
        /// Returns a constant true, so every Scope summary shows the activity stream tab whatever
        /// the base class does.
        /// </summary>
        public override bool DisplayActivityStreamTab
        {
            get
            {
                return true;
            }
        }
    }
}
