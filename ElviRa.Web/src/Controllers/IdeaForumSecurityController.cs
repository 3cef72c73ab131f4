/*
 * Backs the security screen for idea forums: actions list a forum's administrators, search members
 * by name prefix, create or link Ideas user accounts, and grant or revoke forum and Ideas
 * administration, each handing the work to the ideas service. Most return JSON or empty results
 * for client script, while Index, MemberRow and the link dialog render partial views. The
 * class-level authorization attribute applies to every action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using ElviRa.Web.Persistence;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Controllers
{
    [RequiredAuthorization(AuthorizationType.MustBeAuthorized)]
    public class IdeaForumSecurityController : Controller
    {
        private readonly IIdeasService _ideas;
        private readonly IRequestAdapter _requestAdapter;
        private readonly IMappingBuilder _query;
        private readonly IMemberContext _context;
        private readonly IViewResultRenderer _viewRenderer;

        public IdeaForumSecurityController(IIdeasService ideas, IRequestAdapter requestAdapter, IMappingBuilder query, IMemberContext context, IViewResultRenderer viewRenderer)
        {
            _query = query;
            this._context = context;
            _viewRenderer = viewRenderer;
            _ideas = ideas;
            _requestAdapter = requestAdapter;
        }

        /// <summary>
        /// The forum comes from the AssetContext request value, not a parameter; the IsForumAdmin
        /// result for the current member is passed as readOnly both to the page model and to each
        /// administrator row.
        /// </summary>
        public PartialViewResult Index()
        {
            var forumOID = _requestAdapter.GetValue("AssetContext");
            var readOnly = _ideas.IsForumAdmin(_context.Token);
            var model = new ForumAdminSecurityViewModel(forumOID, readOnly);
            var forumAdmins = _ideas.RetrieveAdminsForForum(forumOID).ToList();
            forumAdmins.ForEach(admin =>
            {
                model.Administrators.Add(new ForumAdminViewModel(admin,readOnly));
            });
            return PartialView("Index", model);
        }

        /// <summary>
        /// Renders the linkAccountDialog partial to a string and returns it with the member's oid
        /// token, name, email and link state, plus the URL of MakeIdeasAdmin for the client to post
        /// to.
        /// </summary>
        public JsonResult LinkAccountDialog(string memberOID)
        {
            var view = PartialView("linkAccountDialog");
            var member = _query.For<ForumAdminMember>().Retrieve(memberOID);
            
            return Json(new
            {
                linkAccountView = _viewRenderer.Render(this, view),
                memberModel = new { oid = member.Oid.Token, name = member.DisplayName, email = member.Email, isLinked = member.IsLinked },
                createUserUrl = Url.Action("MakeIdeasAdmin")
            });
                                      
        }

        /// <summary>
        /// Each member whose display name starts with the prefix becomes a row with readOnly false;
        /// AllowGet is needed because MVC otherwise refuses JSON responses to GET requests.
        /// </summary>
        public JsonResult MemberList(string startingWith)
        {
            var list = new MemberDisplayNameStartingWith(startingWith).Execute(_query);
            var viewableMembers = new List<ForumAdminViewModel>();
            list.ForEach(member =>
            {
                viewableMembers.Add(new ForumAdminViewModel(member, false));
            });
            return Json(viewableMembers, JsonRequestBehavior.AllowGet);
        }

        public JsonResult CreateUser(string memberOID, string firstName, string lastName, string email, string forumOID)
        {
            var request = new NewUserRequest
            {
                FirstName = firstName,
                LastName = lastName,
                Email = email,
                ForumOID = forumOID,
                MemberOID = memberOID
            };

            var response = _ideas.CreateNewIdeasUser(request);

            return Json(response);

        }

        /// <summary>
        /// Linking happens first; forum administration is granted only when a forum oid is
        /// supplied, so a null or empty forumOID just links the accounts.
        /// </summary>
        public JsonResult LinkAccountsAndAdministerForum(string memberOID, long userID, string forumOID)
        {
            _ideas.LinkIdeasUserToEnterpriseMember(memberOID, userID);
            if (!string.IsNullOrEmpty(forumOID)){
                _ideas.AdministerForum(memberOID, forumOID);
            }
            return Json("Success");
        }

        public JsonResult AdministerForum(string memberOID, string forumOID)
        {
            _ideas.AdministerForum(memberOID, forumOID);
            return Json("Success");
        }

        /// <summary>
        /// Returns void, which MVC sends back as an empty response.
        /// </summary>
        public void RemoveAdmin(string forumOid, string memberOid)
        {
            _ideas.RemoveAdministration(forumOid, memberOid);
        }

        /// <summary>
        /// Renders a single administrator row for the member, handed to the view through ViewData
        /// under admin.
        /// </summary>
        public ActionResult MemberRow(string memberOid)
        {
            var member = _query.For<ForumAdminMember>().Retrieve(memberOid);
            ViewData["admin"] = new ForumAdminViewModel(member, false);
            return PartialView("memberRow");
        }

        public EmptyResult MakeIdeasAdmin(string memberOid)
        {
            _ideas.CreateIdeasAdministrator(memberOid);
            return new EmptyResult();
        }

        public EmptyResult RemoveIdeasAdmin(string memberOid)
        {
            _ideas.RemoveIdeasAdministrator(memberOid);
            return new EmptyResult();
        }

    
    }
}
