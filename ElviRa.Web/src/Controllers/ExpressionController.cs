/*
 * Routes expression requests for conversations. Most GET actions redirect: collaborators go to the
 * Conversation controller's Lite action, and other members go to a URL built by the URL resolver.
 * The POST actions change state through the injected services. Unsubscribing takes three requests:
 * a GET form, a POST that turns conversation emails off, and a GET confirmation page. Both removal
 * actions delete by token, reload the expression by that token, and then return either nothing or
 * a JSON view model.
 */
using System;
using log4net;
using ElviRa.ServiceLocator;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;
using System.Web.Mvc;

namespace ElviRa.Web.Controllers
{
    using ElviRa.Web.Models.Conversations;

    public class ExpressionController : IceNineController
	{
		private readonly IExpressionService _expressionService;
	    private readonly IUrlResolver _urlResolver;
	    private readonly ExpressionViewModelFactory _viewModelFactory;
	    private readonly IUserSettingsService _userSettingsService;

        public ExpressionController(IExpressionService expressionService, 
            ExpressionViewModelFactory viewModelFactory, 
            IUserSettingsService userSettingsService, 
            IUrlResolver urlResolver)
        {
            _expressionService = expressionService;
            _viewModelFactory = viewModelFactory;
            _userSettingsService = userSettingsService;
            _urlResolver = urlResolver;
        }

        public PartialViewResult ExpressAbout(string assetOid)
        {
            return PartialView("_hover-express-about");
        }

		[HttpGet]
	    public RedirectResult Index()
		{
            // No route values are passed here, unlike Show and Reply, which pass the conversation
            // id.
            return Redirect(_urlResolver.Conversations(null));
		}

        [HttpGet]
        [AllowCollaboratorAccess]
        public ActionResult Show(string id)
        {
            // Collaborators always get the Lite view with isReply set, even when only showing.
            // Other members get the conversation URL without isReply.
            if (Security.LoggedInMemberIsCollaborator)
            {
                return RedirectToAction("Lite", "Conversation", new { id, isReply = true });
            }
            return Redirect(_urlResolver.Conversations(new { id }));
        }

        [HttpGet]
        public ActionResult Summary(string oidToken)
        {
            return RedirectToAction("Summary", "Conversation", new { oidToken });
        }

        [HttpGet]
        [AllowCollaboratorAccess]
        public ActionResult Reply(string id)
        {
            if (Security.LoggedInMemberIsCollaborator)
            {
                return RedirectToAction("Lite", "Conversation", new { id, isReply = true });
            }
            // Unlike Show, the URL for non-collaborators also carries isReply = true.
            return Redirect(_urlResolver.Conversations(new { id, isReply = true }));
        }

        [HttpGet]
        [AllowCollaboratorAccess]
        public ActionResult Unsubscribe(string id)
        {
            return View();
        }

        [HttpPost]
        [AllowCollaboratorAccess]
        public ActionResult ProcessUnsubscription()
        {
            // The setting is changed before the redirect. Redirecting to Unsubscribed means a
            // browser refresh repeats the GET confirmation rather than this POST.
            _userSettingsService.SendConversationEmails = false;
            return Redirect(Url.Action("Unsubscribed"));
        }

        [HttpGet]
        [AllowCollaboratorAccess]
        public ActionResult Unsubscribed()
        {
            return View();
        }

        [HttpPost]
        [AllowCollaboratorAccess]
        public JsonResult RemoveTopic(string oidToken)
        {
            _expressionService.RemoveTopicExpression(oidToken);
            
            // The expression is read again by the same token after removal. When IsDeleted is true
            // the action returns null, so no JSON is sent. Otherwise the conversation of the
            // removed topic is wrapped in a view model.
            Expression expression = _expressionService.GetDeletedExpression(oidToken);
            
            if (expression.IsDeleted)
            {
                return null;
            }

            return Json(
                new ConversationViewModel(
                    _expressionService.GetConversationForDeletedTopicExpression(expression.Conversation), 
                    _viewModelFactory));
        }

        [HttpPost]
        [AllowCollaboratorAccess]
        public JsonResult Remove(string oidToken)
        {
            _expressionService.RemoveExpression(oidToken);

            // Retrieve the Topic for the view.
            Expression expression = _expressionService.GetDeletedExpression(oidToken);
            
            if (expression.IsDeleted)
            {
                return null;
            }

            // This is reached only when the reloaded expression is not flagged deleted.
            return Json(_viewModelFactory.ConstructViewModelWith(expression));
        }
	}
}
