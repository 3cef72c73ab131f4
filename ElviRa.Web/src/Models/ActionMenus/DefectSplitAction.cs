/*
 * Menu item that opens the split popup for a non-template defect.
 */
using ElviRa.Meta;

namespace ElviRa.Web.Models.ActionMenus
{
    using Services = ElviRa.Services;
    public class DefectSplitAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;
        private readonly Services _services;
        private readonly NamedBitCollection _rights;

        public DefectSplitAction(DefectActionMenuDto dto, IMetaModel meta, Services services)
        {
            _dto = dto;
            _services = services;
            _rights = meta.Rights("EditDefects");
        }

        public bool Visible { get { return !_dto.IsTemplate; } }
        /// <summary>
        /// Enabled requires both the CheckSplit flag and every EditDefects right in the defect's
        /// scope. The rights are looked up again on each read of Enabled.
        /// </summary>
        public bool Enabled { get { return _dto.CheckSplit && _services.GetEffectiveRights(_dto.Scope).HasAll(_rights); } }

        public string Href
        {
            get { return "popup:Widgets/Popups/SplitStoryContainer"; }
        }

        public string Tag
        {
            get { return "Link'Split'Defect"; }
        }
    }
}
