/*
 * Serves as the common page base. It queues errors until an error window can show them, wires
 * Enter/Escape default keys and client updaters into the markup, and defers one Server.Transfer
 * until PreRender. OnInit injects dependencies, publishes the page in Context.Items, copies form
 * and query-string values into the request entity space and tags the head and body. AddedControl
 * captures that head and body as controls are added. Script-driven postbacks go through the
 * POST-only override, and gadget parameters sent by the client are parsed lazily into
 * PendingUpdates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using ElviRa.Web.Controls;
using ElviRa.EntityStorage;
using ElviRa.Web.Injection;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Util;
using ElviRa.Profile;

namespace ElviRa.Web
{
	public class BasePage : PageWithoutViewState, IBasePage, IAttributeModifierRelatedAsset, IUpdaterSite, INeedScriptSite
	{
		protected IErrorWindow _errorWindow;

		/// <summary>
		/// Holds V1ErrorMessage entries that have not yet reached an error window.
		/// </summary>
		private readonly ArrayList _errors = new ArrayList();
		private Control _defaultenter;
		private Control _defaultescape;
		/// <summary>
		/// Static, so one counter is shared by every page instance in the application domain, not
		/// reset per request.
		/// </summary>
		private static uint _globalunique;
		private string _pageTitle = string.Empty;

		private enum Keys
		{
			/// <summary>
			/// Standard key codes; RegisterKey writes them as decimal text, such as "13" for Enter.
			/// </summary>
			Enter = 13,
			Escape = 27,
		}

		/// <summary>
		/// This raise event override is to prevent us from raising the
		/// event if we dont have a postback (post request) in place.
		/// </summary>
		/// <param name="handler"></param>
		/// <param name="argument"></param>
		protected override void RaisePostBackEvent(IPostBackEventHandler handler, string argument)
		{
			//we do not have a post request (but a GET?), so do not let the control raise the event.
			if(Request.HttpMethod != "POST")
			{
				throw new Exception("CSRF");
			}

			base.RaisePostBackEvent(handler, argument);
		}
		protected ArrayList Errors
		{
			get { return _errors; }
		}

		/// <summary>
		/// Errors only leave the queue once a window is registered. Anything logged earlier waits
		/// until RegisterErrorWindow calls this method.
		/// </summary>
		protected void DisplayErrors()
		{
			if(Errors.Count != 0 && _errorWindow != null)
			{
				_errorWindow.Log(Errors);
				Errors.Clear();
			}
		}

		public ArrayList SelectedAssets
		{
			get { return selectedAssets; }
		}

		public string PageTitle
		{
			get { return _pageTitle; }
			set
			{
				// Remove leading space, to compensate for sloppy existing code that passes a leading space.
				string title = null == value ? String.Empty : value;
				// The leading space, dash, space pattern is stripped, so " - Home" becomes "Home",
				// and null becomes an empty title.
				_pageTitle = title.TrimStart(' ', '-', ' ');
				// Has no effect if no head control has been added yet; the stored value is still
				// returned by the getter.
				SetTitle(_pageTitle);
			}
		}
		public bool IsWindowed
		{
			get
			{
				// This checks for the /W parameter that can be sent in
				// from the reportlauncher.
				return (null != this.Request["W"]);
			}
		}

		public bool DataSaved
		{
			get;
			set;
		}

		public void RegisterErrorWindow(IErrorWindow window)
		{
			_errorWindow = window;
			DisplayErrors();
		}

		public void LogError(string error)
		{
			Errors.Add(new V1ErrorMessage(Oid.Null, error));
			DisplayErrors();
		}

		public void LogError(Oid o, string error)
		{
			Errors.Add(new V1ErrorMessage(o, error));
			DisplayErrors();
		}

		public bool HasErrors
		{
			get
			{
				// Counts errors the window already shows as well as errors still queued here.
				if(_errorWindow != null && _errorWindow.HasErrors)
					return true;

				return Errors.Count != 0;
			}
		}

		public void PopulateBubbleList(BubbleList List)
		{
			if(Security.IsLoggedIn)
				List.Add("ContextAsset", Security.LoggedInUser);
		}

		public void BaseRegisterStartupScript(string a, string b)
		{
			ClientScript.RegisterStartupScript(typeof(Page), a, b);
		}

		public string BaseGetPostBackEventReference(Control c, string args)
		{
			return ClientScript.GetPostBackEventReference(c, args);
		}

		/// <summary>
		/// Applies the rules named in the comma-separated AttributeModifications list first, then
		/// the rule keyed by the attribute's token cleaned to ASCII letters and digits. A named
		/// entry whose profile value is null is skipped.
		/// </summary>
		public void ApplyWriteRules(Asset a, IAttributeDefinition d, object v, IList<IRelatedAssetModifier> l)
		{
			string prof = Global.CurrentUserProfile["AttributeModifications"].Value;
			if(prof != null)
			{
				string[] mods = prof.Split(',');
				foreach(string m in mods)
				{
					IProfile mod = Global.CurrentUserProfile["AttributeModifications"][m];
					if(mod.Value != null)
					{
						ApplySingleWriteRule(a, d, v, mod, l);
					}
				}
			}
			IProfile p = Global.CurrentUserProfile["AttributeModifications"][Helper.CleanStringToAsciiAlphNum(d.Token)];
			if(p.Value != null)
			{
				ApplySingleWriteRule(a, d, v, p, l);
			}
		}

		/// <summary>
		/// Each child profile's value is a type name, instantiated with the child profile as its
		/// only constructor argument. If a type implements both, the related-asset interface wins;
		/// a type that implements neither is created and then ignored.
		/// </summary>
		private void ApplySingleWriteRule(Asset a, IAttributeDefinition d, object v, IProfile p, IList<IRelatedAssetModifier> l)
		{
			ChildEnumeratingProfile mprof = new ChildEnumeratingProfile(p);
			foreach(IProfile p2 in mprof)
			{
				Type mtype = Type.GetType(p2.Value);
				object[] parms = new object[] { p2 };
				object obj = Activator.CreateInstance(mtype, parms);
				if(obj is IAttributeModRelatedAsset)
				{
					((IAttributeModRelatedAsset)obj).Write(a, d, v, l);
				}
				else if(obj is IAttributeMod)
				{
					((IAttributeMod)obj).Write(a, d, v);
				}
			}
		}

		/// <summary>
		/// Entry point for postbacks injected by script. An unknown id, or a control that is not a
		/// postback handler, is ignored without a message. Any exception, including the one thrown
		/// for a non-POST request, is logged as a page error with its text inside an HTML comment.
		/// </summary>
		public void RaisePostBackEvent(string id, string arg)
		{
			try {
				// This is javascript-injected event creation thingie.
				EnsureChildControls();
				string ctl = id;
				if(!string.IsNullOrEmpty(ctl))
				{
					Control ctlnew = FindControl(ctl);
					if(null == ctlnew || !(ctlnew is IPostBackEventHandler))
						return;
					string argnew = arg;
					RaisePostBackEvent((IPostBackEventHandler)ctlnew, argnew);
				}
			}
			catch(Exception e) {
				LogError(Global.Loc.Resolve("Exception'Postback Failure") + "\n<!--\n" + e + "\n-->\n");
			}
		}

		// default implementation, derive to use
		public virtual void RollbackUpdate(IDictionary<string, Dictionary<string, string>> gridUpdates, string gridtoken, string assettoken) { }

		/// <summary>
		/// The first successful registration wins and later calls are ignored. A control that
		/// RegisterKey rejects leaves the slot open for another control.
		/// </summary>
		public void RegisterDefaultEnter(Control ctl)
		{
			if(_defaultenter != null)
				return;
			if(RegisterKey(Keys.Enter, ctl))
				_defaultenter = ctl;
		}

		public void RegisterDefaultEscape(Control ctl)
		{
			if(_defaultescape != null)
				return;
			if(RegisterKey(Keys.Escape, ctl))
				_defaultescape = ctl;
		}

		/// <summary>
		/// Only WebControl and HtmlControl can carry the marker attribute; anything else returns
		/// false. The init script is registered once under a fixed key, however many controls are
		/// tagged.
		/// </summary>
		private bool RegisterKey(Enum key, Control ctl)
		{
			string keyvalue = Convert.ToInt32(key).ToString();

			if(ctl is WebControl)
				((WebControl)ctl).Attributes.Add("_v1_default_key", keyvalue);
			else if(ctl is HtmlControl)
				((HtmlControl)ctl).Attributes.Add("_v1_default_key", keyvalue);
			else
				return false;

			ScriptSite.RegisterOneTimeScript("V1_Init_DefaultKeys", "V1.Widgets.Init_DefaultKeys()");
			return true;
		}

		#region Dependency Injection

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Dependencies are injected before the steps below, which use the locator and global
			// request state.
			UIFactory.Default.InjectDependencies(this);

			Context.Items["Page"] = this;
			var formData = new RequestParameterBuilder(Global.RequestEntitySpace);
			// Form values load before query-string values. For a key present in both, the same
			// parameter is reused and ends up with the query-string value.
			formData.LoadParameters(Request.Form, Request.QueryString);

			// Relies on AddedControl having already captured Head and Body while the control tree
			// was built; either may still be null.
			ServiceLocator.Locator.Resolve<IDocumentTagger>().TagDocument(Head, Body);
		}

		protected override HtmlTextWriter CreateHtmlTextWriter(TextWriter tw)
		{
			TextWriter tw2 = null;

			tw2 = new V1TextWriter(tw);

			// The inner V1TextWriter is wrapped by V1HtmlTextWriter, which suppresses indentation
			// and bare line breaks in the rendered HTML.
			return new V1HtmlTextWriter(tw2);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
		}

		
		#endregion Dependency Injection

		#region IBasePage Members

		public HeadControl Head { get; private set; }
		HtmlForm IBasePage.Form
		{
			get
			{
				return this.Form;
			}
		}
		public HtmlControl Body { get; private set; }

		protected override void AddedControl(Control control, int index)
		{
			base.AddedControl(control, index);
			// Only the first HeadControl and the first HtmlControl whose tag is BODY (any case)
			// are kept.
			if(this.Head == null && control is HeadControl)
			{
				this.Head = (HeadControl)control;
			}

			if(this.Body == null && control is HtmlControl && ((HtmlControl)control).TagName.EqualsIgnoringCase("BODY"))
			{
				this.Body = (HtmlControl)control;
			}
		}

		private void SetTitle(string title)
		{
			if(Head != null)
			{
				Head.Title = title;
			}
		}
		#endregion

		#region IUpdaterSite Members

		void IUpdaterSite.RegisterUpdater(Control ctrl, string value)
		{
			if(ctrl.ID == null)
			{
				// Gives unnamed controls an ID so that ClientID is stable enough to be referenced
				// from script.
				ctrl.ID = GetGloballyUniqueName();
			}
			Type typectrl = ctrl.GetType();
			// Exact type match, so subclasses of these three controls take the script-array path
			// instead of the attribute.
			if(typectrl == typeof(DropDownList) || typectrl == typeof(TextBox) || typectrl == typeof(CheckBox))
			{
				((WebControl)ctrl).Attributes.Add("_v1_updater", value);
			}
			else
			{
				((IUpdaterSite)this).RegisterUpdater(ctrl.ClientID, value);
			}
		}

		void IUpdaterSite.RegisterUpdater(string id, string value)
		{
			// Id and value are appended as consecutive entries of one client array, giving a flat
			// list of pairs.
			ClientScript.RegisterArrayDeclaration("_v1_updaterinit", "'" + id + "'");
			ClientScript.RegisterArrayDeclaration("_v1_updaterinit", "'" + value + "'");
		}

		#endregion

		#region IUniqueControlIdentifierGenerator Members

		/// <summary>
		/// Generates Control ID with guaranteed uniqueness during entire life of the page instance.
		/// </summary>
		public static string GetGloballyUniqueName()
		{
			// Ids are hexadecimal, for example a counter of 26 yields "__1A".
			return "__" + _globalunique++.ToString("X");
		}

		#endregion



		#region INeedScriptSite

		public IScriptSite ScriptSite { get; set; }

		#endregion

		#region Pending Updates

		public IDictionary PendingUpdates
		{
			get
			{
				// Parsed once per page. A missing field, or one that does not parse to a
				// dictionary, gives an empty ListDictionary rather than null.
				if(_pendingupdates == null)
				{
					string js = Page.Request.Form["_V1_Gadgets_Parameters"];
					if(js != null)
						_pendingupdates = Lson.Default.Parse(js) as IDictionary;
					if(_pendingupdates == null)
						_pendingupdates = new ListDictionary();
				}
				return _pendingupdates;
			}
		}
		private IDictionary _pendingupdates;

		#endregion

		public void CloseWindow(bool refreshopener)
		{
			if(refreshopener)
				DelayedTransfer("_CloseWindowRefreshOpener.aspx");
			else
				DelayedTransfer("_CloseWindow.aspx");
		}

		public void DelayedTransfer(string transferto)
		{
			// Repeating the same target is allowed, but asking for a different one once a target
			// is set throws.
			if(_transferto != null && transferto != _transferto)
				throw new System.InvalidOperationException("Page is already set to be transfered");
			_transferto = transferto;
		}

		private string _transferto;

		protected override void OnPreRender(EventArgs e)
		{
			if(_transferto != null)
			{
				// The transfer keeps form and query-string data. Returning here means
				// base.OnPreRender never runs for this page.
				Server.Transfer(_transferto, true);
				return;
			}
			base.OnPreRender(e);
		}

		protected System.Collections.ArrayList selectedAssets = new System.Collections.ArrayList();
	}

	/// <summary>
	/// Builds a UIMeta.Request in the request entity space, with one RequestParameter per distinct
	/// key.
	/// </summary>
	class RequestParameterBuilder
	{
		private readonly ElviRa.EntityStorage.IEntitySpace requestSpace;
		private readonly UIMeta.Request req;

		public RequestParameterBuilder(IEntitySpace requestEntitySpace)
		{
			this.requestSpace = requestEntitySpace;
			this.req = this.requestSpace.New<UIMeta.Request>(null);
		}

		public void LoadParameters(params NameValueCollection[] parameterSets)
		{
			foreach(var paramSet in parameterSets)
				LoadParameters(paramSet);
		}

		private void LoadParameters(NameValueCollection parameters)
		{
			foreach(string key in parameters.Keys)
			{
				string value = parameters[key];
				// A NameValueCollection parsed from a query string files names that lack "=" under
				// a null key, joined by commas. For "?print&x=1", "print" becomes a parameter with
				// a null value and "x" gets "1".
				if(key == null)
					foreach(string empty in value.Split(','))
						DefineParameter(empty).Value = null;
				else
					DefineParameter(key).Value = value;
			}
		}

		private UIMeta.RequestParameter DefineParameter(string key)
		{
			// Reuses an existing parameter, so a later parameter set overwrites an earlier value
			// for the same key.
			return req.Parameters[key] ?? CreateParameter(key);
		}

		private UIMeta.RequestParameter CreateParameter(string key)
		{
			var parameter = requestSpace.New<UIMeta.RequestParameter>(null);
			parameter.Key = key;
			req.Parameters.Add(parameter);
			return parameter;
		}
	}

	/// <summary>
	/// Drops indentation and parameterless line breaks from rendered markup.
	/// </summary>
	class V1HtmlTextWriter : HtmlTextWriter
	{
		public V1HtmlTextWriter(TextWriter tw) : base(tw) { }

		protected override void OutputTabs() { }

		public override void WriteLine() { }
	}
}
