/*
 * Holds the hover fields for StoryStatus assets: rollup state, title and description columns, the
 * team name, and the names of the workspaces whose schemes select the status.
 */
using System.Collections;
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("StoryStatus")]
    public class StoryStatusHoverViewModel
    {
        [AssetTypeToken]
        public string AssetName { get; set; }

        [Column]
        public TextFieldViewModel RollupState { get; set; }

        [Column]
        public TextFieldViewModel Title { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        /// <summary>
        /// Only the team's name is read, as a plain string and not as a link field.
        /// </summary>
        [AttributeDefinition("Team.Name")]
        public string Team { get; set; }

        [AttributeDefinition("SelectedInSchemes.OwnedByScope.Name")]
        public ICollection Workspaces { get; set; }
    }
}
