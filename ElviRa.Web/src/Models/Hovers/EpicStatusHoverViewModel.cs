/*
 * Holds the hover fields for EpicStatus assets: rollup state, title and description columns, and
 * the names of the workspaces whose schemes select this status. Unlike most sibling hovers, it
 * carries no oid token.
 */
using System.Collections;
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("EpicStatus")]
    public class EpicStatusHoverViewModel
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Column("RollupState")]
        public TextFieldViewModel RollupState { get; set; }

        [Column]
        public TextFieldViewModel Title { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        /// <summary>
        /// The path goes from each selecting scheme to its owning scope and takes that scope's
        /// name, so one status can yield several names.
        /// </summary>
        [AttributeDefinition("SelectedInSchemes.OwnedByScope.Name")]
        public ICollection Workspaces { get; set; }
    }
}
