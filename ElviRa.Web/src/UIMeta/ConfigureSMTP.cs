using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The mail-server settings form.
/// </summary>
[Entity]
public interface ConfigureSMTP : IEntity
{
}
