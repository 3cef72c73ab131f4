/*
 * Turns one attribute definition into an axis option for a chart. The attribute's Name becomes the
 * Id, a localized label becomes the Name, and an axis kind is chosen from the attribute type.
 * Build reads the injected attribute each time it runs and returns a new model.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.Reports;
using ElviRa.Web.Util;

namespace ElviRa.Web.ModelBuilders.Reports {
    public class AxisConfigurationModelBuilder : IBuildAViewModel<AxisConfigurationModel> {
        private readonly IAttributeDefinition _input;
        private readonly ILocalizer _localizer;
        private readonly IColumnNameService _columnNameService;

        public AxisConfigurationModelBuilder(IAttributeDefinition input, ILocalizer localizer, IColumnNameService columnNameService) {
            _input = input;
            _localizer = localizer;
            _columnNameService = columnNameService;
        }

        public AxisConfigurationModel Build() {
            // Custom attributes take their label from the column name service, and all others use
            // DisplayName. Either value then goes through the localizer, so the label is always
            // the resolved form of that text.
            var n = _input.IsCustom ? _columnNameService.GetName(_input) : _input.DisplayName;
            return new AxisConfigurationModel {
                Id = _input.Name,
                Name = _localizer.Resolve(n),
                Type = GetAxisType(_input)
            };
        }

        /// <summary>
        /// Maps the attribute type to a chart axis kind: Numeric gives "linear",
        /// Date gives "date", and every other type falls back to "category".
        /// </summary>
        private string GetAxisType(IAttributeDefinition input) {
            switch(input.AttributeType) {
                case AttributeType.Numeric:
                    return "linear";

                case AttributeType.Date:
                    return "date";

                default:
                    return "category";
            }
        }
    }
}
