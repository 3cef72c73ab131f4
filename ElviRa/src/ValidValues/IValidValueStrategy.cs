using System.Collections.Generic;
using ElviRa.ServiceLocator;

namespace ElviRa.ValidValues
{
  /// <summary>
  /// Retreive a valid value based on a particular strategy.
  /// </summary>
  public interface IValidValueStrategy
  {
    /// <summary>
    /// Determines the valid values for a given asset, relation and selection.
    /// </summary>
    /// <param name="asset">The asset in question.</param>
    /// <param name="relation">The relation to the asset in question.</param>
    /// <param name="selection">The selection of values (fields) to return.</param>
    /// <param name="orderBy">An optional order by clause.</param>
    /// <param name="teamOid">An optional teamOid to filter the results by.</param>
    /// <returns>An asset list that represents the valid values.</returns>
    AssetList RetrieveForAsset(Asset asset, IAttributeDefinition relation, IEnumerable<IAttributeDefinition> selection, IAttributeDefinition orderBy, Oid teamOid = null);
  }
}
