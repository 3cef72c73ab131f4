/*
 * Serves the member pages and JSON endpoints: following and followers, member search and
 * collaborator invitations, access-token grants, password change, user preferences, hovers and
 * summaries, and bulk owner, role and manager assignment. Most actions are thin. They fetch data
 * through IMemberService, the model builder inherited from AssetController or another injected
 * service, put the result in ViewData or JSON, and return. Access-token creation takes two
 * requests: AddApplication generates a token, parks it in the HTTP cache under a random key and
 * redirects with only that key, and AccessTokenClient reads the token once and removes it. The
 * bulk actions take their selected assets from _contextManager.AssetListContext, and each is
 * paired with an EstablishAssetListContext attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Web.Caching;
using System.Web.Mvc;
using ElviRa.Domain;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Models;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Retrieval;
using static ElviRa.Services;
using IUrlHelper = ElviRa.Web.Helpers.IUrlHelper;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Models.Conversations;

namespace ElviRa.Web.Controllers
{
    /// <summary>
    /// Controller for member assets. It builds on AssetController's summary, hover and recovery
    /// plumbing through MemberModelBuilder, which the base class exposes as _modelBuilder.
    /// </summary>
    public class MemberController : AssetController<MemberModelBuilder>
    {
        /// <summary>
        /// Gives access to the logged-in member and to generic Save and Retrieve calls;
        /// ChangePassword and the assign actions persist through it.
        /// </summary>
        private readonly IServices _services;
        private readonly IMemberService _memberService;
        private readonly ExpressionViewModelFactory _viewModelFactory;
        private readonly IUserSettingsService _userSettingsService;
        /// <summary>
        /// Holds the current member, the single asset context, the asset-list selection and Bubble.
        /// The password, assignment and role actions read their inputs from here rather than from
        /// their own parameters.
        /// </summary>
        private readonly IContextManager _contextManager;
        private readonly IUrlHelper _urlHelper;
        /// <summary>
        /// Only IsEmailEnabled is read, as one of the conditions for offering an email invitation
        /// in FindCollaboratingMembersToInvite.
        /// </summary>
        private readonly SmtpConfiguration _smtpConfiguration;
        private readonly IGrantService _grantService;
        private readonly AccessTokenService _accessTokenService;
        private readonly IApplicationService _applicationService;
        private readonly IMetaModel _metaModel;
        private readonly ILocalizer _localizer;
        private readonly IProvideConfigurationData _appConfig;
        /// <summary>
        /// Feature switches. They gate the application-grant and push-notification actions with a
        /// SecurityException, and they decide some of the preference flags shown on the Preferences
        /// pages.
        /// </summary>
        private readonly FeatureToggles _features;
        private readonly IMappingBuilder _query;
        /// <summary>
        /// Source of the save batches that AssignToMe and UnassignToMe fill and execute as one
        /// operation.
        /// </summary>
        private readonly IAssetSaver _assetSaver;

        /// <summary>
        /// Three dependencies go to AssetController. The rest are kept in fields, and _modelBuilder
        /// comes from the base class.
        /// </summary>
        public MemberController(IServices services, IMemberService memberService, ExpressionViewModelFactory viewModelFactory, IUserSettingsService userSettingsService, IContextManager contextManager, IAssetRecoveryService assetRecoveryService, MemberModelBuilder modelBuilder, IDatabase database, IUrlHelper urlHelper, SmtpConfiguration smtpConfiguration, IGrantService grantService, AccessTokenService accessTokenService, IApplicationService applicationService, IMetaModel metaModel, ILocalizer localizer, IProvideConfigurationData provideConfigurationData, FeatureToggles features, IMappingBuilder query, IAssetSaver assetSaver ) : base(assetRecoveryService, modelBuilder, database)
        {
            _memberService = memberService;
            _viewModelFactory = viewModelFactory;
            _userSettingsService = userSettingsService;
            _contextManager = contextManager;
            _services = services;
            _urlHelper = urlHelper;
            _smtpConfiguration = smtpConfiguration;
            _grantService = grantService;
            _accessTokenService = accessTokenService;
            _applicationService = applicationService;
            _metaModel = metaModel;
            _localizer = localizer;
            _appConfig = provideConfigurationData;
            _features = features;
            _query = query;
            _assetSaver = assetSaver;
        }

        /// <summary>
        /// Renders the avatar partial. The image URLs are built with the injected IUrlHelper, not
        /// with the controller's own Url property.
        /// </summary>
        public PartialViewResult Avatar(string image, bool editMode)
        {
            ViewData["memberAvatar"] = new AvatarViewModel(image, editMode).WithImageUrlsBuiltBy(_urlHelper);

            return PartialView("avatar");
        }

        /// <summary>
        /// Returns nothing to the client; success or failure depends entirely on
        /// IMemberService.Follow and on whatever it throws.
        /// </summary>
        [HttpPost]
        public void Follow(string memberOidToken)
        {
            _memberService.Follow(memberOidToken);
        }

        [HttpPost]
        public void Unfollow(string memberOidToken)
        {
            _memberService.Unfollow(memberOidToken);
        }

        /// <summary>
        /// Lists the members the current member follows as JSON. Followers below is the same flow
        /// over the Followers collection instead of Following.
        /// </summary>
        [HttpGet]
        public JsonResult Following()
        {
            var loggedInMember = _memberService.CurrentlyLoggedIn();
            var followingMemberAssets = loggedInMember.Following;
            var loggedInMemberOidToken = loggedInMember.OidToken;
            var avatarSwitchedOn = _memberService.IsAvatarVisibilitySwitchedOn();
            // Resolves the followed member references into full members, then builds the JSON
            // model from those members, the viewer's own token and the site-wide avatar switch.
            var following = _memberService.Get(followingMemberAssets).ConstructModelWith(loggedInMemberOidToken, avatarSwitchedOn);
            return Json(following, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult Followers()
        {
            var loggedInMember = _memberService.CurrentlyLoggedIn();
            var followersMemberAssets = loggedInMember.Followers;
            var loggedInMemberOidToken = loggedInMember.OidToken;
            var avatarSwitchedOn = _memberService.IsAvatarVisibilitySwitchedOn();
            var followers = _memberService.Get(followersMemberAssets).ConstructModelWith(loggedInMemberOidToken, avatarSwitchedOn);
            return Json(followers, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Shows the access-token page for a member. It is reached directly, or by redirect from
        /// AddApplication with a tokenKey query value that points at a freshly generated token.
        /// </summary>
        [EstablishAssetContext("oidToken")]
        [HttpGet]
        [RequiresSelfOrManageMembersPrivilege("oidToken", Order = 1)]
        public ActionResult AccessTokenClient(string oidToken, string tokenKey)
        {
            // With application grants switched off, the page fails with a SecurityException whose
            // message is a localization key, not a normal error view.
            if (!_features.AreApplicationGrantsEnabled)
                throw new SecurityException("Security'Cannot Access'Member Applications");

            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);

            // Revoked grants are dropped once here, so both the public and the personal lists
            // below show only active grants; a grant falls into exactly one list by IsPublic.
            var grants = _grantService.GetGrantsByOwner(oidToken).Where(g => !g.IsRevoked).ToList();
            ViewData["publicGrants"] = grants.Where(g => g.IsPublic).ToList();
            ViewData["personalGrants"] = grants.Where(g => !g.IsPublic).ToList();
            ViewData["publicApplications"] = _applicationService.GetPublicApplications();
            // Reading the token also removes it from the cache. A reload, or a second request with
            // the same tokenKey, therefore shows no token and no name.
            var acccessToken = this.GetTokenFromCache(tokenKey);
            // The grant name is looked up only when a token was found; a missing or expired key
            // leaves both name and token null.
            ViewData["name"] = acccessToken != null ? _grantService.GetGrantByToken(acccessToken).Name : null;
            ViewData["token"] = acccessToken;
            CreateCommonViewData(oidToken, Url.Action("AccessTokenClient", new { oidToken }));
            // currentUrl is whatever CreateCommonViewData stored. The next steps strip a tokenKey
            // parameter from it so the page's own links do not carry the one-time key.
            string loc = (string)ViewData["currentUrl"];
            int index = loc.IndexOfOrdinal("tokenKey");

            // index > 0 also skips a match at position 0, where there would be no separator before
            // it to cut.
            if (index > 0)
            {
                // Cuts at one character before "tokenKey", which removes the separator too. For
                // example, "/m/a?oidToken=X&tokenKey=k" has "tokenKey" at index 16, and
                // Substring(0, 15) leaves "/m/a?oidToken=X".
                ViewData["currentUrl"] = loc.Substring(0, index - 1);
            }

            ViewData["expressAbout"] = false;
            return ViewWithAppropriateLayout("access-token-wizard");
        }

        public ViewResult Page()
        {
            return View();
        }

        /// <summary>
        /// Handles the new-application form. Only the TOKN client type creates anything; any other
        /// client_type just redirects back to the token page.
        /// </summary>
        [EstablishAssetContext("oidToken")]
        [HttpPost]
        [RequiresSelfOrManageMembersPrivilege("oidToken", Order = 1)]
        public ActionResult AddApplication(string oidToken, ClientRegistrationFormModel formdata)
        {
            if (!_features.AreApplicationGrantsEnabled)
                throw new SecurityException("Security'Cannot Access'Member Applications");

            // client_type is compared with the enum member's name as a string, so the form must
            // post that exact text.
            if (formdata.client_type == Categories.TOKN.ToString())
            {
                var accessToken = _accessTokenService.GenerateToken();
                // A public choice reuses an existing application's oid token from the form and
                // creates no application. A personal choice creates a new application owned by
                // this member, named and described from the form.
                var newApplicationOid = formdata.ispublic
                    ? formdata.public_application_oidtoken
                    : _applicationService.CreateApplication(formdata.client_name, formdata.description, oidToken,
                        formdata.ispublic);

                // The grant ties the application, the category, the generated token and the owning
                // member together; the token itself is never placed in the URL.
                _grantService.CreateGrant(newApplicationOid, Categories.TOKN.ToString(), accessToken, oidToken);
                // Only the random cache key goes into the redirect. AccessTokenClient turns it
                // back into the token within the cache lifetime set in SetTokenToCache.
                return RedirectToAction("AccessTokenClient", new { oidToken, tokenKey = SetTokenToCache(accessToken) });
            }

            return RedirectToAction("AccessTokenClient", new { oidToken });
        }

        /// <summary>
        /// Parks a token in the ASP.NET cache and returns the key to it.
        /// </summary>
        private string SetTokenToCache(string accessToken)
        {
            // A new GUID per call, so keys never collide and cannot be derived from the token.
            var tokenKey = Guid.NewGuid().ToString();
            // One-minute sliding expiration and no absolute expiration: if the redirect is not
            // followed within a minute of idle time, the entry is gone and the page shows no
            // token.
            HttpContext.Cache.Add(tokenKey, accessToken, null, Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(1), CacheItemPriority.Normal, null);
            return tokenKey;
        }

        /// <summary>
        /// Takes a token out of the cache by key. A null key returns null without touching the
        /// cache, and an expired or unknown key also yields null because the cast of a missing
        /// entry is null.
        /// </summary>
        private string GetTokenFromCache(string tokenKey)
        {
            if(tokenKey == null)
            {
                return null;
            }

            var accessToken = (string)HttpContext.Cache[tokenKey];
            // Removal after reading makes the key single-use.
            HttpContext.Cache.Remove(tokenKey);
            return accessToken;
        }

        /// <summary>
        /// Revokes one grant and sends the browser back to that member's token page; the member
        /// token is used only to build the redirect.
        /// </summary>
        [HttpPost]
        public ActionResult RevokeV1Grant(string grantOidToken, string memberOidToken)
        {
            _grantService.RevokeGrant(grantOidToken);

            return RedirectToAction("AccessTokenClient", new { oidToken = memberOidToken });
        }
        
        /// <summary>
        /// Shows the push-notification settings page, guarded by its feature switch the same way
        /// AccessTokenClient is; selectedUrl is not read here.
        /// </summary>
        [HttpGet]
        public ActionResult NotificationConfiguration(string oidToken, string selectedUrl)
        {
            if (!_features.ArePushNotificationsEnabled)
                throw new SecurityException("Message'Feature'Unavailable'PushNotification");

            ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
            // The view receives the fixed string "slack" as its notification configuration;
            // nothing here reads it from storage.
            ViewData["notificationConfigurations"] = "slack";

            CreateCommonViewData(oidToken, Url.Action("NotificationConfiguration", new { oidToken }));
            return ViewWithAppropriateLayout("notificationConfiguration");
        }

        /// <summary>
        /// Member search for following. Results are built against the logged-in token from
        /// _services, in contrast to FindMembersToFollow, which wraps each result in
        /// FollowedMemberViewModel.
        /// </summary>
        public JsonResult Find(string q)
        {
            var loggedIn = _services.LoggedIn;
            var members = _memberService.FindMembersToFollow<Models.Member>(q);
            var constructedMembers = members.ConstructModelWith(loggedIn.Token, _memberService.IsAvatarVisibilitySwitchedOn());
            return Json(constructedMembers, JsonRequestBehavior.AllowGet);
        }

        public JsonResult FindMembersToFollow(string q)
        {
            var avatarEnabled = _memberService.IsAvatarVisibilitySwitchedOn();
            var maybeMembers = _memberService.FindMembersToFollow<FollowableMember>(q).Select(m => new FollowedMemberViewModel(m, avatarEnabled));
            return Json(maybeMembers, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Search for members to invite into a collaboration. It can append one extra "invite by
        /// email" entry when the query itself is a new email address.
        /// </summary>
        public JsonResult FindCollaboratingMembersToInvite(string q)
        {
            // q must be non-null, because Trim is called on it directly; the trimmed text is used
            // for both the member search and the email check.
            var unencodedQuery = q.Trim();
            var avatarEnabled = _memberService.IsAvatarVisibilitySwitchedOn();
            // Typed as IEnumerable<object> so the member entries and the different invite-by-email
            // entry can share one sequence; the Select runs lazily, during JSON serialization.
            IEnumerable<object> members = _memberService.FindCollaboratingMembers<PotentialSpaceFollower>(unencodedQuery)
                .Select(member => new AddExistingMemberAsFollower(member, avatarEnabled));
            var loggedInMember = _memberService.CurrentlyLoggedIn<InvitingMember>();

            var email = new EmailAddress(unencodedQuery);
            if (email.IsValid()
                && !_memberService.MemberWithEmailAddressExists(unencodedQuery)
                && !loggedInMember.IsCollaborator
                && "GuestCollaborators".IsFeatureVisible()
                && _smtpConfiguration.IsEmailEnabled
                )
                members = members.Concat(new object[] {new InviteEmailAddressAsCollaborator(unencodedQuery, avatarEnabled)});

            return Json(members, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Describes how the logged-in member relates to another member, built by the view-model
        /// factory from the viewer's token, the other member and the avatar switch.
        /// </summary>
        [HttpGet]
        public JsonResult Relationship(string memberOid)
        {
            var loggedIn = _services.LoggedIn;
            var member = _memberService.Get(memberOid);
            var memberRelationship = _viewModelFactory.MemberRelationship(loggedIn.Token, member, _memberService.IsAvatarVisibilitySwitchedOn());
            return Json(memberRelationship, JsonRequestBehavior.AllowGet);
        }

        [HttpGet]
        public JsonResult Details(string memberOid)
        {
            var member = _memberService.Get(memberOid);
            var memberViewModel = _viewModelFactory.Member(member);
            return Json(memberViewModel, JsonRequestBehavior.AllowGet);
        }

        /// <summary>
        /// Renders the change-password form with its validation and button texts resolved
        /// server-side.
        /// </summary>
        public ViewResult Password()
        {

            ViewData["passRequired"] = _localizer.Resolve("Validation'Required'Password");
            ViewData["passRequiredConfirm"] = _localizer.Resolve("Validation'Required'Confirmation");
            ViewData["FormTitle"] = _localizer.Resolve("ChangePassword'Label");
            ViewData["SaveText"] = _localizer.Resolve("Button'Save");
            ViewData["CancelText"] = _localizer.Resolve("Button'Cancel");

            return View();
        }

        /// <summary>
        /// Saves a new password for the member in the member context. The anti-forgery token is
        /// required because this is a state-changing POST made from a page.
        /// </summary>
        [HttpPost]
        [ValidateAntiForgeryToken]
        public JsonResult ChangePassword(string password, string passwordconfirmation)
        {
            var token = _contextManager.MemberContext;
            // A StandardAsset built from the context token carries only the attribute set below,
            // so the save writes just Password.
            var asset = new StandardAsset(token);
            asset.SetAttributeValue(token.AssetType.GetAttributeDefinition("Password"), password);

            _services.Save(asset);
            // An empty JSON object signals success; failures surface as exceptions from Save.
            return Json(new { });
        }

        /// <summary>
        /// Full preferences page. The view gets the current settings, the save URL, every label it
        /// needs, and a flag per preference saying whether to show it.
        /// </summary>
        public ViewResult Preferences()
        {
            // The preferences model comes from the service locator, not from a constructor
            // dependency.
            ViewData["preferences"] = Locator.Resolve<PreferencesViewModel>();

            ViewData["urls"] = new Dictionary<string, string>
                                   {
                                       {"postUrl", _urlHelper.Action("SavePreferences", "member")}
                                   };
            
            // Each key maps to its localized text. ToDictionary throws if a key is listed twice,
            // so new keys added here must be unique.
            ViewData["localizations"] = new[]{ "MemberPreferences'NavigationSettings", "MemberPreferences'SuperSearchEnabled", "MemberPreferences'SuperSearchEnabled'HelpText", "MemberPreferences'EmailSettings", "MemberPreferences'NotificationSettings",
                "MemberPreferences'ReportSettings", "MemberPreferences'ThemeSettings", "MemberPreferences'FontSettings", "MemberPreferences'MiscellaneousSettings",
                "MemberPreferences'Settings'RequiresPageReload", "MemberPreferences'ShowSubmenu", "MemberPreferences'ShowProjectPath", "MemberPreferences'NotifyViaEmail", "MemberPreferences'SendConversationEmails", "MemberPreferences'NotificationIcon", 
                "MemberPreferences'Toaster", "MemberPreferences'ShowWeekends", "MemberPreferences'ByCount", "MemberPreferences'UseDarkTheme", "MemberPreferences'FontFamily", "MemberPreferences'FontSize", 
                "MemberPreferences'ShowSubmenu'HelpText", "MemberPreferences'ShowProjectPath'HelpText", "MemberPreferences'NotifyViaEmail'HelpText", "MemberPreferences'SendConversationEmails'HelpText", "MemberPreferences'NotificationIcon'HelpText", 
                "MemberPreferences'Toaster'HelpText", "MemberPreferences'ShowWeekends'HelpText", "MemberPreferences'ByCount'HelpText", "MemberPreferences'UseDarkTheme'HelpText", "MemberPreferences'FontFamily'HelpText", "MemberPreferences'FontSize'HelpText",
                "MemberPreferences'UseClassicEpicTree", "MemberPreferences'UseClassicEpicTree'HelpText", "MemberPreferences'UseClassicEpicTree'WarningText", "MemberPreferences'AIMEnabled", "MemberPreferences'AIMEnabled'HelpText",
                "MemberPreferences'AIMEnabled'DocumentationUrl", "MemberPreferences'AIMEnabled'DocumentationLink", "MemberPreferences'AIMEnabled'WarningText", "MemberPreferences'AIMEnabled'Tooltip"}.ToDictionary(
                    k => k,
                    k => _localizer.Resolve(k));
            // Keys are preference names as the view knows them. Email-related entries and FontSize
            // follow feature switches, and AIMEnabled follows whether the "AI" feature is visible.
            ViewData["IsPreferenceEnabledByName"] = new Dictionary<string, bool>
                                        {
                                            {"NotificationIcon", true},
                                            {"SendConversationEmails", _features.IsEmailConfigurationEnabled},
                                            {"Toaster", true},
                                            {"ShowWeekends", true},
                                            {"ByCount", true},
                                            {"NotifyViaEmail", _features.IsEmailConfigurationEnabled},
                                            {"ShowProjectPath", true},
                                            {"ShowSubmenu", true},
                                            {"Theme", true},
                                            {"FontFamily", true},
                                            {"FontSize", _features.IsFontSizeSelectionEnabled},
                                            {"UseClassicEpicTree", false}, // the Portfolio and PPM editions it was limited to do not exist
                                            {"AIMEnabled", "AI".IsFeatureVisible()}
                                        };
            
            // The value from the license manager's configuration, under the Highcharts library URL
            // key, is what gets passed to View.
            return View(LicensingSettings.LicenseManager.GetConfigurationValue(ConfigurationKey.HighchartsLibraryUrl));
        }

        /// <summary>
        /// Returns the same preferences model that the Preferences page embeds, as JSON.
        /// </summary>
        [HttpGet]
        public JsonResult RawPreferences()
        {
            var rawPreferences = Locator.Resolve<PreferencesViewModel>();
            return Json(rawPreferences);
        }

        /// <summary>
        /// Reduced preferences page. The flags here are constants, not feature switches: only
        /// ShowWeekends, ByCount and ShowSubmenu are shown.
        /// </summary>
        public ViewResult PreferencesLite()
        {
            ViewData["preferences"] = Locator.Resolve<PreferencesViewModel>();

            ViewData["urls"] = new Dictionary<string, string>
                                   {
                                       {"postUrl", _urlHelper.Action("SavePreferences", "member")}
                                   };

            // Same lookup scheme as Preferences but with fewer keys; the super-search and AIM
            // texts are left out.
            ViewData["localizations"] = new[]{ "MemberPreferences'NavigationSettings", "MemberPreferences'EmailSettings", "MemberPreferences'NotificationSettings",
                "MemberPreferences'ReportSettings", "MemberPreferences'ThemeSettings", "MemberPreferences'FontSettings",
                "MemberPreferences'Settings'RequiresPageReload", "MemberPreferences'ShowSubmenu", "MemberPreferences'ShowProjectPath", "MemberPreferences'NotifyViaEmail", "MemberPreferences'SendConversationEmails", "MemberPreferences'NotificationIcon",
                "MemberPreferences'Toaster", "MemberPreferences'ShowWeekends", "MemberPreferences'ByCount", "MemberPreferences'UseDarkTheme", "MemberPreferences'FontFamily", "MemberPreferences'FontSize",
                "MemberPreferences'ShowSubmenu'HelpText", "MemberPreferences'ShowProjectPath'HelpText", "MemberPreferences'NotifyViaEmail'HelpText", "MemberPreferences'SendConversationEmails'HelpText", "MemberPreferences'NotificationIcon'HelpText",
                "MemberPreferences'Toaster'HelpText", "MemberPreferences'ShowWeekends'HelpText", "MemberPreferences'ByCount'HelpText", "MemberPreferences'UseDarkTheme'HelpText", "MemberPreferences'FontFamily'HelpText", "MemberPreferences'FontSize'HelpText"}.ToDictionary(
                    k => k,
                    k => _localizer.Resolve(k));
            ViewData["IsPreferenceEnabledByName"] = new Dictionary<string, bool>
            {
                                            {"NotificationIcon", false},
                                            {"SendConversationEmails", false},
                                            {"Toaster", false},
                                            {"ShowWeekends", true},
                                            {"ByCount", true},
                                            {"NotifyViaEmail", false},
                                            {"ShowProjectPath", false},
                                            {"ShowSubmenu", true},
                                            {"Theme", false},
                                            {"FontFamily", false},
                                            {"FontSize", false},
                                            {"UseClassicEpicTree", false}
                                        };

            return View("preferences-lite");
        }

        /// <summary>
        /// Preferences for collaborators use their own view model and show only conversation emails
        /// (when enabled), theme and font family.
        /// </summary>
        public ViewResult CollaboratorPreferences()
        {
            ViewData["preferences"] = Locator.Resolve<CollaboratorPreferencesViewModel>();

            ViewData["urls"] = new Dictionary<string, string>
                                   {
                                       {"postUrl", _urlHelper.Action("SavePreferences", "member")}
                                   };
            
            ViewData["IsPreferenceEnabledByName"] = new Dictionary<string, bool>
                                        {
                                            {"NotificationIcon", false},
                                            {"SendConversationEmails", _features.IsEmailConfigurationEnabled},
                                            {"Toaster", false},
                                            {"ShowWeekends", false},
                                            {"ByCount", false},
                                            {"NotifyViaEmail", false},
                                            {"ShowProjectPath", false},
                                            {"ShowSubmenu", false},
                                            {"Theme", true},
                                            {"FontFamily", true},
                                            {"FontSize", false},
                                            {"UseClassicEpicTree", false}
                                        };
            
            // Only the labels for the collaborator page's sections are resolved.
            ViewData["localizations"] = new[]{ "MemberPreferences'EmailSettings", "MemberPreferences'ThemeSettings", "MemberPreferences'FontSettings", "MemberPreferences'SendConversationEmails", "MemberPreferences'UseDarkTheme", "MemberPreferences'FontFamily", "MemberPreferences'FontSize", "MemberPreferences'SendConversationEmails'HelpText", "MemberPreferences'UseDarkTheme'HelpText", "MemberPreferences'FontFamily'HelpText", "MemberPreferences'FontSize'HelpText"}.ToDictionary(
                    k => k,
                    k => _localizer.Resolve(k));

            return View("collaborator-preferences");
        }
        
        /// <summary>
        /// Shared save endpoint for all three preference pages. It is a partial update: each
        /// setting changes only when its value was posted, so the lite and collaborator pages can
        /// post a subset.
        /// </summary>
        [HttpPost]
        public EmptyResult SavePreferences(PreferenceSettings preferences)
        {
            // A null nullable bool means "not sent" and leaves the stored setting unchanged; an
            // explicit false still turns the setting off.
            if(preferences.NotificationIcon != null)
                _userSettingsService.NotificationIconEnabled = preferences.NotificationIcon.Value;
            if (preferences.Toaster != null)
                _userSettingsService.ToasterEnabled = preferences.Toaster.Value;
            if (preferences.ShowWeekends != null)
                _userSettingsService.ShowWeekends = preferences.ShowWeekends.Value;
            if (preferences.ByCount != null)
                _userSettingsService.ByCount = preferences.ByCount.Value;
            if (preferences.NotifyViaEmail != null)
                _userSettingsService.NotifyViaEmail = preferences.NotifyViaEmail.Value;
            if (preferences.SendConversationEmails != null)
                _userSettingsService.SendConversationEmails = preferences.SendConversationEmails.Value;
            if (preferences.ShowProjectPath != null)
                _userSettingsService.IsProjectPathShown = preferences.ShowProjectPath.Value;
            if (preferences.UseDarkTheme != null)
                _userSettingsService.UseDarkTheme = preferences.UseDarkTheme.Value;
            if (preferences.SuperSearchEnabled != null)
                _userSettingsService.SuperSearchEnabled = preferences.SuperSearchEnabled.Value;
            if (preferences.AIMEnabled != null)
                _userSettingsService.AIMEnabled = preferences.AIMEnabled.Value;
            if (preferences.ShowSubmenu != null)
                _userSettingsService.ShowSubmenu = preferences.ShowSubmenu.Value;
            if (preferences.UseClassicEpicTree != null)
                _userSettingsService.UseClassicEpicTree = preferences.UseClassicEpicTree.Value;
            // Strings use IsNullOrEmpty, so an empty FontFamily or FontSize is ignored and these
            // settings can never be cleared to empty through this endpoint.
            if (!string.IsNullOrEmpty(preferences.FontFamily))
                _userSettingsService.FontFamily = preferences.FontFamily;
            if (!string.IsNullOrEmpty(preferences.FontSize))
                _userSettingsService.FontSize = preferences.FontSize;
            // When present, the experimental-features model replaces the stored one as a whole.
            if (preferences.ExperimentalFeatures != null)
                _userSettingsService.ExperimentalFeatures = preferences.ExperimentalFeatures;

            return new EmptyResult();
        }
        /// <summary>
        /// Member hover card, with following hidden whenever conversations are not visible.
        /// </summary>
        [HttpGet]
        public override ActionResult Hover(string oid)
        {
            var conversationsVisible = Global.Visibility.IsVisible(_metaModel.GetAssetType("Conversation"));
            // The cast assumes the member model builder returns a MemberHoverViewModel; anything
            // else throws InvalidCastException.
            var memberHover = ((MemberHoverViewModel)_modelBuilder.Hover(oid));

            // AND-ing keeps a false from the builder. For example, CanFollow=true becomes false
            // when conversations are invisible, while CanFollow=false stays false either way.
            memberHover.CanFollow &= conversationsVisible;
            memberHover.CanUnfollow &= conversationsVisible;
            ViewData["assetHover"] = memberHover;

            return PartialView();
        }
        /// <summary>
        /// Lists the followers of the given asset as participant models for JSON.
        /// </summary>
        [HttpGet]
        public JsonResult FollowersOf(string oid)
        {
            var followers = _memberService.GetFollowersOf(oid);
            return Json(followers.Select(participant => new ParticipantViewModel(participant)), JsonRequestBehavior.AllowGet);
        }
        /// <summary>
        /// Adds the conversations flag before the base summary renders.
        /// </summary>
        [HttpGet]
        public override ActionResult RenderSummary(string oidToken)
        {
            var hideConversations = _memberService.ConversationsHidden();
            var conversationsVisible = Global.Visibility.IsVisible(_metaModel.GetAssetType("Conversation"));
            // The flag is false only when conversations are visible and not hidden for the member.
            // Visible and not hidden gives false; invisible, or hidden, gives true.
            ViewData["hideConversations"] = !(conversationsVisible && !hideConversations);

            return base.RenderSummary(oidToken);
        }

        #region MoveToAssetModal
        /// <summary>
        /// Opens the assign-owners dialog for selected work items. A model marked
        /// IsActionUnavailable switches to the "unavailable" view instead of the lookup.
        /// </summary>
        [EstablishAssetListContext("AssetListContext")]
        public ActionResult AssignWorkitemToOwnersDialog()
        {
            var viewModel = _modelBuilder.AssignOrUnassignToOwners(_contextManager.AssetListContext, "Workitem", true);
            var view = viewModel.IsActionUnavailable
                           ? "moveToMeUnavailable"
                           : "moveToMeWithAssetLookup";
            return View(view, viewModel);
        }

        [EstablishAssetListContext("AssetListContext")]
        public ActionResult UnassignWorkitemToOwnersDialog()
        {
            var viewModel = _modelBuilder.AssignOrUnassignToOwners(_contextManager.AssetListContext, "Workitem", false);
            var view = viewModel.IsActionUnavailable
                           ? "moveToMeUnavailable"
                           : "moveToMeWithAssetLookup";
            return View(view, viewModel);
        }

        /// <summary>
        /// Request and Issue dialogs always use the lookup view and do not check
        /// IsActionUnavailable.
        /// </summary>
        [EstablishAssetListContext("AssetListContext")]
        public ActionResult AssignRequestToOwnerDialog()
        {
            var viewModel = _modelBuilder.AssignOrUnassignToOwners(_contextManager.AssetListContext, "Request", true);
            return View("moveToMeWithAssetLookup", viewModel);
        }

        [EstablishAssetListContext("AssetListContext")]
        public ActionResult UnassignRequestToOwnerDialog()
        {
            var viewModel = _modelBuilder.AssignOrUnassignToOwners(_contextManager.AssetListContext, "Request", false);
            return View("moveToMeWithAssetLookup", viewModel);
        }

        [EstablishAssetListContext("AssetListContext")]
        public ActionResult AssignIssueToOwnerDialog()
        {
            var viewModel = _modelBuilder.AssignOrUnassignToOwners(_contextManager.AssetListContext, "Issue", true);
            return View("moveToMeWithAssetLookup", viewModel);
        }

        [EstablishAssetListContext("AssetListContext")]
        public ActionResult UnassignIssueToOwnerDialog()
        {
            var viewModel = _modelBuilder.AssignOrUnassignToOwners(_contextManager.AssetListContext, "Issue", false);
            return View("moveToMeWithAssetLookup", viewModel);
        }

        /// <summary>
        /// Adds the posted owner or owners to every selected asset of one type, saving all changes
        /// in one batch.
        /// </summary>
        [HttpPost]
        [EstablishAssetListContext("AssetListContext")]
        public ActionResult AssignToMe(string targetAssetListContext)
        {
            // The asset type comes from the raw request parameters, not from a bound argument.
            var assetTypeToken = Request.Params["AssetTypeToken"];
            var assetType = assetTypeToken.ToAssetType();
            // The selection may mix types; only assets of the posted type are kept.
            var selectedAssets = _contextManager.AssetListContext.Where(oid => oid.AssetType.Is(assetType)).ToList();
            var query = new Query2(assetType);
            // The filter limits the update to the selected IDs that are not read-only and not
            // closed. Selected assets that fail this are skipped without any error.
            query.Filter2.FromToken("ID=$TargetAssets;IsReadOnly='False';AssetState!='Closed'", assetType);
            query.FilterContext.Add("$TargetAssets", selectedAssets);
            var assetList = _services.Retrieve(query).Assets;
            // The batch is labelled with the localized text for this action.
            var batch = _assetSaver.SaveBatch(SaveReason.SaveAsset, _localizer.Resolve("Link'AssignToOwners"));
            // Work items have a multi-valued Owners attribute; Request and Issue have a single
            // Owner. Any other type matches no case, so the batch runs with nothing in it.
            switch (assetType.Token)
            {
                case "Workitem":
                    foreach (var asset in assetList)
                    {
                        // targetAssetListContext is split on commas, so "A,B" adds two owners to
                        // each work item.
                        asset.AddAttributeValues(assetType.GetAttributeDefinition("Owners"), targetAssetListContext.Split(','));
                        batch.SaveAsset(asset);
                    }
                    break;
                case "Request":
                case "Issue":
                    foreach (var asset in assetList)
                    {
                        // For Request and Issue the whole target string is the owner value, so
                        // exactly one owner is expected.
                        asset.SetAttributeValue(assetType.GetAttributeDefinition("Owner"), targetAssetListContext);
                        batch.SaveAsset(asset);
                    }
                    break;
            }
            // Nothing is written until Execute, which sends all queued assets together.
            batch.Execute();
            return new EmptyResult();
        }

        /// <summary>
        /// Reverses AssignToMe for the same asset types, under the same read-only and closed
        /// filter.
        /// </summary>
        [HttpPost]
        [EstablishAssetListContext("AssetListContext")]
        public ActionResult UnassignToMe(string targetAssetListContext)
        {
            var assetTypeToken = Request.Params["AssetTypeToken"];
            var assetType = assetTypeToken.ToAssetType();
            var selectedAssets = _contextManager.AssetListContext.Where(oid => oid.AssetType.Is(assetType)).ToList();
            var query = new Query2(assetType);
            query.Filter2.FromToken("ID=$TargetAssets;IsReadOnly='False';AssetState!='Closed'", assetType);
            // For Request and Issue, only assets whose current Owner equals the target are
            // retrieved, so clearing never removes somebody else's ownership.
            if (assetType.Is("Request".ToAssetType()) || assetType.Is("Issue".ToAssetType()))
            {
                query.Filter2.AddOperatorTerm(OpType.Equal, true, assetType.GetAttributeDefinition("Owner"), targetAssetListContext.ToOid());
            }
            query.FilterContext.Add("$TargetAssets", selectedAssets);
            var assetList = _services.Retrieve(query).Assets;
            var batch = _assetSaver.SaveBatch(SaveReason.SaveAsset, _localizer.Resolve("Link'UnassignOwners"));
            // This switch compares the raw request value rather than assetType.Token as AssignToMe
            // does, so the posted text itself must read "Workitem", "Request" or "Issue".
            switch (assetTypeToken)
            {
                case "Workitem":
                    foreach (var asset in assetList)
                    {
                        // Removes each comma-separated owner from Owners and leaves any other
                        // owners in place.
                        asset.RemoveAttributeValues(assetType.GetAttributeDefinition("Owners"), targetAssetListContext.Split(','));
                        batch.SaveAsset(asset);
                    }
                    break;
                case "Request":
                case "Issue":
                    foreach (var asset in assetList)
                    {
                        // Clears the single owner by setting it to Oid.Null.
                        asset.SetAttributeValue(assetType.GetAttributeDefinition("Owner"), Oid.Null);
                        batch.SaveAsset(asset);
                    }
                    break;
            }
            batch.Execute();
            return new EmptyResult();
        }

        /// <summary>
        /// Opens the default-role dialog for the selected members, with a drop-down instead of an
        /// asset lookup.
        /// </summary>
        [EstablishAssetListContext("AssetListContext")]
        public ActionResult AssignDefaultRoleDialog()
        {
            var viewModel = _modelBuilder.AssignDefaultRoleToMembers(_contextManager.AssetListContext);
            var view = viewModel.IsActionUnavailable
                           ? "moveToMeUnavailable"
                           : "moveToMeWithDropDown";
            return View(view, viewModel);
        }

        /// <summary>
        /// Sets the chosen default role on every selected member. The role is read from
        /// _contextManager.AssetContext, and the assetContext argument is not read in the method
        /// body.
        /// </summary>
        [HttpPost]
        [RequiresPrivilege("ManageMembers", Order = 1)]
        [EstablishAssetListContext("assetListContext")]
        [EstablishAssetContext("assetContext")]
        public ActionResult AssignDefaultRole(string assetContext)
        {
            _memberService.AssignDefaultRole(_contextManager.AssetListContext, _contextManager.AssetContext);
            return new EmptyResult();
        }

        /// <summary>
        /// Opens the assign-manager dialog, using the same unavailable-or-lookup choice as the
        /// work-item dialogs.
        /// </summary>
        [EstablishAssetListContext("AssetListContext")]
        public ActionResult AssignManagerDialog()
        {
            var viewModel = _modelBuilder.AssignManager(_contextManager.AssetListContext);
            var view = viewModel.IsActionUnavailable
                           ? "moveToMeUnavailable"
                           : "moveToMeWithAssetLookup";
            return View(view, viewModel);
        }

        /// <summary>
        /// Requires ManageMembers; it assigns the manager held in _contextManager.AssetContext to
        /// the selected members.
        /// </summary>
        [HttpPost]
        [RequiresPrivilege("ManageMembers", Order = 1)]
        [EstablishAssetListContext("assetListContext")]
        [EstablishAssetContext("targetAssetContext")]
        public ActionResult AssignManager(string targetAssetContext)
        {
            _memberService.AssignManager(_contextManager.AssetListContext, _contextManager.AssetContext);
            return new EmptyResult();
        }

        /// <summary>
        /// Opens the project-role dialog for the selected members.
        /// </summary>
        [EstablishAssetListContext("AssetListContext")]
        public ActionResult AssignProjectRoleDialog()
        {
            var viewModel = _modelBuilder.AssignProjectRoleToMembers(_contextManager.AssetListContext);
            var view = viewModel.IsActionUnavailable
                           ? "moveToMeUnavailable"
                           : "moveToMeWithDropDown";
            return View(view, viewModel);
        }

        [HttpPost]
        [RequiresPrivilege("ManageMembers", Order = 1)]
        [EstablishAssetListContext("assetListContext")]
        [EstablishAssetContext("assetContext")]
        public ActionResult AssignProjectRole(string assetContext)
        {
            // The first element of the context manager's Bubble is passed along with the selection
            // and the chosen role.
            _memberService.AssignProjectRoleToMembers(_contextManager.AssetListContext, _contextManager.Bubble[0], _contextManager.AssetContext);
            return new EmptyResult();
        }
        #endregion
        /// <summary>
        /// Binding target for SavePreferences. Every field is nullable, so a missing form value
        /// stays null and SavePreferences leaves that setting untouched.
        /// </summary>
        public class PreferenceSettings
        {
            public bool? NotificationIcon { get; set; }
            public bool? SendConversationEmails { get; set; }
            public bool? Toaster { get; set; }
            public bool? ShowWeekends { get; set; }
            public bool? ByCount { get; set; }
            public bool? NotifyViaEmail { get; set; }
            public bool? ShowProjectPath { get; set; }
            public bool? UseDarkTheme { get; set; }
            public bool? SuperSearchEnabled { get; set; }
            public bool? AIMEnabled { get; set; }
            public bool? ShowSubmenu { get; set; }
            public bool? UseClassicEpicTree { get; set; }
            /// <summary>
            /// Stored as a whole object when non-null; SavePreferences does not merge it field by
            /// field.
            /// </summary>
            public ExperimentalFeaturesModel ExperimentalFeatures { get; set; }
            /// <summary>
            /// Font settings are plain strings. An empty string counts as "not sent", the same as
            /// null.
            /// </summary>
            public string FontFamily { get; set; }
            public string FontSize { get; set; }
        }
    }
}
