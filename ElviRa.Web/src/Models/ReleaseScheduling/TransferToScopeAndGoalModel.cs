/*
 * Carries three strings naming an asset and the scope and goal it is moved to.
 */
namespace ElviRa.Web.Models.ReleaseScheduling
{
    public class TransferToScopeAndGoalModel
    {
        public string Asset { get; set; }
        public string Scope { get; set; }
        public string Goal { get; set; }
    }
}
