/*
 * Extends the lookup filter renderer with asset type, second filter and context tokens.
 */
using System;
namespace ElviRa.Web.Filters {

	public interface IClientAssetLookupFilterRenderer : IClientLookupFilterRenderer {
		String AssetTypeToken { get; }
		String Filter2Token { get; }
		String FilterContextToken { get; }
	}
}
