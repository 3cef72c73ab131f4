/*
 * Lets authorized users holding ManageConfig view and save the banner message. Index renders the
 * service's current details, and a POST hands the bound DTO to the same service to create or
 * update it; the Order values put the authorization check before the privilege check.
 */
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Models;

namespace ElviRa.Web.Controllers
{
    [RequiredAuthorization(AuthorizationType.MustBeAuthorized, Order = 0)]
    [RequiresPrivilege(new[] { "ManageConfig" }, Order = 1)]
    public class BannerMessageController : IceNineController
    {
        private readonly IBannerMessageService _bannerMessageService;

        public BannerMessageController(IBannerMessageService bannerMessageService)
        {
            _bannerMessageService = bannerMessageService;
        }

        public ActionResult Index()
        {
            return View(_bannerMessageService.GetBannerMessageDetails());
        }

        // Returns void, so a successful save answers with an empty body.
        [HttpPost]
        public void CreateOrUpdateBannerMessage(BannerMessageDto bannerMessage)
        {
            _bannerMessageService.CreateOrUpdateBannerMessage(bannerMessage);
        }
    }
}
