using ElviRa.EntityStorage;

namespace ElviRa.Web.UIMeta;

/// <summary>
/// A report page whose contents are widgets.
/// </summary>
[Entity]
public interface ReportWidgetPage : ReportPage, WidgetPage
{
}
