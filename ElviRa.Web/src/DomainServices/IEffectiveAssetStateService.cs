/*
 * Optionally adds state to a query, and maps an asset's attribute bag to a state CSS class.
 */
using ElviRa.Web.Config;

namespace ElviRa.Web.DomainServices {
    public interface IEffectiveAssetStateService {
		void QueryStateIfPossiblyAvailable(IQuery2 query);
		string GetStateValueCssClass(IGetAttributeBag asset);
	}
}
