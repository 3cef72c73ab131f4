/*
 * Registers client-side updaters with an IScriptSite: a control without an ID first gets a
 * generated one so its ClientID can be used, and an empty ID is rejected before the script is
 * declared and the catalog entry added.
 */
using System;
using System.Web.UI;
using ElviRa.Web.Gadgets;

namespace ElviRa.Web.Util
{
	public class UpdaterSite : IUpdaterSite
	{
		private readonly IScriptSite _scriptSite;

		public UpdaterSite(IScriptSite scriptSite)
		{
			_scriptSite = scriptSite;
		}

		public void RegisterUpdater(Control ctrl, string value)
		{
			if (ctrl.ID == null)
			{
			    ctrl.ID = Gadget.UniqueID();
			}
			RegisterUpdater(ctrl.ClientID, value);
		}

		public void RegisterUpdater(string id, string value)
		{
			if (String.IsNullOrEmpty(id))
			{
				throw new ArgumentException("id cannot be null or empty");
			}
			_scriptSite.Uses("V1.Gadgets.Updaters");
			_scriptSite.RegisterCatalog("V1.Gadgets.Updaters.Register", value, id, "V1.Gadgets.Updaters.Register(#)");
		}
	}
}
