/*
 * Reads and saves a team's workflow for authorized users holding ManageTeams. GetTeamWorkflow
 * resolves the token into an oid against the meta model and returns the service's result through
 * Json.NET. Save hands the bound model to the service and returns an empty response.
 */
using System.Web.Mvc;
using ElviRa.Meta;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models.Team;

namespace ElviRa.Web.Controllers
{
    [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0)]
    [RequiresPrivilege(new[] { "ManageTeams" }, Order = 1)]
    public class WorkflowController : IceNineController
    {
        private readonly IWorkflowService _workflowService;
        private readonly IMetaModel _metaModel;

        public WorkflowController(IWorkflowService workflowService, IMetaModel metaModel)
        {
            _workflowService = workflowService;
            _metaModel = metaModel;
        }

        public JsonNetResult GetTeamWorkflow(string teamOidToken)
        {
            var teamOid = Oid.FromToken(teamOidToken, _metaModel);

            return new JsonNetResult(_workflowService.GetTeamWorkflow(teamOid));
        }

        [HttpPost]
        public ActionResult Save(TeamWorkflowModel model)
        {
            _workflowService.SaveTeamWorkflow(model);

            return new EmptyResult();
        }
    }
}
