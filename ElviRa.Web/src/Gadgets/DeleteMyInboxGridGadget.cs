/*
 * An inbox grid that wraps its content in a filter-plus-action-bar container and shows a "count of
 * total" title.
 */
using ElviRa.ServiceLocator;
using ElviRa.Web.Controls;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Gadgets
{
	public class DeleteMyInboxGridGadget : GridGadget
	{
		private readonly IMyInboxService _myInbox;

		public DeleteMyInboxGridGadget()
		{
			// The parameterless constructor resolves the inbox service from the service locator;
			// the service supplies the total shown in the title.
			_myInbox = Locator.Resolve<IMyInboxService>();
		}

		public override V1Div CreateContent(GridTable table, Gadget filter, bool hasResults, Paging paging) {
			V1Span actions = new V1Span();

			V1Div container = new V1Div("content") {
				filter,
				CreateActionBar(table, hasResults, actions, paging.TotalPages)
			};

			// An empty result adds the noresults class. The table wrapper is added only when a
			// table exists.
			if (!hasResults) {
				container.AddClass("noresults");
			}

			if (table != null) {
				container.AddControl(new V1Div("grid-table-wrapper") { table });
			}
			return container;
		}

		public override TitleBar GetTitlebar(bool collapsed) {
			V1Span title = new V1Span();
			V1Span of = new V1Span();
			V1Span count = new V1Span("bold");
			V1Span total = new V1Span("bold");

			V1Span titleSpan = new V1Span();

			// The bold count is the grid's RowCount, and the bold total is a fresh count from the
			// inbox service. For example, 10 shown of 42 renders "10 of 42", then the resolved
			// title after a leading space.
			string rowCountString = RowCount.ToString();
			string totalString = _myInbox.GetCount().ToString();
			const string typeString = " ";
			string titleString = typeString + Localizer.Resolve(Settings.Title);

			count.Add(rowCountString);
			of.Add(" of ");
			total.Add(totalString);
			title.Add(titleString);

			titleSpan.Add(count);
			titleSpan.Add(of);
			titleSpan.Add(total);
			titleSpan.Add(title);

			TitleBar titlebar = new TitleBar(GadgetPath, Settings.TitleClass);
			titlebar.Title = titleSpan;
			return titlebar;
		}
	}
}
