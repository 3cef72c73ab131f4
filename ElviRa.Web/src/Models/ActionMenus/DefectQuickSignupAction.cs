/*
 * Menu item that runs Defect.QuickSignup. It is shown for non-template defects while quick actions
 * are on. It is enabled by CheckQuickSignup but disabled whenever InstigatorIsAnOwner is true, so
 * it is not offered to someone already counted as an owner.
 */
using ElviRa.Models.Configuration;

namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectQuickSignupAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;
        private readonly IModelConfiguration _modelConfig;

        public DefectQuickSignupAction(DefectActionMenuDto dto, IModelConfiguration modelConfig)
        {
            _dto = dto;
            _modelConfig = modelConfig;
        }

        public bool Visible { get { return !_dto.IsTemplate && _modelConfig.QuickActions.Enabled.Value; } }
        public bool Enabled { get { return CheckOperationValidator() && !_dto.InstigatorIsAnOwner; } }

        private bool CheckOperationValidator()
        {
            return _dto.CheckQuickSignup;
        }

        public string Href
        {
            get { return "operation:Defect.QuickSignup"; }
        }

        public string Tag
        {
            get { return "Link'QuickSignup'Defect"; }
        }
    }
}
