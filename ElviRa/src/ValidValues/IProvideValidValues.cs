using System.Collections.Generic;
using ElviRa.ServiceLocator;
using ElviRa.Shared;

namespace ElviRa.ValidValues
{
  /// <summary>
  /// Provides an AssetList of valid values depending on the context provided.
  /// </summary>
  public interface IProvideValidValues
  {
    /// <summary>
    /// Retrieves the valid values based on the context provided.
    /// </summary>
    /// <param name="relation">The relation as per the AssetType metadata</param>
    /// <param name="context">The context as provided by the caller</param>
    /// <param name="selection">The Asset selection as provided by the caller</param>
    /// <param name="orderBy">An optional order by clause</param>
    /// <returns>A list of valid values based on the context provided.</returns>
    AssetList RetrieveWithContext(IAttributeDefinition relation, IDictionary<string, object> context, IEnumerable<IAttributeDefinition> selection, IAttributeDefinition orderBy);

    /// <summary>
    /// Retrieves the valid values based on the asset provided.
    /// </summary>
    /// <param name="asset">The asset as provided by the caller</param>
    /// <param name="relation">The relation as per the AssetType metadata</param>
    /// <param name="selection">The Asset selection as provided by the caller</param>
    /// <param name="orderBy">An optional order by clause</param>
    /// <param name="teamOid">An optional teamOid used to filter the values. Typically used for determining Members over the Member's Teams.</param>
    /// <returns>A list of valid values based on the context provided.</returns>
    AssetList RetrieveForAsset(Asset asset, IAttributeDefinition relation, IEnumerable<IAttributeDefinition> selection, IAttributeDefinition orderBy, Oid teamOid = null);
  }
}
