/*
 * Menu item that opens the quick-edit popup for a defect; it is always visible.
 */
namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectEditAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;
        
        public DefectEditAction(DefectActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible { get { return true; } }
        /// <summary>
        /// Enabled needs an open scope, a defect below Closed or a template, and a dto that is not
        /// read-only. Unlike the add items, it checks ScopeAssetState rather than the iteration.
        /// </summary>
        public bool Enabled { get { return (_dto.ScopeAssetState < AssetState.Closed) && (_dto.AssetState < AssetState.Closed || _dto.IsTemplate) && !_dto.IsReadOnly; } }

        public string Href
        {
            get { return "popup:Widgets/Details/QuickEditDefect"; }
        }

        public string Tag
        {
            get { return "Link'Edit'Defect"; }
        }
    }
}
