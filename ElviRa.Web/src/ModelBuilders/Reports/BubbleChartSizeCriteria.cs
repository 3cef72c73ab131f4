using ElviRa.FilterableRepositories;
using ElviRa.Web.Reports.EpicBubbleChart;

namespace ElviRa.Web.ModelBuilders.Reports {
    public class BubbleChartSizeCriteria : IMatchA<IAttributeDefinition>{
        private readonly IMatchA<IAttributeDefinition> _axisCriteria;

        public BubbleChartSizeCriteria() {
            _axisCriteria = new BubbleChartAxisCriteria();
        }

        public BubbleChartSizeCriteria(IMatchA<IAttributeDefinition> axisCriteria) {
            _axisCriteria = axisCriteria;
        }

        /// <summary>
        /// Size fields must pass the axis criteria and also be Numeric, since bubble
        /// size needs a magnitude.
        /// </summary>
        public bool IsAMatch(IAttributeDefinition item) {
            return (_axisCriteria.IsAMatch(item) && item.AttributeType == AttributeType.Numeric);
        }
    }
}
