/*
 * Inactivate action for a strategic theme, visible from CheckInactivate and always enabled once
 * shown. Href picks the target: if any important field resolves to an attribute of the
 * StrategicTheme asset type, it opens the inactivate popup; otherwise it runs the inactivate
 * operation directly.
 */
using System.Linq;

namespace ElviRa.Web.Models.ActionMenus {
    public class StrategicThemeInactivateAction : IActionItem
    {
        private readonly StrategicThemeActionMenuDto _dto;

        public StrategicThemeInactivateAction(StrategicThemeActionMenuDto dto)
        {
            _dto = dto;
        }

        public bool Visible
        {
            get { return _dto.CheckInactivate; }
        }

        public bool Enabled
        {
            get { return true; }
        }

        public string Href
        {
            get
            {
                if (HasRelevantImportantFields)
                {
                    return "popup:Widgets/Details/InactivateStrategicTheme";
                }
                return "operation:StrategicTheme.Inactivate";
            }
        }

        public string Tag
        {
            get { return "Link'Inactivate'StrategicTheme"; }
        }

        /// <summary>
        /// Names that TryAttributeDefinition cannot resolve return null and are skipped. An empty
        /// list, or one holding only other asset types' fields, gives false. Any stops at the first
        /// match.
        /// </summary>
        private bool HasRelevantImportantFields
        {
            get
            {
                return _dto.ImportantFields.Any(field =>
                                                    {
                                                        var definition = Helper.TryAttributeDefinition(field);
                                                        return definition != null && definition.AssetType.Equals(Helper.ToAssetType("StrategicTheme"));
                                                    });
            }
        }
    }
}
