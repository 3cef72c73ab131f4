/*
 * Reports whether visualization is enabled for an Oid token string.
 */
namespace ElviRa.Web.Util
{
	public interface IVisualizationService
	{
		bool IsVisualizationEnabled(string oidToken);
	}
}
