/*
 * Builds the menu link to the conversations page and reopens the user's most recent stream, in the
 * current window.
 */
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;
using ElviRa.Web.Util;

namespace ElviRa.Web.MetaControllers
{
    public class ConversationsLastStreamLinkController : IMenuItemController
    {
        private IUrlResolver UrlResolver { get; }
        private IUserSettingsService UserSettings { get; }

        public ConversationsLastStreamLinkController(IUrlResolver urlResolver, IUserSettingsService userSettings)
        {
            UrlResolver = urlResolver;
            UserSettings = userSettings;
        }

        public string GetUrl()
        {
            // When a recent stream is stored, it is passed as the stream route value; with none,
            // null is passed and no route values are supplied.
            return UrlResolver.Conversations(
                UserSettings.RecentStream != null ? new { stream = UserSettings.RecentStream } : null);
        }

        public DisplayMode DisplayMode => DisplayMode.CurrentWindow;
    }
}
