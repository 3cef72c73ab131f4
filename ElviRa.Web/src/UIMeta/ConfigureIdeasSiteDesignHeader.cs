using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The header part of the ideas-portal design screen.
/// </summary>
[Entity]
public interface ConfigureIdeasSiteDesignHeader : IEntity
{
}
