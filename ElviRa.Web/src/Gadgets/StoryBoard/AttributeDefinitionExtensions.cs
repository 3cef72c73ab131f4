/*
 * Extends an attribute definition to yield the same-named definition on each type in its asset
 * type's AssetTypes, in that order.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;

namespace ElviRa.Web.Gadgets.StoryBoard
{
	static class AttributeDefinitionExtensions
	{
		public static IEnumerable<IAttributeDefinition> DerivedDefinitions(this IAttributeDefinition definition)
		{
			string name = definition.Name;
			return definition.AssetType.AssetTypes.Select(derivedType => derivedType.GetAttributeDefinition(name));
		}
	}
}
