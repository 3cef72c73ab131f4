using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// An action menu on report pages.
/// </summary>
[Entity]
public interface ReportActionMenu : ActionMenu
{
}
