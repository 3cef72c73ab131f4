/*
 * Renderer configuration for asset lookups: asset type, second filter and context tokens, plus
 * show-all, show-none and show-empty flags, in lower-case names.
 */
using System;
using System.Diagnostics.CodeAnalysis;
namespace ElviRa.Web.Filters {
	
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	public interface IClientAssetLookupRendererConfiguration : IClientRendererConfiguration {
		String assetTypeToken { get; }
		
		String filter2Token { get; }
		
		String filterContext { get; }
		
		bool showAll { get; }
		
		bool showNone { get; }

		bool showEmpty { get; }
	}
}
