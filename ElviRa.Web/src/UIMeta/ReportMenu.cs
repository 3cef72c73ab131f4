using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// A columned menu with a column of the current page's reports.
/// </summary>
[Entity]
public interface ReportMenu : ColumnedMenu
{
}
