/*
 * Reads and saves a team workflow model, and removes a status from a team's workflow.
 */
using ElviRa.Web.Models.Team;

namespace ElviRa.Web.DomainServices {
    public interface IWorkflowService {
        TeamWorkflowModel GetTeamWorkflow(Oid teamOid);

        Oid SaveTeamWorkflow(TeamWorkflowModel teamWorkflow);

        void RemoveStatusFromWorkflow(Oid team, Oid status);
    }
}
