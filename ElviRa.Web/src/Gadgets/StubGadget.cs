using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.Settings;
using ElviRa.Web.Util;

namespace ElviRa.Web.Gadgets
{
	/// <summary>
	/// This is a gadget that initially gets loaded as placeholder while something else loads.
	/// Some of the gadgets take long to come up due to heavy server load, etc. Instead of waiting for them
	/// to appear, we start the load and then bring in this placeholder. When the other gadget comes
	/// up it can replace this one so that the user doesn't need to wait for slower gadgets to come up.
	/// </summary>
	[Settings(typeof(StubSettings))]
	public class StubGadget : Gadget
	{
	    readonly ILocalizer _loc;
        public StubGadget(ILocalizer loc)
        {
            _loc = loc;
        }
		public override V1Url Href
		{
			get
			{
				// If we don't have a path, we're not loading the default gadget -- build a href
				if (string.IsNullOrEmpty(GadgetPath))
				{
					// Copy over the string params
					var dict = new System.Collections.Specialized.ListDictionary();
					foreach (System.Collections.DictionaryEntry d in Parameters)
					{
						// Only string values are copied because GadgetHref casts each value to
						// string.
						if (d.Value is string)
						{
							dict[d.Key] = d.Value;
						}
					}
					return UIHandler.GadgetHref(dict);
				}
				return base.Href;
			}
		}

		protected override ICompositeRenderable TopLevelElement
		{
			get
			{
				SetParametersIfMissing();
				RegisterRefresh();
			    var div = new V1Div {_loc.Resolve("Label'Loading")};
				AddStandardAttributes(div);
				return div;
			}
		}

		private void SetParametersIfMissing()
		{
			var parms = new System.Collections.Hashtable();
			parms["ContextManager"] = ContextManager;
			// The key includes the gadget ID so each stub registers its script once, even when
			// several stubs share a page.
			ScriptSite.RegisterOneTimeScript("SetParametersIfMissing " + ID, "V1.Gadgets.SetParametersIfMissing(#,#)", ID, parms);
		}
	}
}
