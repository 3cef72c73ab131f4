/*
 * Menu item that opens the defect planner popup. It is enabled under the same open-iteration and
 * open-defect rules as the add-task and add-test items.
 */
using ElviRa.Meta;

namespace ElviRa.Web.Models.ActionMenus
{
    using Services = ElviRa.Services;
    public class DefectPlanAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;

        public DefectPlanAction(DefectActionMenuDto dto, IMetaModel meta, Services services)
        {
            _dto = dto;
            _services = services;
            // Both rights are named in one call. Enabled then uses HasSome instead of HasAll, so
            // this check differs from the add items, where all listed rights must be held.
            _rights = meta.Rights("EditTasks,EditTests");
        }

        public bool Visible { get { return true; } }
        public bool Enabled
        {
            get
            {
                return (_dto.IterationAssetState == null || _dto.IterationAssetState < AssetState.Closed) &&
                        (_dto.AssetState < AssetState.Closed || _dto.IsTemplate) &&
                        _services.GetEffectiveRights(_dto.Scope).HasSome(_rights);
            }
        }

        public string Href
        {
            get { return "popup:Widgets/Details/DefectPlanner"; }
        }

        public string Tag
        {
            get { return "Link'Defect Planning'Defect"; }
        }
    }
}
