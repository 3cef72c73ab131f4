/*
 * Release planning panel type with base defaults; Name feeds its localizer title and description
 * keys.
 */
using ElviRa.Web.Models;

namespace ElviRa.Web.Panels
{
	public class ReleasePlanningPanel : PanelType
	{
		public ReleasePlanningPanel(Perspective perspective) : base(perspective) { }
		public override string Name
		{
			get
			{
				return "ReleasePlanning";
			}
		}

		public override string Type
		{
			get
			{
				return "release-planning";
			}
		}
	}
}
