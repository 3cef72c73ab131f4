using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Task")]
    public class TaskSummaryViewModel : NumberedSummaryViewModel
    {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column]
        public AssetLinkFieldViewModel Iteration { get; set; }

        [Column]
        public SingleValueLookupViewModel Team { get; set; }

        /// <summary>
        /// Owner is held as a multi-link view model, while Team remains a single-value lookup.
        /// </summary>
        [Column("Owner")]
        public AssetLinksViewModel Owners { get; set; }

        [Column]
        public ListViewModel Status { get; set; }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }

        [Column]
        public ListViewModel Type { get; set; }

        [Column]
        public ListViewModel Source { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }

        [Column]
        public TextFieldViewModel Build { get; set; }

        [Column("DetailEstimate3")]
        public TextFieldViewModel DetailEstimate { get; set; }

        [Column("Done3")]
        public TextFieldViewModel Done { get; set; }

        [Column("ToDo3")]
        public TextFieldViewModel ToDo { get; set; }

        /// <summary>
        /// The Story column is shown as a single-value lookup named ParentBacklog.
        /// </summary>
        [Column("Story")]
        public SingleValueLookupViewModel ParentBacklog { get; set; }

        /// <summary>
        /// Always true for tasks.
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
