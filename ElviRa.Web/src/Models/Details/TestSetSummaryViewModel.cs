/*
 * Declares the summary fields for a TestSet asset and shares much with the Story summary: the same
 * renamed effort columns, the blocking-issue and theme columns, and the DeliveryCategory and
 * ComplexityRank pairs. In each pair a JsonIgnore property holds the column value and a get-only
 * wrapper returns it with IsEditable set false. It adds RegressionSuite and an Environment link
 * read from TestSetEnvironment, and turns on the activity stream tab.
 */
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("TestSet")]
    public class TestSetSummaryViewModel : NumberedSummaryViewModel
    {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column]
        public AssetLinkFieldViewModel RegressionSuite { get; set; }

        [Column("TestSetEnvironment")]
        public AssetLinkFieldViewModel Environment { get; set; }

        [Column]
        public AssetLinkFieldViewModel Iteration { get; set; }

        [Column]
        public SingleValueLookupViewModel Team { get; set; }

        [Column("ThemeColumn")]
        public ThemeFieldViewModel Theme { get; set; }

        [Column]
        public TextFieldViewModel Estimate { get; set; }

        [Column("BlockingIssuesIcon")]
        public BlockingIssuesIndicatorViewModel BlockingIssues { get; set; }

        [Column("Owner")]
        public AssetLinksViewModel Owners { get; set; }

        [Column]
        public ListViewModel Status { get; set; }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }

        /// <summary>
        /// Hidden from Newtonsoft.Json so that only the DeliveryCategory wrapper appears in
        /// serialized output.
        /// </summary>
        [Column("DeliveryCategory")]
        [JsonIgnore]
        public TextFieldViewModel _DeliveryCategory { get; set; }

        /// <summary>
        /// Each read sets IsEditable to false on the value from _DeliveryCategory before returning
        /// it, so that property must be set first.
        /// </summary>
        public TextFieldViewModel DeliveryCategory
        {
            get
            {
                TextFieldViewModel model = _DeliveryCategory;
                model.IsEditable = false;

                return model;
            }
        }

        [Column]
        public ListViewModel ClassOfService { get; set; }

        [Column]
        public TextFieldViewModel DoneDate { get; set; }

        [Column]
        public ListViewModel Priority { get; set; }

        [Column]
        public ListViewModel Source { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }

        [Column("DetailEstimate3")]
        public TextFieldViewModel DetailEstimate { get; set; }

        [Column("Done3")]
        public TextFieldViewModel Done { get; set; }

        [Column("ToDo3")]
        public TextFieldViewModel ToDo { get; set; }

        [Column("DetailEstimateTotal")]
        public TextFieldViewModel TotalDetailEstimate { get; set; }

        [Column("DoneTotal")]
        public TextFieldViewModel TotalDone { get; set; }

        [Column("ToDoTotal")]
        public TextFieldViewModel TotalToDo { get; set; }

        [Column]
        public SingleValueLookupViewModel Epic { get; set; }

        /// <summary>
        /// Same pattern as DeliveryCategory: this property carries the ComplexityRank column but
        /// stays out of JSON.
        /// </summary>
        [Column("ComplexityRank")]
        [JsonIgnore]
        public TextFieldViewModel _ComplexityRank { get; set; }

        /// <summary>
        /// Locks the field against editing on every read, so _ComplexityRank must already be
        /// populated.
        /// </summary>
        public TextFieldViewModel ComplexityRank
        {
            get
            {
                TextFieldViewModel model = _ComplexityRank;
                model.IsEditable = false;

                return model;
            }
        }

        /// <summary>
        /// Always true for test sets.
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
