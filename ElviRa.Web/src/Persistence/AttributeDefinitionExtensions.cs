/*
 * Resolves a value to the Oid of an attribute's related asset: coercion first, then a name-based
 * moniker for strings that fail to coerce.
 */
using ElviRa.Model;

namespace ElviRa.Web.Persistence
{
	internal static class AttributeDefinitionExtensions
	{
		internal static Oid RelatedOid(this IAttributeDefinition def, object value)
		{
			try
			{
				return (Oid) def.Coerce(value);
			}
			catch (OidException)
			{
				if (value is string)
				{
					return Moniker.FromName(def.RelatedAssetType, (string) value);
				}
				throw;
			}
		}
	}
}
