/*
 * Adds closed, open and future amounts, counting null as 0. Closed 3, open null and future 2 give
 * 5.
 */
namespace ElviRa.Web.Models.ReleasePlanning
{
    internal static class TeamWorkAdapterHelper
    {
        internal static double CalculateCurrentScopeProgress(double? closed, double? open, double? future)
        {
            return open.GetValueOrDefault() + closed.GetValueOrDefault() + future.GetValueOrDefault();
        }
    }
}
