/*
 * Supplies a workitem's child test list with its multi-action menu row; no menu script is
 * registered here.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets
{
	public class WorkitemChildren_TestList_GridGadget : RelationGridGadget
	{
		protected override IRenderable CreateMultiActionRow(int numberOfPages) {
			return new MultiActionMenuRenderer(new WorkitemChildren_TestList_MultiActionMenu(), false);
		}
	}
}
