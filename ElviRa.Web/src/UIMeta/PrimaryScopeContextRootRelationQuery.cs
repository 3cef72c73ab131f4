using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// A relation query rooted at the primary scope of the context.
/// </summary>
[Entity]
public interface PrimaryScopeContextRootRelationQuery : RootRelationQuery
{
}
