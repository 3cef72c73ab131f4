using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// The menu of recently visited reports; a report page under it is recorded as a visit.
/// </summary>
[Entity]
public interface RecentReportMenu : Menu
{
}
