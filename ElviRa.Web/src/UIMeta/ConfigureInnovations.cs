using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The settings form for the ideas-portal connection.
/// </summary>
[Entity]
public interface ConfigureInnovations : IEntity
{
}
