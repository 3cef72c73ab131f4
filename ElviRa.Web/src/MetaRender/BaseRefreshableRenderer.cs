/*
 * Wraps a renderer's output in a div that marks it as a refreshable gadget, and registers its
 * parameters with client script. On each render, Parameters is copied, the entity ID and context
 * manager are added, and a one-time SetParameters script keyed by StableKey is registered. Then
 * the wrapper div is opened, the inner content and any script site are written, and the div is
 * closed. StableKey comes from Href, which reads Request and UrlResolver, so both must be set
 * before rendering.
 */
using System.Collections;
using System.Web.UI;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using Gadget = ElviRa.Web.Gadgets.Gadget;
using ElviRa.Web.MetaControllers;
using ElviRa.Web.Injection;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Models;

namespace ElviRa.Web.MetaRender
{
	public abstract class BaseRefreshableRenderer<ControllerType> : BaseReversingRenderer<ControllerType>, ITopLevelRenderable, ITakeParameters, INeedRequest, INeedUrlResolver 
		where ControllerType : IMetaController {
		private IDictionary _parms;
		/// <summary>
		/// Static, so the key mapping is shared by every instance of every closed generic type.
		/// </summary>
		private static readonly StableKeyManager _stablekeymanager = new StableKeyManager("ElviRa.Web.MetaRender.BaseRefreshableRenderer");

		protected BaseRefreshableRenderer(string id) : base(id) {}

		public IDictionary Parameters {
			// Created lazily, so Parameters is never null when read.
			get { return _parms ?? (_parms = new Hashtable()); }
			set { _parms = value; }
		}

		public void Render(HtmlTextWriter writer, IScriptSite script) {
			RegisterParameters();
			WriteGadgetPrefix(writer);
			base.Render(writer);
			if(script != null) script.Render(writer);
			WriteGadgetSuffix(writer);
		}

		private void RegisterParameters() {
			// A copy, so the added Entity and ContextManager entries do not change the caller's
			// dictionary.
			IDictionary hash = new Hashtable(Parameters);            
            hash["Entity"] = ID;
            hash["ContextManager"] = Global.ContextManager;
			ScriptSite.Uses("V1.Gadgets");
			// Registration is keyed by StableKey, so rendering the same gadget twice does not
			// register the script twice.
			ScriptSite.RegisterOneTimeScript("SetParameters "+ StableKey, "V1.Gadgets.SetParameters(#,#)", StableKey, hash);
		}

		public override void Render(HtmlTextWriter writer) {
			RegisterParameters();
			WriteGadgetPrefix(writer);
			base.Render(writer);
			WriteGadgetSuffix(writer);
		}

		private string Href {
			get {
				IDictionary hash = new Hashtable();
				hash["Entity"]= ID;
				// InstanceKey is carried into the URL only when the caller supplied it.
				if (Parameters.Contains("InstanceKey")) {
					hash["InstanceKey"] = Parameters["InstanceKey"];
				}
				PreserveRequestParameter(hash, "ShowDataTable");
				return UrlResolver.EntityPath(hash);
			}
		}

		private void PreserveRequestParameter(IDictionary parms, string key) {
			var parameter = Request.Parameters[key];
			// Only a present, non-null request value is copied, as a string.
			if (parameter != null && parameter.Value != null) {
				parms[key] = parameter.Value.ToString();
			}
		}

		protected string StableKey {
			get { return _stablekeymanager[Href]; }
		}

		private void WriteGadgetPrefix(HtmlTextWriter writer) {
			// Both id and gref carry StableKey, and href carries the refresh URL built by Href.
			writer.AddAttribute("id", StableKey, true);
			writer.AddAttribute("instance", Gadget.UniqueInstance(), true);
			writer.AddAttribute("gref", StableKey, true);
			writer.AddAttribute("href", Href, true);
			writer.AddAttribute("class", "gadget entity " + Helper.CleanCssString(ID), true);
			writer.RenderBeginTag(HtmlTextWriterTag.Div);
		}

		private void WriteGadgetSuffix(HtmlTextWriter writer) {
			writer.RenderEndTag();
		}

		public Request Request { protected get; set; }
		public IUrlResolver UrlResolver { protected get; set; }
	}
}
