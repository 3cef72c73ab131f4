/*
 * Supplies the notifications icon's settings. The enabled and toaster flags are read from the user
 * settings service on each access. The member token is returned exactly as given, and Inbox is the
 * permalink URL looked up under the page name "MyInboxPage".
 */
using ElviRa.Retrieval;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.Models {
    public class NotificationsIconViewModel {
        private readonly IUserSettingsService _userSettings;
        private readonly string _memberOidToken;

        public NotificationsIconViewModel(IUserSettingsService userSettings, string memberOidToken) {
            _userSettings = userSettings;
            _memberOidToken = memberOidToken;
        }

        public bool Enabled {
            get { return _userSettings.NotificationIconEnabled; }
        }

        public bool ToasterEnabled {
            get { return _userSettings.ToasterEnabled; }
        }

        public string OidToken {
            get { return _memberOidToken; }
        }

        public string Inbox {
            get { return PermaLinkHelper.GetURL("MyInboxPage"); }
        }
    }
}
