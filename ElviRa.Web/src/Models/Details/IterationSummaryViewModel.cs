/*
 * Describes the detail summary for Timebox assets. It binds status, dates, owner, schedule and the
 * estimate and effort totals to columns. The schedule is loaded into a hidden backing property and
 * exposed read-only, and the activity stream tab is enabled.
 */
using System;
using System.Web;
using Newtonsoft.Json;
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Timebox")]
    public class IterationSummaryViewModel : BaseAssetSummaryViewModel
    {
        [Column]
        public ListViewModel StatusCode { get; set; }
        [Column]
        public TextFieldViewModel BeginDate { get; set; }
        [Column]
        public TextFieldViewModel EndDate { get; set; }
        [Column] 
        public SingleValueLookupViewModel Owner { get; set; }
        /// <summary>
        /// JsonIgnore keeps this raw column out of Newtonsoft serialization, so the schedule
        /// appears only through the read-only getter below.
        /// </summary>
        [Column("Schedule")][JsonIgnore]
        public SingleValueLookupViewModel _Schedule { get; set; }
        public SingleValueLookupViewModel Schedule 
        {
            get
            {
                SingleValueLookupViewModel field = _Schedule;
                // The flag is set on every read, and _Schedule must be filled before Schedule is
                // read.
                field.IsEditable = false;
                return field;
            }
        }
        [Column]
        public TextFieldViewModel TargetEstimate { get; set; }
        /// <summary>
        /// TotalEstimate reads the TotalEstimateRollup column, while the detail estimate, to-do and
        /// done totals read their ...Total columns.
        /// </summary>
        [Column("TotalEstimateRollup")]
        public TextFieldViewModel TotalEstimate { get; set; }
        [Column("DetailEstimateTotal")]
        public TextFieldViewModel TotalDetailEstimate { get; set; }
        [Column("ToDoTotal")]
        public TextFieldViewModel TotalToDo { get; set; }
        [Column("DoneTotal")] 
        public TextFieldViewModel TotalDone { get; set; }
        [Column("Progress")]
        public ProgressBarFieldViewModel ProgressBar { get; set; }

        public override bool DisplayActivityStreamTab
        {
            get { return true; }
        }
    }
}
