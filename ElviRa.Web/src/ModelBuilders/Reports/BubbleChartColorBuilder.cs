/*
 * Builds a bubble chart color model whose Type comes from the same mapping as axes,
 * BubbleChartAxisBuilder.GetChartType.
 */
using ElviRa.Web.Models.Reports;

namespace ElviRa.Web.ModelBuilders.Reports {
    public class BubbleChartColorBuilder : IBuildAViewModel<ColorModel> {
        private readonly IAttributeDefinition _input;

        public BubbleChartColorBuilder(IAttributeDefinition input) {
            _input = input;
        }

        public ColorModel Build() {
            return new ColorModel {
                Type = BubbleChartAxisBuilder.GetChartType(_input)
            };
        }
    }
}
