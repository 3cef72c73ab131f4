using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// An asset type query narrowed to the scope context.
/// </summary>
[Entity]
public interface ScopeContextFilteredQuery : AssetTypeQuery
{
}
