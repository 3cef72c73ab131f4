/*
 * Lets a user invite people by email and lets an invited person finish signing up. The Invite GET
 * action builds the form from open projects the user may manage security on, plus roles filtered
 * by a configured default. The Invite POST action parses the addresses and splits them into
 * members to create, to reinvite and to ignore. It then sends one invitation covering the created
 * and the reinvited members. CompleteInvitation (GET) resolves a pending invitation by key and
 * picks a single-sign-on view or a basic username and password view. Each view posts to its own
 * action, and both of those funnel into the private CompleteInvitation with a matching login
 * delegate.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Domain.Operations;
using ElviRa.Licensing;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Models.InviteMembers;
using ElviRa.Licensing.Managers;
using ElviRa.Localization;

namespace ElviRa.Web.Controllers {
    public class InviteMembersController : IceNineController {
        private readonly IImageService _imageService;
        private readonly ISecurityProvider _securityProvider;
        private readonly IMemberService _memberService;
        private readonly ILocalizerResolver _localizer;
        private readonly IInvitationService _invitationService;
        private readonly IMappingBuilder _query;
        private readonly ISecurity _security;
        private readonly IMetaModel _meta;

        public InviteMembersController(IImageService imageService, ISecurityProvider securityProvider,
                                       IMemberService memberService, ILocalizerResolver localizer,
                                       IInvitationService invitationService, IMappingBuilder query,
                                       ISecurity security, IMetaModel meta) {
            _meta = meta;
            _imageService = imageService;
            _securityProvider = securityProvider;
            _memberService = memberService;
            _localizer = localizer;
            _invitationService = invitationService;
            _query = query;
            _security = security;
        }

        [HttpGet]
        public ActionResult Invite() {
            // When invitations cannot be sent, a configuration error view is shown instead of the
            // form.
            if (!_invitationService.CanSendInvitations()) {
                return View("invitation-configuration-error");
            }

            // The ManageSecurity right is checked per project in memory, after the query has
            // retrieved all open projects ordered by name.
            List<TreeProject> projects =
                _query.For<TreeProject>()
                    .WhereNotClosed()
                    .OrderBy("Name")
                    .Retrieve()
                    .Where(project => _securityProvider.HasRight("ManageSecurity", project.Oid))
                    .ToList();

            IList<Project> tree = TreeProject.Treeify(projects, false);
            // Roles are restricted by a token read from the license configuration value
            // DefaultMemberRole.
            IList<Models.Role> roles = _query.For<Models.Role>().Filter2Token(LicensingSettings.GetConfigurationValue(ConfigurationKey.DefaultMemberRole)).Retrieve();

            ViewData.Model = new InviteMemberOptionsModel { Tree = tree, Roles = roles, CanInviteToProject = CanInviteToProject()};
            return View();
        }

        [HttpPost]
        public ActionResult Invite(InviteMemberModel invitedMembers) {
            // When project invites are not licensed, any submitted project is ignored and
            // Oid.Null.Token is used, as it also is when no project was chosen.
            bool canInviteToProject = CanInviteToProject();
            EmailAddressParser parser = new EmailAddressParser();
            IEnumerable<string> emails = parser.ParseEmailAddress(invitedMembers.Addresses);
            // Any parse error aborts the whole request before anything is created, with all
            // localized messages joined by spaces into one DataException.
            if (parser.Errors.Any())
                throw new DataException(string.Join(" ", parser.Errors.Select(error => _localizer.Resolve(error))));

            IClassificationResult result = _invitationService.ClassifyEmailAddresses(emails);
            string projectId = canInviteToProject ? 
                invitedMembers.Project ?? Oid.Null.Token
                : Oid.Null.Token;

            IEnumerable<InvitedMember> createdMembers = _memberService.CreateMembersFromEmailAddress(result.MembersToCreate, invitedMembers.Role, projectId);
            // Newly created and reinvited members go into a single invitation, so each person in
            // either group gets it.
            _invitationService.CreateInvitation(createdMembers.Concat(result.MembersToReinvite), false).Send();

            return View("invited", new InvitedMembersViewModel {
                CreatedMembers = createdMembers,
                ReinvitedMembers = result.MembersToReinvite,
                UninvitedMembers = result.IgnoredMembers
            });
        }

        [HttpGet]
        [RequiredAuthorization(AuthorizationType.MustNotBeAuthorized)]
        public ActionResult CompleteInvitation(string key) {
            // A key with no pending details sends the visitor to the login page instead of an
            // error.
            IPendingInvitationMemberDetails details = _invitationService.GetPendingInvitationMemberDetailsFromKey(key);
            if(details == null) {
                return RedirectToAction("LogIn", "Account");
            }
            CompleteInvitationViewModel model;
            string viewName;
            if(_security.IsSingleSignOn) {
                // With the federated module active but no identity yet, the request is answered as
                // not authorized before any model is built.
                if(_security.IsFederatedAuthModuleActive && string.IsNullOrEmpty(_security.SSOIdentityName)) {
                    return new FederateAuthNotAuthorizedResult();
                }
                model = new CompleteDelegatedInvitiationViewModel();
                viewName = "completeDelegatedInvitation";
                // The ?? only replaces null, so an empty identity name passes through unchanged
                // when the federated module is inactive.
                model.Username = _security.SSOIdentityName ?? _localizer.Resolve("Login'UnknownIdentity");
            } else {
                model = new CompleteBasicInvitiationViewModel();
                viewName = "completeBasicInvitation";
                model.Username = details.Nickname;
            }
            model.InvitationToken = key;
            model.Name = details.Name;
            model.Nickname = details.Nickname;
            model.PhoneNumber = details.PhoneNumber;
            return View(viewName, model);
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustNotBeAuthorized)]
        public ActionResult CompleteDelegatedInvitation(CompleteDelegatedInvitiationViewModel form) {
            string viewName = "completeDelegatedInvitation";
            // The identity is checked again on submit, and the form is redisplayed with the
            // unlocalized key "InviteMember'NoIdentity" when it is missing.
            if(string.IsNullOrEmpty(_security.SSOIdentityName)) {
                ModelState.AddModelError("", "InviteMember'NoIdentity");
                return View(viewName, form);
            }
            // Whatever username was posted is replaced by the single-sign-on identity.
            form.Username = _security.SSOIdentityName;
            return CompleteInvitation(form, () => _security.Login(), viewName);
        }

        [HttpPost]
        [RequiredAuthorization(AuthorizationType.MustNotBeAuthorized)]
        public ActionResult CompleteBasicInvitation(CompleteBasicInvitiationViewModel form) {
            // The basic flow logs in with the username and password from the submitted form.
            return CompleteInvitation(form, () => _security.Login(form.Username, form.Password, false), "completeBasicInvitation");
        }

        private static bool CanInviteToProject() {
            string projectRestriction = LicensingSettings.LicenseManager.GetConfigurationValue(
                    ConfigurationKey.TeamInviteToProject);
            // Only a configuration value equal to "True", ignoring case, enables choosing a
            // project.
            return projectRestriction.EqualsIgnoringCase(bool.TrueString);
        }

        /// <summary>
        /// The order matters: model validation, then completing the invitation, then login. An
        /// exception from the service becomes a model error on the redisplayed form, and login is
        /// never called.
        /// </summary>
        private ActionResult CompleteInvitation(CompleteInvitationViewModel form, Action login, string viewName) {
            if (!ModelState.IsValid) {
                return View(viewName, form);
            }

            IInviteData inviteData;
            try {
                _invitationService.CompleteInvitation(form.ToCommand(), out inviteData);
            } catch (Exception e) {
                ModelState.AddModelError("", e.Message);
                return View(viewName, form);
            }

            login();
            // The avatar is optional and is attached to the member whose oid comes back in
            // inviteData.
            if(form.Avatar != null) {
                Oid imageOid = _imageService.Upload(form.Avatar.InputStream, form.Avatar.ContentType);
                Oid architecture = Oid.FromToken(inviteData.MemberOid, _meta);
                _memberService.SetAvatar(architecture, imageOid);
            }
            // Collaborators land on the Lite conversation page. Everyone else switches to the
            // invited project and then returns to the getting started page.
            var member = _memberService.CurrentlyLoggedIn<InvitingMember>();
	        if (member.IsCollaborator) {
		        return RedirectToAction("Lite", "Conversation");
	        }
			return RedirectToAction("ChangeTo", "ProjectSelect", new {selectedProject = inviteData.ProjectOid, returnTo = "~/Default.aspx?menu=GettingStartedPage"});
        }

        /// <summary>
        /// Resolves an error resource key through the same localizer used for the parser's
        /// messages.
        /// </summary>
        private string ResolveError(string error) {
            return _localizer.Resolve(error);
        }
    }
}
