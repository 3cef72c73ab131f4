/*
 * Switches query processors into historical mode by overriding IsHistorical to return true.
 */
namespace ElviRa.Web.Api.ApiProcessors
{
	public class BaseHistoricalQueryProcessor : BaseQueryProcessor
	{
		protected override bool IsHistorical
		{
			get { return true; }
		}
	}
}
