/*
 * Rollup state helpers: whether an asset type has one, query extension, and value and indicator
 * CSS classes.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices {
	public interface IRollupStateService {
		bool HasRollupState(IAssetType assetType);
		void QueryStateIfAvailable(IQuery2 query);
		string GetValueCssClass(Asset asset);
		string GetIndicatorCssClass(IAssetType assetType);
	}
}
