/*
 * Adds a VotedOn page to the generic asset controller for idea users. The page fetches the ideas
 * the user voted on, sorts them, splits them by status into three ViewData lists and adds the
 * asset summary.
 */
using System.Linq;
using System.Web.Mvc;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class IdeaUserController : AssetController<IdeaUserModelBuilder>
    {
        private readonly IIdeasService _ideasService;

        public IdeaUserController(IAssetRecoveryService assetRecoveryService, IdeaUserModelBuilder modelBuilder, IDatabase database, IIdeasService ideasService) : base(assetRecoveryService, modelBuilder, database)
        {
            _ideasService = ideasService;
        }

        [HttpGet]
        public ActionResult VotedOn(string oidToken)
        {
            // The token must be a colon-separated pair whose second part is numeric, e.g. "X:42"
            // gives id 42; any other form throws.
            var id = int.Parse(oidToken.Split(':')[1]);

            var comparer = new IdeaVotedOnComparer(false);

            CreateCommonViewData(oidToken, Url.Action("VotedOn", new { oidToken }));

            var ideas = _ideasService.RetrieveVotedOn(id);
            // Sorting runs before the lazy Where filters, so each status list keeps the comparer's
            // order.
            ideas.Sort(comparer);

            ViewData["candidateIdeas"] = ideas.Where(v => v.Status == IdeaVotedOn.Candidate);
            ViewData["plannedIdeas"] = ideas.Where(v => v.Status == IdeaVotedOn.Planned);
            ViewData["completedIdeas"] = ideas.Where(v => v.Status == IdeaVotedOn.Completed);
            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);

            return ViewWithAppropriateLayout("votedon");
        }
    }
}
