using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The ideas-portal password-reset e-mail screen; its controller supplies the texts.
/// </summary>
[Entity]
public interface ConfigureIdeasForgotPasswordEmail : IEntity
{
}
