/*
 * A span with the "important" class that holds an exclamation icon titled with the localized
 * important-field tooltip.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Controls
{
	public class ImportantIndicator : V1Span
	{
		public ImportantIndicator() : base("important")
		{
			string tooltip = Global.Loc.Resolve("ImportantField'Tooltip");
			AddControl(new V1Svg(new IconModel("exclamation", tooltip)));
		}
	}
}
