/*
 * Controller for idea forum assets; it only forwards its dependencies to AssetController,
 * parameterised with IdeaForumModelBuilder.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;

namespace ElviRa.Web.Controllers
{
    public class IdeaForumController : AssetController<IdeaForumModelBuilder>
    {
        public IdeaForumController(IAssetRecoveryService assetRecoveryService, IdeaForumModelBuilder forumModelBuilder, IDatabase database) : base(assetRecoveryService, forumModelBuilder, database) { }
    }
}
