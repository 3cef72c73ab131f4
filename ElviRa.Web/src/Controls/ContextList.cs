/*
 * Renders a list of configured items as a titled grid with per-item actions. At render time,
 * RenderChildren wraps a title bar and a grid in one div. The title bar carries an Add link that
 * opens a popup window for the AddControl page. The grid has one row per child of the node that
 * the Target setting names, each with Edit and Delete modal popups for that child. Nothing is
 * cached between renders.
 */
namespace ElviRa.Web.Controls {
	using System.Collections;
	using System.Collections.Specialized;
	using System.Web;
	using System.Web.UI;

	using ElviRa.Profile;
	using ElviRa.Web.Gadgets;

	/// <summary>
	/// Builds a grid with a set of items in a specific contexts.
	/// </summary>
	public class ContextList : Widget
	{
        /// <summary>
        /// Header row first, then body rows; a new grid is built on every call, so it always
        /// reflects the config as it is at render time.
        /// </summary>
        private IRenderable BuildGrid()
        {
            GridTable grid = new GridTable("filtergrid gridtable");
            grid.Attributes.Add("cellspacing", "0");
            grid.Attributes.Add("cellpadding", "0");
            grid.Attributes.Add("width", "100%");
            AddHeaderRow(grid);

            AddChildRows(grid);

            return grid;
        }

        private IRenderable CreateAddLink() {
           V1Url addUrl = new V1Url();
            // The add page comes from AddControl, but the Target parameter is left blank because
            // no item exists yet.
            string addPage = Config["AddControl"].Value;
            addUrl.SetParameter("Page", addPage);
            addUrl.SetParameter("Target", "");
            V1Link addLink = new V1Link() { Text = Global.Loc.Resolve("Link'Add")};
            HookEvent(addLink, "click", Web.ScriptSite.FormatScript("V1.Widgets.PopWindow(#,event)",addUrl.ToString()));

            V1Div container = new V1Div("actions create-btn");
            container.AddControl(addLink);
            return container;
        }

	    private void AddHeaderRow(GridTable grid)
	    {
	        GridRow header = grid.Head.NewRow("header");
	        // Column header key derived from the config name, e.g. a node named "Filters" gives
	        // "Filters_u".
	        header.Attributes.Add("_v1_colheader", Config.Name + "_u" );
	        header.NewCell().AddControl(Global.Loc.Resolve("ColumnTitle'Name"));
	        header.NewCell().AddControl(Global.Loc.Resolve("ColumnTitle'Actions"));
	    }

		private void AddChildRows(GridTable grid)
		{
			// The Target setting names another config node, and that node's children are the
			// listed items.
			IProfile TargetProfile = Config[Config["Target"].Value];
			// Counts rows only to decide whether the empty-list placeholder is needed.
			int ChildCount = 0;
			foreach (IProfile p in new ChildEnumeratingProfile(TargetProfile))
			{
				GridRow child = grid.NewRowInDefaultBody("gg");

				// Item names are HTML-encoded because they are rendered as raw markup.
				child.NewCell("gg name").AddControl(HttpUtility.HtmlEncode(p.Value));
				
				FluffyActionMenu Actions = new FluffyActionMenu(this.ScriptSite);
				Actions.MenuButtonType = ButtonClass.ButtonType.gridrow;
				
				IDictionary EditArgs= new ListDictionary();
				EditArgs["Page"] = this.Config["EditControl"].Value;
				// The child's config path tells the edit and delete pages which item to act on.
				EditArgs["Target"] = p.Path;
				// Only the Edit action passes the extra true flag; Delete uses the default.
				Actions.AddAction( new ModalPopupAction( Global.Loc.Resolve("Link'Edit"), EditArgs, true));

				IDictionary DeleteArgs= new ListDictionary();
				DeleteArgs["Page"] = this.Config["DeleteControl"].Value;
				DeleteArgs["Target"] = p.Path;
				Actions.AddAction( new ModalPopupAction( Global.Loc.Resolve("Link'Delete"), DeleteArgs) );

				GridCell actions = child.NewCell("gg");
				actions.AddControl(Actions);
				ChildCount++;
			}

			// Shows a placeholder row spanning both columns when the target has no children.
			if (ChildCount == 0)
			{
				GridRow noResultsRow = grid.NewRowInDefaultBody();
				GridCell noResultsCell = noResultsRow.NewCell("center");
				noResultsCell.AddClass("noresults");
				noResultsCell.Attributes.Add("colspan","2");
				noResultsCell.AddControl(Global.Loc.Resolve("Title'No Results To Display"));
			}
		}

		/// <summary>
		/// Title bar and grid are created and rendered directly here, never added to Controls.
		/// </summary>
		protected override void RenderChildren(HtmlTextWriter writer) {
            new V1Div("myfilters grid"){
			    CreateTitlebar(), BuildGrid()
		    }.Render(writer);
		}

		private IRenderable CreateTitlebar() {
		    var t = new TitleBar(Config.Path) {
		        Title = Global.Loc.Resolve("Filter'My Filters")
		    };
			// The Add link sits on the right side of the title bar.
			t.AddRight(CreateAddLink());
			return t;
        }
    }
}
