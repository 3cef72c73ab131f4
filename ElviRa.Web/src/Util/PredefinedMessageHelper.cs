/*
 * Builds absolute links for password-reset and invitation messages by appending relative action
 * paths from the URL helper to the configured server base URL.
 */
using ElviRa.Web.Helpers;

namespace ElviRa.Web.Util
{
    public class PredefinedMessageHelper : IPredefinedMessageHelper
    {
        private readonly IWebApplicationConfiguration _ctx;
        private readonly IUrlHelper _helper;

        public PredefinedMessageHelper(IWebApplicationConfiguration ctx, IUrlHelper helper)
        {
            _ctx = ctx;
            _helper = helper;
        }

        public string CreatePasswordResetLink(string resetData)
        {
            // The anonymous object's property name, resetData, becomes the route value name in the
            // generated URL.
            return _ctx.ServerBaseUrl + _helper.Action("ResetPassword", "Account", new {resetData});
        }

        public string InviteUrl(string key)
        {
            // The invitation key is passed as a route value named key.
            var relativeUrl = _helper.Action("CompleteInvitation", "InviteMembers", new {key});
            return _ctx.ServerBaseUrl + relativeUrl;
        }
    }
}
