/*
 * Carries three strings naming an asset and the scope and team it is moved to.
 */
namespace ElviRa.Web.Models.ReleaseScheduling
{
    public class TransferToScopeAndTeamModel
    {
        public string Asset { get; set; }
        public string Scope { get; set; }
        public string Team { get; set; }
    }
}
