/*
 * Placeholder gadget that writes a localized loading label and registers its StableKey in the
 * array that is passed to V1.Gadgets.QueueRefresh for each entry.
 */
using System;
using System.Web.UI;
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaRender
{
	public class StubRenderer : BaseRefreshableRenderer<MetaControllers.IMetaController> {

		public StubRenderer(String id) : base(id) {}

		protected override void InternalRender(HtmlTextWriter writer) {
			writer.Write(Global.Loc.Resolve("Label'EntityLoading"));
			ScriptSite.RegisterArray("V1.Gadgets.QueueRefresh", StableKey, "V1.ForEach(#, [V1.Gadgets.QueueRefresh,V1.Gadgets])");
		}

	}
}
