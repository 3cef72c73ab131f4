/*
 * Declares the summary fields for a RegressionSuite asset, with five properties bound through
 * Column attributes that give no explicit column name.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("RegressionSuite")]
    public class RegressionSuiteSummaryViewModel : NumberedSummaryViewModel
    {
        [Column]
        public SingleValueLookupViewModel Owner { get; set; }

        [Column]
        public TextFieldViewModel Estimate { get; set; }

        [Column]
        public TextFieldViewModel Reference { get; set; }

        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }

        [Column]
        public AssetLinkFieldViewModel RegressionPlan { get; set; }

        /// <summary>
        /// Uses MappedBy with a suite-specific data-source type rather than a Column attribute, the
        /// same pattern the regression plan summary uses for its bar.
        /// </summary>
        [MappedBy(typeof(RegressionSuiteTestResultsSummaryMappingDataSource))]
        public ProgressBarFieldViewModel TestResultsSummaryBar { get; set; }
    }
}
