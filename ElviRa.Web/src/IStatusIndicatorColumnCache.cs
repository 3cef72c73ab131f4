/*
 * Caches asset lists per attribute definition: Load fills the cache for the given scopes, IsLoaded
 * checks it, and Get returns the list for one scope Oid.
 */
using System.Collections.Generic;

namespace ElviRa.Web;

public interface IStatusIndicatorColumnCache
{
    bool IsLoaded(IAttributeDefinition def);
    void Load(IAttributeDefinition def, IEnumerable<object> scopes);
    AssetList Get(IAttributeDefinition def, Oid scope);
}
