/*
 * Maps a Scope asset's Progress column to a progress bar and its TotalEstimateRollup column to a
 * text field.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Scope")]
    public class ProjectSummaryDeferredModel : SmartViewModel
    {
        [Column("Progress")]
        public ProgressBarFieldViewModel ProgressBar { get; set; }

        [Column("TotalEstimateRollup")]
        public UI.TextFieldViewModel TotalEstimate { get; set; }
    }
}
