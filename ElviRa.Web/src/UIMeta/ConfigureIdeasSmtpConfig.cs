using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The ideas-portal notification e-mail settings screen.
/// </summary>
[Entity]
public interface ConfigureIdeasSmtpConfig : IEntity
{
}
