/*
 * Groups assets or oid tokens into schemes keyed by string, extends queries for grouping, and maps
 * oid tokens to resolution strings within a scheme.
 */
using System.Collections.Generic;
using ElviRa.Web.Models.ImportantFields;

namespace ElviRa.Web.DomainServices {
	public interface IImportantEnforcementService {
        IDictionary<string, Scheme> AssetsByScheme(IEnumerable<Asset> assets);
        IDictionary<string, Scheme> GroupAssetsByScheme(IEnumerable<string> oidTokens, string assetTypeKey);
        IQuery2 BuildGroupQuery(IQuery2 query);
        IDictionary<string, string> IsResolvedByOidToken(Scheme scheme, string assetTypeKey, bool queryChildItems);
	}
}
