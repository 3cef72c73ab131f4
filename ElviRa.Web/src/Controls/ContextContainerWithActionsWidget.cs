/*
 * Renders an edit panel for a single asset. A title header shows the asset's name and number with
 * one link per action, the contained widgets follow, and a footer repeats the actions as buttons.
 * The asset comes from ForceValue and is loaded lazily with the attributes the actions need.
 * Children are built in pre-render, not during child-control creation. Every action posts back to
 * this control, where save and cancel close the window and any other action runs its configured
 * operation on the asset.
 */
namespace ElviRa.Web.Controls {
	using ElviRa.Web.Gadgets;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System;
	using ElviRa.Profile;
	using ElviRa.Utility;
	using ElviRa.Web.Controls.Forms;
	using ElviRa.Web.Predicates;

	/// <summary>
	/// This class acts like an in-page modal window used for edit.
	/// </summary>
	public class ContextContainerWithActionsWidget : ContextContainerWidget, IPostBackEventHandler {
		private Asset _asset;
		/// <summary>
		/// Loaded on first read and cached in _asset. The query skips the query cache and selects
		/// the name attribute plus every attribute the actions need, so later reads need no further
		/// retrieve. Without ForceValue it stays null.
		/// </summary>
		private Asset Asset {
			get {
				if (_asset == null) {
					string forceValue = this.Config["ForceValue"].Value;
					if (forceValue != null) {
						Oid o = Helper.ResolveContextOid(forceValue);
						IQuery2 q = new Query2(o);
						q.Selection.Add(o.AssetType.NameAttribute);
						AttributeSelection s = this.NeededOperationSelection();
						foreach (IAttributeDefinition d in s) {
							if (q.Selection.Contains(d) == false)
								q.Selection.Add(d);
						}
						QueryResult r = Global.ServicesFrontEnd.Retrieve(q,ServicesFrontEnd.RetrieveOptions.IgnoreQueryCache);
						// Only the first asset of the result is kept.
						_asset = r.Assets[0];
					}
				}

				return _asset;
			}
		}

		/// <summary>
		/// For each child of Actions, collects the validator attribute of its operation and any
		/// attribute named by its Attribute setting, without duplicates. The built-in ok and cancel
		/// actions have no operation and are skipped.
		/// </summary>
		private AttributeSelection NeededOperationSelection() {
			AttributeSelection s = new AttributeSelection();
			//find a root in the config (Actions)
			//run through the children of that root
			//if the child is an operation (ie, it has an attribute)
			//append that to the list.
			foreach (IProfile p in new ChildEnumeratingProfile(Config["Actions"])) {
				string n = Helper.ProfileString(p,"Action");
				if (n != null && n != "ok" && n != "cancel") {
					IOperation o = this.Services.Meta.GetOperation(n);
					if (s.Contains(o.ValidatorAttribute) == false)
						s.Add(o.ValidatorAttribute);
				}
				string attr = Helper.ProfileString(p,"Attribute");
				if (attr != null) {
					IAttributeDefinition def = this.Services.Meta.GetAttributeDefinition(attr);

					if (!s.Contains(def)) { s.Add(def); }
				}

			}
			return s;
		}

		private bool _refreshOpener;
		/// <summary>
		/// True once a postback action has set it. Otherwise it is true if any child widget asks to
		/// refresh the opener.
		/// </summary>
		public override bool RefreshOpener {
			get {
				if (this._refreshOpener)
					return true;
				return base.RefreshOpener;
			}
			set { this._refreshOpener = value;}
		}
		/// <summary>
		/// Left empty so children are not built during child-control creation; InternalOnPreRender
		/// builds them instead.
		/// </summary>
		protected override void CreateContainer() {}
		protected override void InternalOnPreRender(EventArgs e) {
			// The id placed on the inner div is the same UniqueID that the ok action passes to
			// ValidateGadget.
			_innerSpan.Attributes.Add("gref",UniqueID);
			_innerSpan.Attributes.Add("id",UniqueID);
			this.AddTitleHeader();
			// Calls the ContextContainerWidget version, which resolves the context before the
			// children are created, only when the container's rules pass.
			if (Validated)
				base.CreateContainer();
			// Added after the children so the footer follows them inside the inner div.
			this.AddFooterHeader();
		}


		/// <summary>
		/// Returns the Number value in parentheses with a leading space, e.g. a Number of 42 gives
		/// " (42)". It runs its own retrieve for that attribute. Asset types without a Number
		/// attribute, or an empty value, give an empty string.
		/// </summary>
		private string AppendAssetNumber() {
			IAttributeDefinition attrdef;
			if (!this.Asset.Oid.AssetType.TryGetAttributeDefinition("Number", out attrdef))
				return String.Empty;

			IQuery2 q = new Query2(this.Asset.Oid);
			q.Selection.Add(attrdef);
			Asset retrievedAsset = Global.ServicesFrontEnd.Retrieve(q).Assets[0];

			IAttribute attr = retrievedAsset.GetAttribute(attrdef);

			if (attr != null && attr.Value.ToString() != String.Empty)
				return " (" + attr.Value + ")";

			return String.Empty;
		}

		private GridTable _titleHeader;
		/// <summary>
		/// Builds the header table kept in _titleHeader, which RenderChildren draws ahead of the
		/// inner div. Its title cell holds the localized Title followed by the asset name and
		/// number. The buttons cell gets one link per visible action.
		/// </summary>
		private void AddTitleHeader() {
			GridTable t = _titleHeader = new GridTable();
			t.AddClass("popup-header");
			GridRow r = t.NewRowInDefaultBody();
			GridCell titleCell = r.NewCell("title");
			V1Span span = new V1Span("bold");
			span.AddControl(Global.Loc.Resolve(Helper.ProfileString(Config, "Title", String.Empty)));
			titleCell.AddControl(span);

			string nameAttribute = this.Asset.GetAttribute(this.Asset.AssetType.NameAttribute).Value.ToString();
			nameAttribute += AppendAssetNumber();
			titleCell.AddControl(nameAttribute);

			GridCell buttonCell = new GridCell("buttons");
			r.AddCell(buttonCell);
			foreach (IProfile p in new ChildEnumeratingProfile(Config["Actions"])) {
				if (ShowAction(p)) {
					HyperLink InlineButton = new HyperLink();
					InlineButton.Text = Global.Loc.Resolve(Global.Loc.Resolve(p["Name"].Value));
					string action = Helper.ProfileString(p,"Action");
					// ok validates the gadget's inputs on the client, submits pending updates and
					// then posts "save". cancel posts "cancel" and also answers Escape. Any other
					// action posts its profile node name, which RaisePostBackEvent looks up under
					// Actions, and answers Enter.
					if (action == "ok") {
						HookEvent(InlineButton,"click","if (V1.Html.Validate.ValidateGadget('"
							+ UniqueID + "')) { V1.Widgets.SubmitAllUpdates( );"
							+ Page.ClientScript.GetPostBackEventReference(this,"save") + "; };");
						this.ScriptSite.Uses("V1.Html.Validate");
						InlineButton.Attributes.Add("class", "inline-btn " + ButtonClass.ButtonType.confirm.ClassName);
					} else if (action == "cancel") {
						HookEvent(InlineButton,"click",Page.ClientScript.GetPostBackEventReference(this,"cancel") + ";");
						((IBasePage)Page).RegisterDefaultEscape(InlineButton);
						InlineButton.Attributes.Add("class", "inline-btn " + ButtonClass.ButtonType.cancel.ClassName);
					} else {
						HookEvent(InlineButton,"click",Page.ClientScript.GetPostBackEventReference(this, p.Name));
						((IBasePage)Page).RegisterDefaultEnter(InlineButton);
						InlineButton.Attributes.Add("class", "inline-btn " + ButtonClass.ButtonType.confirm.ClassName);
					}
					// The link goes into Controls as well as into the cell, so it is part of the
					// control tree.
					this.Controls.Add(InlineButton);				
					buttonCell.AddControl(InlineButton);
				}
			}
		}

		/// <summary>
		/// Applies up to four filters in order, and any that fails hides the action. VisibleIfNot
		/// hides on a true boolean attribute of the asset. PredicateVisibleIf and
		/// PredicateVisibleIfNot run a named predicate with this widget and the asset as arguments.
		/// An action with none of these settings is shown.
		/// </summary>
		private bool ShowAction(IProfile p) { //if VisibleIf is set, it checks the corresponding attribute to decide if this is a button to show or not
			if (p["VisibleIf"].Value != null) { //uses type boolean
				string AttributeToken = p["VisibleIf"].Value;
				IAttributeDefinition AttrDef = this.Services.Meta.GetAttributeDefinition(AttributeToken);
				IAttribute Attr = this.Asset.GetAttribute(AttrDef);
				if (!(bool)Attr.Value) return false;
			}

			if (p["VisibleIfNot"].Value != null) {;//if VisibleIfNot is set, it does the same, but showing only the action if this is not true
				string AttributeToken = p["VisibleIfNot"].Value;
				IAttributeDefinition AttrDef = this.Services.Meta.GetAttributeDefinition(AttributeToken);
				IAttribute Attr = this.Asset.GetAttribute(AttrDef);
				if ((bool)Attr.Value) return false;
			}

			if (p["PredicateVisibleIf"].Value != null) {
				string PredicateName = p["PredicateVisibleIf"].Value;
				PredicateArguments args = new PredicateArguments();
				args.Source = this;
				args.Asset = this.Asset;
				Predicate pred = Predicate.CreatePredicate(PredicateName);
				if (!pred.Evaluate(args)) return false;
			}
			if (p["PredicateVisibleIfNot"].Value != null) {
				string PredicateName = p["PredicateVisibleIfNot"].Value;
				PredicateArguments args = new PredicateArguments();
				args.Source = this;
				args.Asset = this.Asset;
				Predicate pred = Predicate.CreatePredicate(PredicateName);
				if (pred.Evaluate(args)) return false;
			}
			return true;
		}
		/// <summary>
		/// Builds the footer inside the inner div: a spacer cell, then one button per visible
		/// action. Buttons are wired like the header links but use apply or cancel styles and
		/// register no Enter or Escape keys.
		/// </summary>
		private void AddFooterHeader() {
			GridTable f = new GridTable();
			f.AddClass("popup-footer");
			_innerSpan.AddControl(f);
			GridRow r = f.NewRowInDefaultBody();
			GridCell spacerCell = r.NewCell();
			spacerCell.AddControl("&nbsp;");
			GridCell buttonCell = r.NewCell("buttons");
			foreach (IProfile p in new ChildEnumeratingProfile(Config["Actions"])) {
				if (ShowAction(p)) {
					FlexibleButton InlineButton = new FlexibleButton(Global.Loc.Resolve(p["Name"].Value), ButtonClass.ButtonType.confirm);
					string action = Helper.ProfileString(p,"Action");
					if (action == "ok") {
						InlineButton.OnClick = "if (V1.Html.Validate.ValidateGadget('" + UniqueID + "')) { V1.Widgets.SubmitAllUpdates( );" 
							+ Page.ClientScript.GetPostBackEventReference(this,"save") + "; };";
						this.ScriptSite.Uses("V1.Html.Validate");
						InlineButton.SetButtonType(ButtonClass.ButtonType.apply);
					} else if (action == "cancel") {
						InlineButton.OnClick = Page.ClientScript.GetPostBackEventReference(this,"cancel") + ";"; 
						InlineButton.SetButtonType(ButtonClass.ButtonType.cancel);
					} else {
						InlineButton.OnClick = Page.ClientScript.GetPostBackEventReference(this, p.Name);
						InlineButton.SetButtonType(ButtonClass.ButtonType.apply);
					}
					buttonCell.AddControl(InlineButton);
				}
			}
		}

		protected override void InternalRender(HtmlTextWriter writer)
		{
			base.InternalRender (writer);
			if (RefreshOpener) ScriptSite.RegisterScript("V1.Widgets.RefreshMyOpenerOnClose()");
		}
		/// <summary>
		/// Does nothing when the page already has errors. save closes the window and refreshes the
		/// opener if data was saved or a child asks for it. cancel closes it with the current
		/// refresh flag.
		/// </summary>
		public void RaisePostBackEvent(string eventArgument) {
			if (BasePage.HasErrors) {
				return;
			}
			switch (eventArgument) {
				case "save":
					if (BasePage.DataSaved) {
						RefreshOpener = true;
					}
					BasePage.CloseWindow(RefreshOpener);
					break;
				case "cancel":
					BasePage.CloseWindow(RefreshOpener);
					break;
				default: //a custom ajax command
					// AJAX / POST Event
					// p.Name is the Name of the operation
					// Look up the configuration profile.
					RefreshOpener = true;

					// The event argument is the action's profile node name, so that node's Action
					// value names the operation to run.
					IProfile Actions = Config["Actions"];
					IProfile foundOperation = Actions[eventArgument];
					string operationName = foundOperation["Action"].Value;
					IOperation op = Services.Meta.GetOperation(operationName);
					// A failure is logged on the page and leaves the case before the cached asset
					// is cleared.
					try {
						op.Execute(Asset.Oid, Services, null);
					} catch (Exception exception) {
						((IBasePage)Page).LogError(exception.Message);
						break;
					}

					// Clear out the cached Asset of this gadget so that updated values for this object will be reflected when loading
					_asset = null;
					break;
			}
		}
		/// <summary>
		/// Draws the title header before the inner div. Controls are not rendered here, so the
		/// header links appear only through the header.
		/// </summary>
		protected override void RenderChildren(HtmlTextWriter writer) {
			_titleHeader.Render(writer);
			_innerSpan.Render(writer);
		}
	}
}
