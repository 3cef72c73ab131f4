/*
 * MVC controller that renders partial views. One is an index view; the other shows the logged-in
 * member's webhooks, with the list and its count passed through ViewData.
 */
using System.Linq;
using System.Web.Mvc;
using ElviRa.Module.SlackIntegration.Services;

namespace ElviRa.Module.SlackIntegration.Controllers
{
    public class SlackController : Controller
    {
        private ISlackService _slackService;

        public SlackController(ISlackService slackService)
        {
            _slackService = slackService;
        }
        public ActionResult Index()
        {
            return PartialView();
        }

        public ActionResult ActiveWebhooks()
        {
            var activeWebHooks = _slackService.GetAllNotificationConfigurations();
            ViewData["activeWebhooks"] = activeWebHooks;
            // Count() enumerates the service's sequence. SlackService throws a 404 exception
            // instead of returning an empty sequence when the repository has nothing stored.
            ViewData["activeWebhooksCount"] = activeWebHooks.Count();
            return PartialView("_active-webhooks");
        }
    }
}
