/*
 * Sends per-user data to the client script that the environment-level instrumentation supplies. On
 * each Instrument call, the current user is described as an anonymous-type object and registered
 * with that script on the given site. Anonymous visitors share one static object, while logged-in
 * users get a new object built from their member record, localized default role and theme setting.
 */
using ElviRa.Web.Util;
using ElviRa.Web.DomainServices;

namespace ElviRa.Web.Models {
    public class UserMetricsPerRequestInstrumentation {

        /// <summary>
        /// The flag is true here and false for logged-in users.
        /// </summary>
        private static readonly object _anonymousUser = new { isAnonymous = true };

        private readonly UserMetricsPerEnvironmentInstrumentation _perEnvironment;
        private readonly ILocalizer _localizer;
        private readonly IMemberService _memberService;
        private readonly IUserSettingsService _userSettingsService;

        public UserMetricsPerRequestInstrumentation(UserMetricsPerEnvironmentInstrumentation perEnvironment, IMemberService memberService, ILocalizer localizer, IUserSettingsService userSettingsService) {
            _memberService = memberService;
            _perEnvironment = perEnvironment;
            _localizer = localizer;
            _userSettingsService = userSettingsService;
        }

        public void Instrument(IScriptSite scriptSite) {
            // User is read once here, so a logged-in user costs one member lookup per Instrument
            // call.
            var user = User;
            scriptSite.RegisterScript(_perEnvironment.Script, user);
        }

        /// <summary>
        /// For logged-in users this performs one member lookup per call.
        /// </summary>
        private object User {
            get {
                if(!Security.IsLoggedIn)
                    return _anonymousUser;
                var member = _memberService.Get(Security.LoggedInUser.Token);
                // The Oid key is sent twice, once as a string id and once as the raw oid value,
                // and firstUseDate is the member's creation date in UTC.
                return new {
                    isAnonymous = false, id = member.Oid.Key.ToString(), oid = member.Oid.Key, firstUseDate = member.CreateDateUTC, defaultRoleName = _localizer.Resolve(member.DefaultRoleName), displayName = member.DisplayName, email = member.Email, nickname = member.Nickname, theme = _userSettingsService.Theme
                };
            }
        }
    }
}
