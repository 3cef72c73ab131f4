/*
 * Describes the Issue detail summary as a numbered asset. It binds ownership, classification,
 * target date, source and resolution fields to columns, and it enables the activity stream tab.
 */
using System;
using System.Web;
using ElviRa.Web.Models.UI;
using ElviRa.Retrieval;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("Issue")]
    public class IssueSummaryViewModel : NumberedSummaryViewModel
    {
        [Column("Project")]
        public ScopeFieldViewModel ProjectName { get; set; }
        [Column]
        public SingleValueLookupViewModel Team { get; set; }
        [Column] 
        public SingleValueLookupViewModel Owner { get; set; }
        [Column]
        public ListViewModel Type { get; set; }
        [Column]
        public ListViewModel Priority { get; set; }
        [Column]
        public TaggedWithViewModel TaggedWith { get; set; }
        /// <summary>
        /// The BlockedItems column is shown as a text field under the name NumberBlocked.
        /// </summary>
        [Column("BlockedItems")] 
        public TextFieldViewModel NumberBlocked { get; set; }

        [Column]
        public TextFieldViewModel TargetDate { get; set; }
        [Column]
        public ListViewModel Source { get; set; }
        [Column]
        public TextFieldViewModel Reference { get; set; }
        [Column]
        public TextFieldViewModel IdentifiedBy { get; set; }
        /// <summary>
        /// The names cross over: ResolutionReason fills the Resolution list, and the Resolution
        /// column fills ResolutionDetails as rich text.
        /// </summary>
        [Column("ResolutionReason")]
        public ListViewModel Resolution { get; set; }
        [Column("Resolution")] 
        public RichTextFieldViewModel ResolutionDetails { get; set; }

        public override bool DisplayActivityStreamTab
        {
            get { return true; }
        }
    }
}
