/*
 * Supplies a workitem's child task list with its multi-action menu row; no menu script is
 * registered here.
 */
using ElviRa.Web.Controls;
using ElviRa.Web.Models.ActionMenus;

namespace ElviRa.Web.Gadgets
{
	public class WorkitemChildren_TaskList_GridGadget : RelationGridGadget
	{
		protected override IRenderable CreateMultiActionRow(int numberOfPages) {
			return new MultiActionMenuRenderer(new WorkitemChildren_TaskList_MultiActionMenu(), false);
		}
	}
}
