/*
 * Shows a list value's name read-only, struck through when the asset is closed. It also adds the
 * inactive attribute to the selection the base requests.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Util;
using System.Web;

namespace ElviRa.Web.ControlManager.Controls
{
	public class ListName : StruckThroughWhenClosedText
	{
		public ListName(IScriptSite scriptSite, ILocalizer localizer, IUpdaterSite updaterSite) : base(scriptSite, localizer, updaterSite) { }

		protected override V1ControlRenderer CreateReadonlyControl(ControlInfo info) {
			// The text is HTML-encoded once, before it goes into either branch.
			string text = HttpUtility.HtmlEncode(GetText(info));
			return GetClosed(info) ?
				new V1Span(StruckThrough) { text } :
				new V1Container { text };
		}
		public override AttributeSelection GetNeededAttributes(ControlInfoLight dietInfo) {
			AttributeSelection callerNeeded = base.GetNeededAttributes(dietInfo);
			IAttributeDefinition inactiveAttrDef;
			// When the asset type has no inactive attribute definition, the base selection is
			// returned unchanged.
			if (!Helper.GetInactiveAttributeDefinition(dietInfo.AttributeDefinition.AssetType, out inactiveAttrDef)) { return callerNeeded; }
			// Builds a new selection from the base one and adds the inactive definition to it.
			return new AttributeSelection(callerNeeded)
				{inactiveAttrDef};
		}
	}
}
