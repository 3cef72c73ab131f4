/*
 * Adds no members, so it behaves as the epic breakdown list grid it extends.
 */
namespace ElviRa.Web.Gadgets
{
	public class WorkitemPlanning_EpicBreakdownListNew_GridGadget : WorkitemPlanning_EpicBreakdownList_GridGadget
	{		
	}
}
