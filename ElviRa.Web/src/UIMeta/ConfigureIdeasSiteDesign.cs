using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The ideas-portal design screen, which shows the header and footer entities.
/// </summary>
[Entity]
public interface ConfigureIdeasSiteDesign : IEntity
{
}
