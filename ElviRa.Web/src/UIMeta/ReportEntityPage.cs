using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// A report page whose contents are entities.
/// </summary>
[Entity]
public interface ReportEntityPage : ReportPage, EntityPage
{
}
