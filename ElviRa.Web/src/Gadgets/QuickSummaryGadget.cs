/*
 * Renders a paged list of recent assets inside a titled gadget box, using the query result
 * supplied by the ColumnDrawingGadget base. The title bar carries the localized settings title,
 * plus Previous and Next pager links built from the result's total count and the query's paging
 * start and size. The table holds one row per asset. When the result is empty, it holds a single
 * centered "No Results To Display" cell instead.
 */
namespace ElviRa.Web.Gadgets {
    using Settings;
    using DomainServices;
    using Controls;
    using Global = Global;

    [Settings(typeof(QuickSummarySettings))]
    public class QuickSummaryGadget : ColumnDrawingGadget {
        public QuickSummaryGadget(IEffectiveAssetStateService easService) : base(easService) { }

        protected IQuickSummarySettings Settings {
            // Narrows the base settings to IQuickSummarySettings; the cast relies on the Settings
            // attribute naming QuickSummarySettings.
            get { return (IQuickSummarySettings) base.Settings; }
        }

        protected override ICompositeRenderable TopLevelElement {
            get {
                var outerdiv = new V1Div();

                AddStandardAttributes(outerdiv);

                var contentdiv = new V1Div("gadgetbox");
                outerdiv.AddControl(contentdiv);
                var titlebar = new TitleBar(GadgetPath) {Title = Global.Loc.Resolve(Settings.Title)};
                contentdiv.AddControl(titlebar);

                // The pager needs the total available count as well as the current page's start
                // and size to decide its previous and next links.
                var pager = new RecentItemsPager(QueryResult.TotalAvailable, QueryResult.Query.Paging.Start, QueryResult.Query.Paging.Size, ScriptSite);
                titlebar.RightSpan.AddClass("pager");
                titlebar.AddRight(pager.Previous());
                titlebar.AddRight(pager.Next());
                var table = new GridTable();
                table.Attributes.Add("width", "100%");

                // With zero assets the table gets exactly one row containing the localized
                // message, so the content area is never an empty table.
                if (QueryResult.Assets.Count == 0) {
                    table.NewRowInDefaultBody().NewCell("center").Text = Global.Loc.Resolve("Title'No Results To Display");
                }
                else {
                    for (var index = 0; index < QueryResult.Assets.Count; index++) {
                        AddAssetRow(table, QueryResult, index);
                    }
                }

                var contentdiv2 = new V1Div("content");
                contentdiv.AddControl(contentdiv2);
                contentdiv2.AddControl(table);

                // Called after the table is built and before the outer div is returned.
                SetParameters();

                return outerdiv;
            }
        }
    }
}
