/*
 * Maps an asset's ambit: GetSelection returns just the asset type's scope relation, or an empty
 * sequence when it is null, and GetValue wraps the asset in an AssetAmbit.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Persistence.ColumnMapping
{
	public class AmbitMappingDataSource : IMappingDataSource
	{
		public IEnumerable<IAttributeDefinition> GetSelection(IAssetType assetType)
		{
			IAttributeDefinition relation = assetType.ScopeRelation;
			if (relation == null)
				return System.Linq.Enumerable.Empty<IAttributeDefinition>();

			return new[] {relation};
		}

		public object GetValue(Asset asset)
		{
			return new AssetAmbit(asset);
		}
	}
}
