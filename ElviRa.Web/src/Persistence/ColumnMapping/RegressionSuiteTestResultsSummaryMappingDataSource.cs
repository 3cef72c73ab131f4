/*
 * Supplies a test-summary progress bar for one regression suite asset. GetSelection asks for no
 * attributes, because the summary is fetched by the suite mapper from the asset's Oid token. The
 * localizer is resolved from the service locator on each GetValue call. Title is the string form
 * of the summary value.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Models;
using ElviRa.Web.Models.UI;
using ElviRa.Web.Util;
using ElviRa.Retrieval;

namespace ElviRa.Web.Persistence.ColumnMapping {
    public class RegressionSuiteTestResultsSummaryMappingDataSource : IMappingDataSource {
        private readonly RegressionSuiteMapper _regressionSuiteMapper;

        public RegressionSuiteTestResultsSummaryMappingDataSource(RegressionSuiteMapper regressionSuiteMapper) {
            _regressionSuiteMapper = regressionSuiteMapper;
        }

        public System.Collections.Generic.IEnumerable<ElviRa.IAttributeDefinition> GetSelection(ElviRa.IAssetType assetType) {
            return new ElviRa.IAttributeDefinition[0];
        }

        public object GetValue(Asset asset) {
            var testSummary = _regressionSuiteMapper.GetTestStatusSummary(asset.Oid.Token);

            var localizer = Locator.Resolve<ILocalizer>();
            var columnHeading = localizer.Resolve("ColumnHeading'TestSummary");

            return new ProgressBarFieldViewModel {
                Label = columnHeading,
                Value = testSummary.Value,
                Url = testSummary.Src,
                Title = testSummary.Value.ToString()
            };
        }
    }
}
