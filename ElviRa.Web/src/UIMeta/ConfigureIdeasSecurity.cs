using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The ideas-portal screen for the initial status of submitted ideas.
/// </summary>
[Entity]
public interface ConfigureIdeasSecurity : IEntity
{
}
