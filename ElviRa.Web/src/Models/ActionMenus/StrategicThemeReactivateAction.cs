/*
 * Reactivate entry for a strategic theme. Unlike BuildProjectReactivateAction, CheckReactivate
 * decides whether it is listed rather than whether it is enabled, and once listed it is always
 * enabled.
 */
using ElviRa.Model;

namespace ElviRa.Web.Models.ActionMenus
{
    public class StrategicThemeReactivateAction : IActionItem
    {
        private readonly StrategicThemeActionMenuDto _dto;
        public StrategicThemeReactivateAction(StrategicThemeActionMenuDto dto) {
            _dto = dto;
        }

        public bool Visible { get { return _dto.CheckReactivate; } }

        public bool Enabled { get { return true; } }

        public string Href { get { return "operation:StrategicTheme.Reactivate"; } }

        public string Tag { get { return "Link'Reactivate'StrategicTheme"; } }        
    }
}
