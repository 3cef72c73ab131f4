/*
 * Matches attributes offered for bubble chart color. It accepts anything the base axis criteria
 * accept, and it also accepts the attribute named "StrategicThemes" without running the base
 * check.
 */
using ElviRa.FilterableRepositories;
using ElviRa.Web.Reports.EpicBubbleChart;

namespace ElviRa.Web.ModelBuilders.Reports {

    public class BubbleChartColorCriteria : BubbleChartAxisCriteria {
        public BubbleChartColorCriteria() {
        }

        public BubbleChartColorCriteria(IMatchA<IAttributeDefinition> custom, IMatchA<IAttributeDefinition> whitelist) : base(custom, whitelist) {
        }

        public override bool IsAMatch(IAttributeDefinition item) {
            return item.Name == "StrategicThemes" || base.IsAMatch(item);
        }
    }
}
