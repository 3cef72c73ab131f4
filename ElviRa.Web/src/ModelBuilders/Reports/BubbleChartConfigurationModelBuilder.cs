/*
 * Gathers the attributes a bubble chart configuration offers within a scope. Epic attribute
 * definitions are first filtered by their visibility in that scope. Then each of three matchers
 * (axis, color and size) picks its own subset. Each chosen attribute is turned into an
 * AxisConfigurationModel through the endowment service, and each list is sorted by the model's
 * Name. The matchers are independent, so one attribute can appear in several lists.
 */
using System.Linq;
using ElviRa.FilterableRepositories;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.Reports;
using ElviRa.Web.Reports.EpicBubbleChart;

namespace ElviRa.Web.ModelBuilders.Reports {
    public class BubbleChartConfigurationModelBuilder : IBuildAViewModel<string, BubbleChartConfigurationModel> {
        private readonly IAssetType _epicAssetType;
        private readonly IMatchA<IAttributeDefinition> _axisCriteria;
        private readonly IVisibilityService _visService;
        private readonly IEndowObjects _endowmentService;
        private readonly IMatchA<IAttributeDefinition> _colorCriteria;
        private readonly IMatchA<IAttributeDefinition> _sizeCriteria;

        /// <summary>
        /// The three matchers are built with their parameterless constructors rather than being
        /// passed in.
        /// </summary>
        public BubbleChartConfigurationModelBuilder(IAssetType epicAssetType, IVisibilityService visService, IEndowObjects endowmentService) {
            _epicAssetType = epicAssetType;
            _axisCriteria = new BubbleChartAxisCriteria();
            _visService = visService;
            _endowmentService = endowmentService;
            _colorCriteria = new BubbleChartColorCriteria();
            _sizeCriteria = new BubbleChartSizeCriteria();
        }

        public BubbleChartConfigurationModel Build(string scopeContext) {
            var scopeOid = Helper.ToOid(scopeContext);
            // ToList materializes the visible set once, so the three passes below do not repeat
            // the visibility check.
            var validAttributeDefs = _epicAssetType.GetAllAttributeDefinitions().Where(a => _visService.IsVisibleInScope(a, scopeOid)).ToList();

            var axisValues = validAttributeDefs.Where(_axisCriteria.IsAMatch).Select(attribute =>
                _endowmentService.Endow(attribute).With<IBuildAViewModel<AxisConfigurationModel>>().Build()).
                OrderBy(item => item.Name).ToList();

            var colors = validAttributeDefs.Where(_colorCriteria.IsAMatch).Select(attribute =>
                _endowmentService.Endow(attribute).With<IBuildAViewModel<AxisConfigurationModel>>().Build()).
                OrderBy(item => item.Name).ToList();

            var sizes = validAttributeDefs.Where(_sizeCriteria.IsAMatch).Select(attribute =>
                _endowmentService.Endow(attribute).With<IBuildAViewModel<AxisConfigurationModel>>().Build()).
                OrderBy(item => item.Name).ToList();

            return new BubbleChartConfigurationModel {
                AxisValues = axisValues,
                Colors = colors,
                Sizes = sizes
            };
        }
    }
}
