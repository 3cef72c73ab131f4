/*
 * Declares the summary fields for a RegressionPlan asset on top of NumberedSummaryViewModel,
 * binding four properties to columns.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("RegressionPlan")]
    public class RegressionPlanSummaryViewModel : NumberedSummaryViewModel
    {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }

        [Column]
        public SingleValueLookupViewModel Owner { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }

        /// <summary>
        /// This is the only property here without a Column attribute; MappedBy names a data-source
        /// type for it instead.
        /// </summary>
        [MappedBy(typeof(RegressionPlanTestResultsSummaryMappingDataSource))]
        public ProgressBarFieldViewModel TestResultsSummaryBar { get; set; }
    }
}
