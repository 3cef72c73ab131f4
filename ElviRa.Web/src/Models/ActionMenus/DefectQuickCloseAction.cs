/*
 * Menu item that runs the Defect.QuickClose operation. It shows only for non-template defects
 * while quick actions are switched on in the model configuration. It is enabled on CheckQuickClose
 * unless the scheme's required-at-close rule is active and lists important fields on the defect's
 * own asset type, Task or Test.
 */
using System.Linq;
using ElviRa.Meta;
using ElviRa.Models.Configuration;
using ElviRa.Web.Config;

namespace ElviRa.Web.Models.ActionMenus
{
    public class DefectQuickCloseAction : IActionItem
    {
        private readonly DefectActionMenuDto _dto;
        private readonly IModelConfiguration _modelConfig;
        private readonly FeatureToggles _features;

        public DefectQuickCloseAction(DefectActionMenuDto dto, IModelConfiguration modelConfig, FeatureToggles features)
        {
            _dto = dto;
            _modelConfig = modelConfig;
            _features = features;
        }

        public bool Visible { get { return !_dto.IsTemplate && _modelConfig.QuickActions.Enabled.Value; } }

        private bool IsRequiredAtClose
        {
            // Both the feature toggle and the scheme flag must be on for this to be true.
            get { return _features.IsRequiredAtCloseEnabled && _dto.IsRequiredAtClose; }
        }

        private bool HasRelevantImportantFields
        {
            get
            {
                // Field names that TryAttributeDefinition cannot resolve are dropped, and an empty
                // list yields false.
                return _dto.ImportantFields
                    .Select(field => Helper.TryAttributeDefinition(field))
                    .Where(attrDef => attrDef != null)
                    .Select(attrDef => attrDef.AssetType)
                    .Any(assetType => assetType.Equals(_dto.Oid.AssetType)
                                      || assetType.Equals(Helper.ToAssetType("Task"))
                                      || assetType.Equals(Helper.ToAssetType("Test")));
            }
        }

        /// <summary>
        /// Example: with CheckQuickClose true, the toggle and scheme flag on, and ImportantFields
        /// holding a Task attribute, the item is disabled. Turn the toggle off and it becomes
        /// enabled, and ImportantFields is then never read because of short-circuiting.
        /// </summary>
        public bool Enabled { get { return _dto.CheckQuickClose && (!IsRequiredAtClose || !HasRelevantImportantFields); } }
        
        public string Href
        {
            get { return "operation:Defect.QuickClose"; }
        }

        public string Tag
        {
            get { return "Link'QuickClose"; }
        }
    }
}
