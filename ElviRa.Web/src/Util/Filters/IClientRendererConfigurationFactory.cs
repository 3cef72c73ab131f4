/*
 * Builds client renderer configurations either from one renderable filter item or, in bulk, from
 * name-and-token pairs; both overloads take the same set of promoted attribute tokens.
 */
using System.Collections.Generic;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.Util.Filters
{
	public interface IClientRendererConfigurationFactory
	{
		IClientRendererConfiguration Build(IClientRenderableFilterItem filterItem, ISet<string> promotedAttributeTokens);

		IEnumerable<IClientRendererConfiguration> Build(IEnumerable<FilterNameAndAttributeToken> filterItemData, ISet<string> promotedAttributeTokens);
	}
}
