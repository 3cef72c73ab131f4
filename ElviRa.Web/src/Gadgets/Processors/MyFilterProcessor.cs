/*
 * Handles the MyFilter parameter by acting on the gadget's settings type. Calculation settings
 * reset the new filter's items and select that filter, and report settings reset their filter's
 * items. Grid, board and standalone filter settings apply the parameter value to their query and
 * new filter.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Settings;
using GlobalStuff = ElviRa.Web.Global;

namespace ElviRa.Web.Gadgets.Processors
{
	public class MyFilterProcessor : GadgetParameterConsumerProcessor
	{
		public override string PropertyName { get { return "MyFilter"; } }
		
		protected override void InternalProcess(GadgetParameters parms, object obj)
		{
		    // Only the first matching settings interface runs, so the order of these checks
		    // decides the branch when settings implement several of them.
		    if (parms.Settings is ICalculationSettings)
			{
				var calculationSettings = (ICalculationSettings)parms.Settings;
				foreach (string item in calculationSettings.NewFilter.FilterItems)
				{
					GlobalStuff.FilterMeta.GetFilterItem(item).ResetValue();
				}
				MyFilterService.SetSelectedMyFilter(calculationSettings.NewFilter, null);
			}
			else if (parms.Settings is IReportSettings)
			{
				var reportSettings = (IReportSettings)parms.Settings;
				foreach (string item in reportSettings.Filter.FilterItems)
				{
					GlobalStuff.FilterMeta.GetFilterItem(item).ResetValue();
				}
			}
			else if (parms.Settings is IGridSettings)
			{
				var gridSettings = (IGridSettings)parms.Settings;
				MyFilterService.Apply(obj, gridSettings.Query, gridSettings.NewFilter);
			}
			else if (parms.Settings is IBoardGadgetBaseSettings)
			{
				var bbgSettings = (IBoardGadgetBaseSettings)parms.Settings;
				MyFilterService.Apply(obj, bbgSettings.Query, bbgSettings.NewFilter);
			}
			else if (parms.Settings is IStandaloneFilterSettings)
			{
				var settings = (IStandaloneFilterSettings)parms.Settings;
				MyFilterService.Apply(obj, settings.Query, settings.NewFilter);
			}

			// Set even when no settings branch matched.
			parms["FiltersChanged"] = true;
		}
	}
}
