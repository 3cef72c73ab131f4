/*
 * Describes the Goal detail summary as a numbered asset. It binds its planning, priority and
 * business value fields and a progress bar to columns, and it enables the activity stream tab.
 */
using System;
using System.Web;
using ElviRa.Web.Models.UI;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Goal")]
    public class GoalSummaryViewModel : NumberedSummaryViewModel
    {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }
        [Column("Team")]
        public SingleValueLookupViewModel Team { get; set; }
        [Column]
        public ListViewModel Type { get; set; }
        [Column]
        public ListViewModel Priority { get; set; }
        [Column]
        public TextFieldViewModel Estimate { get; set; }
        /// <summary>
        /// The business value and stretch columns carry a Goal prefix that the property names drop;
        /// keep these arguments in step with the column names.
        /// </summary>
        [Column("GoalPlannedBusinessValue")]
		public TextFieldViewModel PlannedBusinessValue { get; set; }
        [Column("GoalAssessedBusinessValue")]
		public TextFieldViewModel AssessedBusinessValue { get; set; }
        [Column("GoalStretch")]
		public CheckBoxFieldViewModel Stretch { get; set; }
        [Column]
        public ProgressBarFieldViewModel Progress { get; set; }

        public override bool DisplayActivityStreamTab
        {
            get { return true; }
        }
    }
}
