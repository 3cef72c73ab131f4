/*
 * Declares the ChangeSet detail summary. It adds only a Reference text field, bound through a
 * Column attribute, to the base asset summary.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("ChangeSet")]
    public class ChangeSetSummaryViewModel : BaseAssetSummaryViewModel
    {
        [Column]
        public TextFieldViewModel Reference { get; set; }
    }
}
