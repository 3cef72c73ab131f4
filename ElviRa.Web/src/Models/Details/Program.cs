/*
 * ProgramCounts counts the open projects under a program (asset type ScopeLabel), and
 * ProgramSummaryViewModel is the program's summary page model built on BasicSummaryViewModel.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Details
{
    [AssetType("ScopeLabel")]
    public class ProgramCounts : DTO
    {
        [AttributeDefinition("Scopes[AssetState!='Closed'].@Count")]
        public int ProjectsCount { get; set; }
    }

	[AssetType("ScopeLabel")]
	public class ProgramSummaryViewModel : BasicSummaryViewModel
	{
		public override bool IsLinkCapable
		{
			get { return false; }
		}

		[Column]
		public RichTextFieldViewModel Description
		{
			get;
			set;
		}

        /// <summary>
        /// Overrides the base flag that always returned false, so the deleted state is fetched and
        /// the inherited IsEditable turns false for a deleted program.
        /// </summary>
        [AttributeDefinition()]
        public override bool IsDeleted { get; set; }

        [Column]
        public TextFieldViewModel ChangeDate { get; set; }

        [Column]
        public AssetLinkFieldViewModel ChangedBy { get; set; }

        /// <summary>
        /// With this false and the inherited DisplayActivityStreamTab also false, HasSidePanel is
        /// false for programs.
        /// </summary>
        public override bool IsAssetTypeMentionable
        {
            get { return false; }
        }

        [Column]
        public AssetLinkFieldViewModel CreatedBy { get; set; }
	}
}
