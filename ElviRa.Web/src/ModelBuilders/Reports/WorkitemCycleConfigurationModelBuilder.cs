/*
 * Builds the axis choices for a workitem cycle chart from the epic asset type's custom numeric
 * attributes that are visible in the given scope and accepted by the bubble-chart axis criteria.
 * Each match is endowed with a view-model builder, built into an axis model, and the results are
 * sorted by name.
 */
using System.Linq;
using ElviRa.FilterableRepositories;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Models.Reports;
using ElviRa.Web.Reports.EpicBubbleChart;

namespace ElviRa.Web.ModelBuilders.Reports {
    public class WorkitemCycleConfigurationModelBuilder : IBuildAViewModel<string, WorkitemCycleConfigurationModel> {
        private readonly IAssetType _epicAssetType;
	    private readonly IMatchA<IAttributeDefinition> _axisCriteria;
        private readonly IVisibilityService _visService;
        private readonly IEndowObjects _endowmentService;

        public WorkitemCycleConfigurationModelBuilder(IAssetType epicAssetType, IVisibilityService visService, IEndowObjects endowmentService) {
            _epicAssetType = epicAssetType;
            _axisCriteria = new BubbleChartAxisCriteria();
            _visService = visService;
            _endowmentService = endowmentService;
        }

        public WorkitemCycleConfigurationModel Build(string scopeContext) {
            var scopeOid = scopeContext.ToOid();
            // Keeps only attributes that are custom, numeric and visible in the scope oid; ToList
            // runs these checks once before axis matching.
            var validAttributeDefintions = _epicAssetType.GetAllAttributeDefinitions()
                .Where(a => a.IsCustom && a.AttributeType == AttributeType.Numeric)
                .Where(a => _visService.IsVisibleInScope(a, scopeOid)).ToList();
            // Endowing each attribute supplies the builder that turns it into an
            // AxisConfigurationModel, and sorting uses the built model's Name.
            var axises = validAttributeDefintions
                .Where(_axisCriteria.IsAMatch)
                .Select(attribute => _endowmentService.Endow(attribute).With<IBuildAViewModel<AxisConfigurationModel>>().Build())
                .OrderAlphabeticallyBy(item => item.Name).ToList();

            return new WorkitemCycleConfigurationModel {
                AxisValues = axises
            };

        }
    }
}
