/*
 * Menu item for the MoveCardToTop action under the rank scheme. Its visibility and enabling do not
 * depend on the defect's data.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectMoveCardToTopAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;

        public DefectMoveCardToTopAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }
        public bool Enabled { get { return true; } }

        public string Href { get { return "rank:MoveCardToTop"; } }

        public string Tag { get { return "Link'MoveCardToTop"; } }
    }
}
