/*
 * Renders an alert box, hidden by its CSS classes, that holds an "issue" icon and the widget's
 * configured message after the localizer resolves it.
 */
using System.Web.UI;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controls
{
	public class AlertWidget : Widget
	{
		private V1Div _div;

		private V1Div MainDiv
		{
			get
			{
				return _div;
			}
		}

		protected override void InternalCreateChildControls()
		{
			// MainDiv stays null until this runs, so RebuildControl and RenderChildren depend on
			// child controls having been created first.
			_div = new V1Div("unresolved-alert hidden border border-solid border-tangerine-700 text-tangerine-700 p-2 mt-1 mb-1 flex items-center");
			RebuildControl();
			base.InternalCreateChildControls();
		}

		private string Message()
		{
			var message = Config["Message"].Value;
			return message is null ? null : Global.Loc.Resolve(message);
		}

		private void RebuildControl()
		{
			// Clearing first lets a rebuild replace the icon and message instead of adding a
			// second copy.
			MainDiv.ClearControls();
			MainDiv.Add(new V1Svg(new IconModel("issue")));
			MainDiv.Add(new V1Span("ml-2 text-tangerine-300 message"){ Message() });
		}

		protected override void RenderChildren(HtmlTextWriter writer)
		{
			MainDiv.Render(writer);
		}
	}
}
