/*
 * Turns an icon request into a redirect to an image URL. For a Member, Resolve looks up the member
 * by oid and redirects to the avatar URL built from the member's Avatar token. The URL helper
 * builds the address, so callers only need the asset type and oid.
 */
using System.Web.Mvc;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Controllers
{
    public class IconProxyController : IceNineController
    {
        private readonly IMemberService _memberService;
        private readonly IUrlHelper _urlHelper;

        public IconProxyController(
            IMemberService memberService,
            IUrlHelper urlHelper)
        {
            _memberService = memberService;
            _urlHelper = urlHelper;
        }

        public RedirectResult Resolve(string assetType, string oid)
        {
            // Only Member icons are resolved to an avatar URL; every other asset type gets an
            // empty result.
            if (assetType == "Member")
            {
                var member = _memberService.Get(oid);
                return new RedirectResult(_urlHelper.Avatar(member.Avatar.Token));
            }

            return null;
        }
    }
}
