/*
 * Holds the hover fields for TeamRoom assets: the title as a room link, the mascot, links to the
 * project, schedule, program and team, and the description, all from columns. It also reads the
 * room's FilterByTeam flag as a plain attribute.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("TeamRoom")]
    public class TeamRoomHoverViewModel
    {
        [Column]
        public RoomLinkFieldViewModel Title { get; set; }

        [Column]
        public MascotViewModel Mascot { get; set; }

        [Column]
        public AssetLinkFieldViewModel Project { get; set; }

        [Column]
        public AssetLinkFieldViewModel Schedule { get; set; }

        [Column]
        public AssetLinkFieldViewModel Program { get; set; }

        [Column]
        public AssetLinkFieldViewModel Team { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }

        /// <summary>
        /// This is a raw boolean attribute and not a column view model, so it carries no label or
        /// visibility.
        /// </summary>
        [AttributeDefinition("FilterByTeam")]
        public bool FilterByTeam { get; set; }
    }
}
