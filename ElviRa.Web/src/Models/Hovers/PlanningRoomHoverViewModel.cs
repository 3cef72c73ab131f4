/*
 * Holds the hover fields for PlanningRoom assets, all filled from columns: the title as a room
 * link, the mascot, links to the project, schedule, program and strategic theme, and the
 * description. It has no asset type token or oid token.
 */
using ElviRa.Retrieval;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models.Hovers
{
    [AssetType("PlanningRoom")]
    public class PlanningRoomHoverViewModel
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
        public AssetLinkFieldViewModel StrategicTheme { get; set; }

        [Column]
        public RichTextFieldViewModel Description { get; set; }
    }
}
