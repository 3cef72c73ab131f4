/*
 * Carries the context for rendering one grid cell: the asset, its list and index, the control
 * mode, and an optional gadget, page or control. The script site, updater site, container id and
 * pending updates are each resolved from these in priority order, with the gadget checked first.
 * The script site and container id are cached on first read, so Gadget, Page and Control should be
 * set before they are read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using ElviRa.Model;
using ElviRa.Web.Controls;
using ElviRa.Web.Gadgets;
using ElviRa.ServiceLocator;

namespace ElviRa.Web {

	public class CellArguments {

		private IScriptSite _scriptSite;
		private string _containerID;
		private IDictionary _pendingUpdates;

		public AssetList List { get; private set; }
		public List<Oid> Context { get; set; }
		public Asset Asset { get; private set; }
		public int Index { get; private set; }
		public ControlMode ControlMode { get; set; }
		public IBasePage Page { private get; set; }
		public IQuery2 Query { get; set; }
		public Gadget Gadget { get; set; }

		public IScriptSite ScriptSite {
			get {
				// The fallback order is gadget, then page, then a page stored in
				// HttpContext.Current.Items["Page"], then the service locator. Only the first read
				// chooses; later reads return the cached site.
				if (_scriptSite == null) {
					if (Gadget != null) {
						_scriptSite = Gadget.ScriptSite;
					} else if (Page != null) {
						_scriptSite = Page.ScriptSite;
					} else if (HttpContext.Current.Items["Page"] is IBasePage) {
						IBasePage  p = HttpContext.Current.Items["Page"] as IBasePage;
						_scriptSite = p.ScriptSite;
					} else {
						_scriptSite = ServiceLocator.Locator.Resolve<IScriptSite>();
					}
				}
				return _scriptSite;
			}
		}

		public Util.IUpdaterSite UpdaterSite {
			get {
				// Unlike ScriptSite, this is not cached, and it throws when neither a gadget nor a
				// page is set.
				if(Gadget != null) {
					return Gadget.UpdaterSite;
				}else if(Page != null) {
					return Page;
				}
				throw new Exception("No valid UpdaterSite could be found");
			}
		}


		public Widget Control { get; set; }

		public string ContainerID {
			get {
				if (_containerID == null) {
					// The gadget id is used first, then the control id, then an empty string.
					// Whichever is chosen, including the empty string, stays cached until the
					// setter replaces it.
					_containerID = Gadget?.ID ?? Control?.ID ?? String.Empty;
				}
				return _containerID;
			}
			set {
				_containerID = value;
			}
		}

		/// <summary>
		/// A single asset is wrapped in a one-item list at index 0.
		/// </summary>
		public CellArguments(Asset a) : this(new AssetList { a }, a, 0) { }

		public CellArguments(AssetList list, Asset a, int index) {
			List = list;
			Asset = a;
			Index = index;
			// New arguments start in View mode with an empty context list.
			ControlMode = ControlMode.View;
			Context = new List<Oid>();
		}

		/// <summary>
		/// An explicitly set dictionary wins. Otherwise the row's entry is looked up by RowKey in
		/// the gadget's or control's pending updates. The result is null when there is no RowKey or
		/// no table, and it is recomputed on every read.
		/// </summary>
		public IDictionary PendingUpdates {
			get {
				if (_pendingUpdates != null) {
					return _pendingUpdates;
				}
				IDictionary updates = null;
				if (Gadget != null) {
					updates = Gadget.PendingUpdates;
				}
				else if (Control != null) {
					updates = Control.PendingUpdates;
				}
				if (updates != null && RowKey != null) {
					return (IDictionary)updates[RowKey];
				}
				return null;
			}
			set {
				_pendingUpdates = value;
			}
		}

		public string RowKey { private get; set; }
		public bool IsSorted { get; set; }
		public bool IsSortedAscending { get; set; }

		/// <summary>
		/// In some unfortunate cases, different controls will need to know about each other before they can know if they
		/// are editable. This informs all controls sharing these core arguments that a control deep in the rendering pipeline
		/// has determined it to be editable.
		/// </summary>
		public void SetAnyIsEditable() {
			// Both the control and the gadget are notified when present, so either renderer sees
			// the flag.
			if (Control!=null) {
				Control.SetAnyIsEditable();
			}
			if (Gadget != null) {
				Gadget.SetAnyIsEditable();
			}
		}
	}

}
