namespace ElviRa.Web.Controls {
	using System.Collections;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	using ElviRa.Profile;
	using ElviRa.Web.Gadgets;
	using ElviRa.Utility;
	using ElviRa.Web.Controls.Forms;

	/// <summary>
	/// Collects per-asset error messages and renders them as a three-column grid (name, number,
	/// reason) with close links; renders nothing when no errors were logged.
	/// </summary>
	public class MultiActionErrorDisplayWidget : Widget, IErrorWindow {
        readonly ArrayList _errors = new ArrayList();

		public bool HasErrors {get {return (_errors.Count > 0);}}

		/// <summary>
		/// Plain string errors are dropped here, so only messages tied to an Oid reach the rendered
		/// list.
		/// </summary>
		public void Log(string error) {}
		/// <summary>
		/// Every element added here must be a V1ErrorMessage, because AddRows casts each entry to
		/// that type while rendering.
		/// </summary>
		public void Log(ArrayList errors) {_errors.AddRange(errors);}
		public void Log(Oid o, string error) {_errors.Add(new V1ErrorMessage(o, error));}

		/// <summary>
		/// Rendering happens in InternalRender whenever errors exist, so this call has nothing to
		/// do.
		/// </summary>
		public void Show() {}
	
		/// <summary>
		/// This method exists because I wanted to create my own header for the
		/// error window, that would stay the same all the times. This method
		/// populates the error display.
		/// </summary>
		/// <param name="table"></param>
		public void AddColumnHeaders(GridTable table) {
			// Use the body because the Header or Footer strings are aware of the input and cannot be changed.
			GridRow row = table.NewRowInDefaultBody();
			// The header row lives in the body, so it is styled as a header through this class
			// rather than placed in the grid head.
			row.AddClass("DataGridHeader");
		
			row.NewCell().Text = Global.Loc.Resolve("Title'MultiActionError'Title");
			row.NewCell("ID").Text = Global.Loc.Resolve("ID");
			row.NewCell("Reason").Text = Global.Loc.Resolve("Reason");;
		}

		/// <summary>
		/// This method adds the close button 
		/// </summary>
		/// <param name="c"></param>
		public void AddCloseFooterButtons(GridCell c) {			
			V1Div container = new V1Div();
			container.Attributes.Add("style", "width: 100%; text-align: right; padding-right: 8px");

            // The button ID is built from a fixed string, so two instances of this widget on one
            // page would produce the same ID.
            FlexibleButton closeRefresh = new FlexibleButton( Global.Loc.Resolve("Link'CloseWindow") ) {
                OnClick = "V1.Widgets.CloseWindowRefreshOpener()", 
                ID = Helper.CleanStringToAsciiAlphNum("MultiActionError") + "_close"
            };

			container.AddControl(closeRefresh);
			c.AddControl(container);
		}

		protected override void InternalRender(HtmlTextWriter writer) {
			if (HasErrors) {
				RenderErrors(writer);
				return;
			}
		}

		private void RenderErrors(HtmlTextWriter writer) {
			// Top level grid for the whole table.  This is a non-scrolling table because
			// all the sub tables need to scroll.
			GridTable mainTable = new GridTable("Pane");
			// The inner error table below is given this same ID, so two elements in the output
			// share it.
			mainTable.ID = UniqueID + "_Errors";
			mainTable.Attributes.Add("width", "100%");

			GridRow titleBarRow = mainTable.NewRowInDefaultBody();
			string title = Config[Title].Value;
			// Falls back to an unlocalized literal when no title is configured; a configured title
			// is resolved as a localization key.
			titleBarRow.NewCell().AddControl(title == null ? "Error Window" : Global.Loc.Resolve(title));
			// Empty middle cell keeps the title bar at three columns, matching the colspan of 3
			// used below.
			titleBarRow.NewCell("center").Add(new V1Container());
			AddCloseHeaderLinks(titleBarRow.NewCell("right"));

			// This is the spacer!
			mainTable.NewRowInDefaultBody();
			
			CreateErrorMessages(mainTable);

			titleBarRow = mainTable.NewRowInDefaultBody();
			GridCell cell = titleBarRow.NewCell("right");
			// Spans the three title-bar columns so the footer buttons can align to the right edge
			// of the whole pane.
			cell.Attributes.Add("colspan", "3");
			AddCloseFooterButtons(cell);
			mainTable.Render(writer);
		}


		/// <summary>
		/// Creates a grid table for the messages.
		/// </summary>
		/// <param name="mainTable">Grid to add the Table</param>
		private void CreateErrorMessages(GridTable mainTable) {
			GridTable errorTable = new GridTable("Pane");
			errorTable.ID = UniqueID + "_Errors";
			errorTable.Attributes.Add("width", "100%");
			AddColumnHeaders(errorTable);
			AddRows(errorTable);
            GridRow row = mainTable.NewRowInDefaultBody();
			// Ties the row holding the error table to this widget's unique ID through a custom
			// attribute.
			row.Attributes.Add("_v1_colrow", UniqueID);
			GridCell cell = row.NewCell();
			cell.Attributes.Add("colspan","3");
			cell.AddControl(errorTable);
		}

		/// <summary>
		/// This method populates the details in the error window.
		/// </summary>
		/// <param name="table"></param>
		private void AddRows(GridTable table) {
			foreach (V1ErrorMessage error in _errors) {
				// start a row.
				GridRow errorRow = table.NewRowInDefaultBody();
				
				//Lets get the OID and retieve any other attributes it has.
				Oid o = error.Oid;
			    
			    // Errors without an asset get only the message cell, so that row has one cell
			    // instead of three.
			    if (o != Oid.Null) {
			        AttributeSelection errSelect = new AttributeSelection();
                    IAttributeDefinition attrDef;
                    // The out value stays null when the asset type has no Number attribute, and
                    // the check below relies on that.
                    o.AssetType.TryGetAttributeDefinition("Number", out attrDef);

			        // This should be true for everything except TestSets.
			        if (o.AssetType.NameAttribute != null) {
                        errSelect.Add(o.AssetType.NameAttribute);
			        }

			        if (attrDef != null) {
			            errSelect.Add(attrDef);
			        }

			        // Retrieve the Oid & attributes from V1
			        Asset errAsset = RetrieveSingleAsset( o, errSelect );

			        // Add the TestSet String Name
                    GridCell cell = errorRow.NewCell();
			        if (o.AssetType.NameAttribute != null) {
			            // Assumes the retrieved asset carries a non-null name value; a null value
			            // would throw here.
			            cell.Text = errAsset.GetAttribute(errAsset.AssetType.NameAttribute).Value.ToString();
			        }

			        // Test if there is a V1 Number - uses . instead of :
			        cell = errorRow.NewCell();
                    if (attrDef != null) { 
                        cell.Text = errAsset.GetAttribute( attrDef ).Value.ToString();
                    }
			    }
			    
			    // Add the error message to the row
			    errorRow.NewCell().Text = Global.Loc.Resolve(error.Message);
			}
		}
		/// <summary>
		/// The link is added to this widget's Controls as well as to the cell, and it is registered
		/// as the page's default Escape action, so pressing Escape closes the window and refreshes
		/// the opener.
		/// </summary>
		private void AddCloseHeaderLinks(ICompositeRenderable c) {
			HyperLink closeRefreshOpener = new HyperLink();
			closeRefreshOpener.Text = Global.Loc.Resolve("Link'CloseWindow");
			HookEvent(closeRefreshOpener,"click","V1.Widgets.CloseWindowRefreshOpener()");
			Controls.Add(closeRefreshOpener);
			c.AddControl(closeRefreshOpener);
			BasePage.RegisterDefaultEscape(closeRefreshOpener);
		}
	}
}
