/*
 * Maps an epic summary's Progress column to a progress bar and its Estimate column to a text field
 * named TotalEstimate.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType(Constants.AssetType.Epic)]
    public class EpicSummaryDeferredModel : SmartViewModel
    {
        [Column("Progress")]
        public ProgressBarFieldViewModel StoryProgress { get; set; }

        [Column("Estimate")]
        public UI.TextFieldViewModel TotalEstimate { get; set; }
    }
}
