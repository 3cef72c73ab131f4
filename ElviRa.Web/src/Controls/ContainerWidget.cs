namespace ElviRa.Web.Controls {
	using System;
    using System.Collections.Generic;
    using System.Web.UI;

    using ElviRa.Profile;
    using ElviRa.Web.Gadgets;

    /// <summary>
	/// Provides a container that holds a list of widgets as specified in the
	/// Contains property.
	///
	/// This widget takes the following properties:
	///
	/// Contains:			A comma separated list of widgets that will be the contents in the
	///						"cells".
	/// RefreshOpener:		Indicates whether or not to refresh the window opener when this
	///						window is closed.
	/// </summary>
	public class ContainerWidget : Widget {
		/// <summary>
		/// Caches the rule outcome for one request, so the rules run at most once per request;
		/// OnInit clears it.
		/// </summary>
		private bool? _validated;
		protected bool Validated {
			get {
				if (_validated == null)
					_validated = ValidateRules();

				return _validated.Value;
			}
		}
		protected string WidgetList {
			// Never returns null, which makes the null check in CreateContainer unreachable.
			get {return Config["Contains"].Value ?? String.Empty;}
		}

		protected V1Div _innerSpan;

		/// <summary>
		/// The value is derived from descendants, so the setter deliberately ignores assignments.
		/// Result: true if any nested widget, at any depth, asks to refresh the opener.
		/// </summary>
		public override bool RefreshOpener {
			get { return RefreshOpenerFromChildren(this);}
			set { }
		}

		private bool RefreshOpenerFromChildren(Control control) {
			foreach (Control c in control.Controls) {
				Widget w = c as Widget;
				if ((w!=null)&&(w.RefreshOpener))
					return true;

				if (RefreshOpenerFromChildren(c))
					return true;
			}

			return false;
		}

		protected override void OnInit(EventArgs e)
		{
			_validated = null;
			base.OnInit(e);
		}
		protected override void InternalCreateChildControls()	{
			// Created before Validated is read, because ValidateRules writes failure messages into
			// this div.
			_innerSpan = new V1Div();
			if (Validated) 
				CreateContainer();
			base.InternalCreateChildControls();
		}

		protected virtual void CreateContainer() {
			string WidgetList = this.WidgetList;
			if (WidgetList == null) return;
			_innerSpan.AddClass("container");
			string t = Config["Class"].Value;
			if (t != null) _innerSpan.AddClass(t); 
			_innerSpan.Add(CreateHeader());
			string[] WidgetComponents = WidgetList.Split(',');
			// Entries are only checked for null or empty, not trimmed, so "A, B" passes " B" with
			// a leading space.
			IProfile ChildProfile = Config.Parent; //attach all children to the top level profile, so that they don't all get 
			                                       //multiplied with their own unique copies

			for (int i=0; i < WidgetComponents.Length; i++) {
				string ComponentWidget = WidgetComponents[i];
				try {
					if (ComponentWidget == null) continue;
					if (ComponentWidget == string.Empty) continue;
					Widget ComponentControl = Widget.CreateWidget(ComponentWidget, ChildProfile, this, ContextAsset);
					if (ComponentControl == null) continue;
					Controls.Add(ComponentControl);
					if(ComponentControl.Visible)
						_innerSpan.AddControl(ComponentControl);
				} catch (Exception problem) {
					// Wraps the error to add the widget name; any failure inside the loop stops
					// creation of the remaining children.
					throw new Exception("Cannot create widget by name: '" + ComponentWidget + "'", problem);
				}
			}
		}

		protected virtual bool ValidateRules() {
			// Rules run in configuration order and stop at the first failure, so only one Title
			// and Reason is shown.
			foreach(IProfile p in new ChildEnumeratingProfile(Config["Rules"])) {
				ContainerRule Rule = new ContainerRule(this, p);
				if (!Rule.Evaluate()) {
					// Title and Reason go into the markup as literal HTML without encoding.
					_innerSpan.AddControl(new LiteralControl("<strong>" + Global.Loc.Resolve(Rule.Title) + "</strong><br />"));
					_innerSpan.AddControl(new LiteralControl(Global.Loc.Resolve(Rule.Reason)));
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Adds this container's context asset, when there is one, to the query before passing it
		/// up.
		/// </summary>
		public override void BubbleQuery2(IQuery2 q) {
			if (ContextAsset != null)
				q.Context.Include(ContextAsset.Oid.AssetType,ContextAsset.Oid);
			base.BubbleQuery2 (q);
		}

		protected override void PopulateBubbleList(BubbleList List) {
			if (ContextAsset != null)
				List.Add("ContextAsset",ContextAsset.Oid);
			base.PopulateBubbleList (List);
		}

		protected override void RenderChildren(HtmlTextWriter writer) {
			_innerSpan.Render(writer);
		}

		private IRenderable CreateHeader() {
            string title = Config["Title"].Value;
            if( title == null ) return null;
            
			// When no title is configured, null is added to the div in place of a header.
			return new TitleBar(Config.Path) {
			    Title = Global.Loc.Resolve(title)
            };
		}
	}
}
