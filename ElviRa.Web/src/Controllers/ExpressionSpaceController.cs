/*
 * Exposes expression-space operations as MVC actions, each a thin pass-through to the injected
 * space service; the member and invitation services are used only by InviteFollowers. Create
 * chains three space-service calls and answers with JSON. InviteFollowers turns e-mail addresses
 * into collaborator members, sends them an invitation, and adds both those members and
 * already-known member tokens as followers of the space.
 */
using System.Linq;
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers
{
    public class ExpressionSpaceController : IceNineController
    {
        private readonly IExpressionSpaceService _spaceService;
        private readonly IMemberService _memberService;
        private readonly IInvitationService _invitationService;

        public ExpressionSpaceController(IExpressionSpaceService spaceService, IMemberService memberService, IInvitationService invitationService)
        {
            _spaceService = spaceService;
            _memberService = memberService;
            _invitationService = invitationService;
        }
        
        [HttpPost]
        public JsonResult Create(ExpressionSpace space)
        {
            // Create, Follow and GetSpace run in this order on the same OidToken, so the JSON is
            // built from what GetSpace returns after the creator follows, not from the posted
            // object.
            _spaceService.Create(space);
            _spaceService.Follow(space.OidToken);
            space = _spaceService.GetSpace(space.OidToken);
            return Json(new ExpressionSpaceViewModel(space));
        }

        [HttpPost]
        public void Rename(string oid, string name)
        {
            _spaceService.Rename(oid, name);
        }

        [HttpGet]
        public JsonResult List(bool all = false)
        {
            // all defaults to false, so a bare GET lists only the caller's spaces.
            var spaces = all ? _spaceService.GetAllSpaces() : _spaceService.GetMySpaces();
            // MVC's Json refuses GET requests unless AllowGet is passed.
            return Json(spaces.Select(space => new ExpressionSpaceViewModel(space)), JsonRequestBehavior.AllowGet);
        }

        [HttpPost]
        public void InviteFollowers(string oid, string[] memberInvitees, string[] collaboratorEmailAddresses)
        {
            // Existing and new users
            if (collaboratorEmailAddresses != null && collaboratorEmailAddresses.Any())
            {
                var invitedNewMembers = _memberService.CreateCollaboratorMembersFromEmailAddress(collaboratorEmailAddresses);
                // Sending sits in try so the finally still adds the new members as followers if
                // creating or sending the invitation throws; the exception then continues to the
                // caller.
                try
                {
                    _invitationService.CreateInvitation(invitedNewMembers, true).Send();   
                }
                finally
                {
                    var oidtokens = invitedNewMembers.Select(nm => nm.OidToken).ToArray();
                    _spaceService.AddFollowers(oid, oidtokens);
                }
            }
             
            // Existing users only
            if (memberInvitees != null && memberInvitees.Any())
            {
                _spaceService.AddFollowers(oid, memberInvitees);
            }
        }

        [HttpPost]
        public void Follow(string oid)
        {
            _spaceService.Follow(oid);
        }

        [HttpPost]
        [AllowCollaboratorAccess(true)]
        public void Unfollow(string oid)
        {
            _spaceService.Unfollow(oid);
        }
    }
}
