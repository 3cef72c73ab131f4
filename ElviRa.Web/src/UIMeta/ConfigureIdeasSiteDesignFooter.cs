using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The footer part of the ideas-portal design screen.
/// </summary>
[Entity]
public interface ConfigureIdeasSiteDesignFooter : IEntity
{
}
