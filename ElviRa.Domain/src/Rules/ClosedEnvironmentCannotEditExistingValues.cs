/*
 * Applies the closed-asset edit lock to environments by watching Environment.AssetState.
 */
using ElviRa.Meta;

namespace ElviRa.Domain.Rules
{
	public class ClosedEnvironmentCannotEditExistingValues : ClosedAssetCannotEditExistingValues
	{
		protected override IAttributeDefinition GetAssetStateAttributeDefinition(IMetaModel meta)
		{
			return meta.GetAttributeDefinition("Environment.AssetState");
		}
	}
}
