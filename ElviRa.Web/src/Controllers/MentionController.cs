/*
 * Returns JSON for mention lookups and mention search in conversations. Every action here is open
 * to collaborators. Lookups load by oid through the IncludingDeleted database finder and hand the
 * entity to a matching view model factory method. Search merges member results, base-asset results
 * and extra actions for the query into one list.
 */
using System.Web.Mvc;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    using System.Linq;

    using ElviRa.Web.DomainServices;
    using ElviRa.Web.Models;
    using ElviRa.Web.Persistence;

    /// <summary>
    /// The class-level attribute applies collaborator access to every action below.
    /// </summary>
    [AllowCollaboratorAccess]
    public class MentionController : IceNineController
    {
        private readonly ExpressionViewModelFactory _viewModelFactory;
        private readonly IMentionSearchService _mentionSearchService;
        private readonly IDatabase _database;

        public MentionController(
            ExpressionViewModelFactory viewModelFactory, 
            IMentionSearchService mentionSearchService,
            IDatabase database)
        {
            _viewModelFactory = viewModelFactory;
            _database = database;
            _mentionSearchService = mentionSearchService;
        }

        [HttpGet]
        public JsonResult Member(string oid)
        {
            // The IncludingDeleted lookup lets a mention still resolve after its target has been
            // removed.
            var mentionMember = _database.FindByIdIncludingDeleted<MemberMention>(oid);
            var viewModel = _viewModelFactory.MemberMention(mentionMember);
            return Json(viewModel, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult BaseAsset(string oid)
        {
            var mentionAsset = _database.FindByIdIncludingDeleted<BaseAssetMention>(oid);
            var viewModel = _viewModelFactory.BaseAssetMention(mentionAsset);
            return Json(viewModel, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult ThreadedMember(string oid)
        {
            // The oid is loaded as a conversation Participant, not as a MemberMention.
            var mentionParticipant = _database.FindByIdIncludingDeleted<Models.Conversations.Participant>(oid);
            var viewModel = _viewModelFactory.ThreadedMemberMention(mentionParticipant);
            return Json(viewModel, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult ThreadedBaseAsset(string oid)
        {
            var mentionAsset = _database.FindByIdIncludingDeleted<BaseAssetMention>(oid);
            // When the asset is a Member, the same oid is handled by ThreadedMember, which reloads
            // it as a Participant. This returns the threaded member shape instead of the asset
            // shape.
            if (mentionAsset.AssetType == "Member")
            {
                return this.ThreadedMember(oid);
            }

            var viewModel = _viewModelFactory.ThreadedBaseAssetMention(mentionAsset);
            return Json(viewModel, JsonRequestBehavior.AllowGet);
        }

        public JsonResult Search(string q)
        {
            // Each search is capped at 75 results, so a response holds at most 150 found mentions
            // plus the other actions.
            var foundAssetMentions = 
                _viewModelFactory.ConstructModelWith(
                    _mentionSearchService.FindOpenBaseAsset<BaseAssetMention>(q, 75));

            var foundMemberMentions = 
                _viewModelFactory.ConstructModelWith(
                    _mentionSearchService.FindOpen<MemberMention>(q, 75));

            var otherActions = _viewModelFactory.ConstructOtherActionsFor(q);

            // The concatenation fixes the client order: members first, then assets, then the extra
            // actions.
            return Json(
                foundMemberMentions.Concat(foundAssetMentions).Concat(otherActions), 
                JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult Info(string oid)
        {
            var assetMention = _database.FindByIdIncludingDeleted<BaseAsset>(oid);
            var assetViewModel = _viewModelFactory.BaseAsset(assetMention);
            return Json(assetViewModel, JsonRequestBehavior.AllowGet);
        }
    }
}
