/*
 * Renders the query result as a titled table of asset rows. Previous and next paging buttons are
 * placed between the title and the table unless a Hovering parameter is set.
 */
using System.Web.UI;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Settings;
using ElviRa.Web.Controls;
using ElviRa.Web.ControlManager;

namespace ElviRa.Web.Gadgets {
  [Settings(typeof(RecentItemsSettings))]
  public class RecentItemsGadget : ColumnDrawingGadget {
    public RecentItemsGadget(IEffectiveAssetStateService easService)
      : base(easService) { }
    /// <summary>
    /// Created on first use from the result's total count and the query's paging start and size.
    /// </summary>
    private RecentItemsPager _pager;

    protected IRecentItemsSettings Settings { get { return (IRecentItemsSettings)base.Settings; } }

    /// <summary>
    /// A missing Hovering parameter means false; a present value must be a boxed bool, or the cast
    /// throws.
    /// </summary>
    private bool IsHovering {
      get {
        var isHovering = Parameters["Hovering"];
        return isHovering != null && (bool)isHovering;
      }
    }

    private RecentItemsPager PagerControl {
      get {
        return _pager ?? (_pager = new RecentItemsPager(
                                         QueryResult.TotalAvailable, QueryResult.Query.Paging.Start,
                                         QueryResult.Query.Paging.Size, ScriptSite));
      }
    }

    protected override ICompositeRenderable TopLevelElement {
      get {
        var element = new V1Div();
        AddStandardAttributes(element);
        // The sync registration runs every time the element is built.
        RegisterSync("GadgetSync");

        element.AddControl(CreateTitleContent());
        if(!IsHovering) {
          element.AddControl(new V1Div("pager buttoncontainer"){
            PagerControl.Previous(), PagerControl.Next()
                                });
        }
        element.AddControl(CreateTableContent());
        SetParameters();

        return element;
      }
    }

    private IRenderable CreateTitleContent() {
      var title = new V1Element(HtmlTextWriterTag.H2, "title");
      title.AddControl(Global.Loc.Resolve(Settings.Title));
      return title;
    }

    private IRenderable CreateTableContent() {
      var gridTable = new GridTable("items");

      // An empty result shows one centered localized message row instead of asset rows.
      if(QueryResult.Assets.Count == 0) {
          gridTable.NewRowInDefaultBody().NewCell("center").Text = Global.Loc.Resolve("Title'No Results To Display");
      }
      else {
        for(int i = 0; i < QueryResult.Assets.Count; i++) {
          AddAssetRow(gridTable, QueryResult, i);
        }
      }
      return gridTable;
    }
  }
}
