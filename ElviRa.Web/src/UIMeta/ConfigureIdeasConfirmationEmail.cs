using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The ideas-portal confirmation e-mail screen; its controller supplies the texts.
/// </summary>
[Entity]
public interface ConfigureIdeasConfirmationEmail : IEntity
{
}
