/*
 * Declares the summary for a Schedule asset: only the TimeboxLength and TimeboxGap columns, both
 * held as duration view models.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Schedule")]
    public class ScheduleSummaryViewModel : BaseAssetSummaryViewModel
    {
        [Column]
        public DurationViewModel TimeboxLength { get; set; }

        [Column]
        public DurationViewModel TimeboxGap { get; set; }
    }
}
