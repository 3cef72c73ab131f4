/*
 * Reads and writes a user's interface preferences. Most values live on one
 * UserSettingsCustomization entity in the user entity space, loaded on first use by a fixed
 * customization id and created if absent. ShowWeekends and ByCount are stored as strings through
 * filter resolvers, and the two notification flags are attributes of the current member asset.
 * Nullable stored flags become booleans with per-property defaults. The recent navigation filter
 * list keeps equal filters unique and is capped, and entities that drop out of it are deleted so
 * the entity space matches the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using ElviRa.EntityStorage;
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Filters;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Util;
using ElviRa.Web.Models;

namespace ElviRa.Web.DomainServices
{
    public class UserSettingsService : IUserSettingsService
    {
        private const string THEME_DARK = "dark";
        private const string THEME_LIGHT = "light";

        /// <summary>
        /// Cap on the recent filter list; RemoveOldestFilterIfMaxFiltersExist shows how the cap is
        /// reached.
        /// </summary>
        private const int MAXIMUM_FILTERS = 11;

        private readonly IEntitySpace _userEntitySpace;
        private readonly IFilterMeta _filterMeta;
        private readonly IContextManager _contextManager;
        private readonly IDataRetriever _dataRetriever;
        /// <summary>
        /// Cached on first access through UserSettings, so the entity is loaded at most once per
        /// service instance.
        /// </summary>
        private UserSettingsCustomization _userSettings;
        private readonly string _userSettingsId;
        private readonly IFontService _fontService;

        public UserSettingsService(IEntitySpaceManager entitySpaceManager, IUIFactory uiFactory, IFilterMeta filterMeta, IContextManager contextManager, IDataRetriever dataRetriever, IFontService fontService)
        {
            _userEntitySpace = entitySpaceManager.GetUserEntitySpace();
            _filterMeta = filterMeta;
            _contextManager = contextManager;
            _dataRetriever = dataRetriever;
            _userSettingsId = uiFactory.UserSettingsCustomizationId;
            _fontService = fontService;
        }

        /// <summary>
        /// An unset value reads as collapsed. Defaults differ per property: the notification icon
        /// defaults to on and the toaster to off.
        /// </summary>
        public bool IsSidebarCollapsed => UserSettings.IsSidebarCollapsed ?? true;

        public bool IsProjectPathShown
        {
            get => UserSettings.ShowProjectPath ?? false;
            set => UserSettings.ShowProjectPath = value;
        }

        public bool NotificationIconEnabled
        {
            get => UserSettings.NotificationIconEnabled ?? true;
            set => UserSettings.NotificationIconEnabled = value;
        }

        public bool ToasterEnabled
        {
            get => UserSettings.ToasterEnabled ?? false;
            set => UserSettings.ToasterEnabled = value;
        }

        public bool UseDarkTheme
        {
            // A missing flag reads as false.
            get => UserSettings != null && UserSettings.UseDarkTheme.GetValueOrDefault();
            set => UserSettings.UseDarkTheme = value;
        }

        public bool SuperSearchEnabled
        {
            // Unlike the dark theme, SuperSearch reads as on when unset.
            get => UserSettings != null && (UserSettings.SuperSearchEnabled ?? true);
            set => UserSettings.SuperSearchEnabled = value;
        }

        public bool AIMEnabled
        {
            get => UserSettings != null && UserSettings.AIMEnabled.GetValueOrDefault();
            set => UserSettings.AIMEnabled = value;
        }

        public ExperimentalFeaturesModel ExperimentalFeatures
        {
            get
            {
                // Without stored JSON, every feature has the model's default values.
                if (UserSettings?.ExperimentalFeatures == null)
                {
                    return new ExperimentalFeaturesModel();
                }

                ExperimentalFeaturesModel savedFeatures = JsonConvert.DeserializeObject<ExperimentalFeaturesModel>(UserSettings.ExperimentalFeatures);

                // For every public property, each cast to Feature, the forceDisable flag is copied
                // from a fresh default model over the saved one. Stored JSON therefore cannot
                // change forceDisable, while the other saved fields are kept.
                PropertyInfo[] properties = typeof(ExperimentalFeaturesModel).GetProperties();

                ExperimentalFeaturesModel defaults = new ExperimentalFeaturesModel();

                foreach (PropertyInfo property in properties)
                {
                    Feature defaultFeature = (Feature)property.GetValue(defaults);
                    Feature savedFeature = (Feature)property.GetValue(savedFeatures);
                    savedFeature.forceDisable = defaultFeature.forceDisable;
                }

                return savedFeatures;
            }

            // The whole model is stored as one JSON string, forceDisable included, although the
            // getter overrides that flag on read.
            set => UserSettings.ExperimentalFeatures = JsonConvert.SerializeObject(value);
        }

        public bool ShowSubmenu
        {
            get => UserSettings != null && UserSettings.ShowSubmenu.GetValueOrDefault();
            set => UserSettings.ShowSubmenu = value;
        }

        public bool ShowWeekends
        {
            get
            {
                // The resolver stores text, and anything bool.TryParse rejects, null included,
                // reads as false.
                var result = bool.TryParse(_filterMeta.GetResolver("ShowWeekends").LoadCurrentValue(), out var showWeekends);
                return showWeekends;
            }
            // Writes "True" or "False", as produced by bool.ToString.
            set => _filterMeta.GetResolver("ShowWeekends").SaveValue(value.ToString());
        }

        public bool ByCount
        {
            get
            {
                var result = bool.TryParse(_filterMeta.GetResolver("ByCount").LoadCurrentValue(), out var byCount);
                return byCount;
            }
            set => _filterMeta.GetResolver("ByCount").SaveValue(value.ToString());
        }

        public bool NotifyViaEmail
        {
            get => GetMetaBooleanAttribute("NotifyViaEmail");
            set => SetMetaBooleanAttribute("NotifyViaEmail", value);
        }

        public bool SendConversationEmails
        {
            get => GetMetaBooleanAttribute("SendConversationEmails");
            set => SetMetaBooleanAttribute("SendConversationEmails", value);
        }

        private void SetMetaBooleanAttribute(string attributeName, bool value)
        {
            var memberOid = _contextManager.MemberContext;
            // A fresh asset for the current member carries only this attribute, so the save writes
            // just this one value.
            var memberAsset = new StandardAsset(memberOid);
            memberAsset.SetAttributeValue(memberOid.AssetType.GetAttributeDefinition(attributeName), value);
            Global.Services.Save(memberAsset, attributeName);
        }

        private bool GetMetaBooleanAttribute(string attributeName)
        {
             var memberOid = _contextManager.MemberContext;
             // A null stored value makes HasValueAndIsTrue false, so an unset flag reads as false.
             var flag = new DB.Bit(_dataRetriever.RetrieveValue(memberOid, memberOid.AssetType.GetAttributeDefinition(attributeName)));
             return flag.HasValueAndIsTrue;
        }

        public Vector<NavigationFilter> RecentFilters => UserSettings.RecentFilters;

        public NavigationFilter CreateRecentFilter()
        {
            // The new filter joins the recent list only through SaveRecentFilter; until then, the
            // next cleanup run deletes its entity.
            return _userEntitySpace.New<NavigationFilter>(null);
        }

        public void SaveRecentFilter(NavigationFilter recentFilter)
        {
            // The order matters. Equal filters are removed first so the cap check counts only
            // distinct entries, and cleanup runs last so it sees the final list.
            RemoveExistingFilter(recentFilter);
            RemoveOldestFilterIfMaxFiltersExist();
            AddFilterToRecentListIfItDoesNotExist(recentFilter);
            CleanupUnusedNavigationFilters();
        }

        private void CleanupUnusedNavigationFilters()
        {
            // remove everything not in the list
            foreach (var item in _userEntitySpace.Get<NavigationFilter>().ToList().Except(UserSettings.RecentFilters))
            {
                // The query result is copied with ToList before the loop, so deleting entities
                // does not alter the sequence being enumerated. Except compares by the filters'
                // own equality, not by NavigationFilterComparison.
                _userEntitySpace.Delete(item.ID);
            }
        }

        private void AddFilterToRecentListIfItDoesNotExist(NavigationFilter recentFilter)
        {
            // Uses the five-field NavigationFilterComparison, so a filter with the same project,
            // program and schedule tokens and the same two flags is not added twice.
            if (!RecentFilterExists(recentFilter))
            {
                UserSettings.RecentFilters.Add(recentFilter);
            }
        }

        private bool RecentFilterExists(NavigationFilter recentFilter)
        {
            return UserSettings.RecentFilters.Contains(recentFilter, new NavigationFilterComparison());
        }

        private void RemoveOldestFilterIfMaxFiltersExist()
        {
            /// add one to what we want because we are going to remove one in the next lines
            if (UserSettings.RecentFilters.Count == MAXIMUM_FILTERS)
            {
                // Sorting newest first and taking the last element picks the filter with the
                // earliest Created time. Example: with exactly 11 entries, one is dropped to leave
                // 10, and adding the new filter brings the list back to 11. The check tests
                // equality, so it fires only at exactly 11.
                var oldest = UserSettings.RecentFilters.OrderByDescending(a => a.Created).Last();
                UserSettings.RecentFilters.Remove(oldest);
                // The dropped filter's entity is deleted too, so it does not remain in the entity
                // space.
                _userEntitySpace.Delete(oldest.ID);
            }
        }

        /// <summary>
        /// Two filters are equal when their project, program and schedule tokens and both flags
        /// match; ID and Created are ignored. The hash combines the same five values, so equal
        /// filters hash alike.
        /// </summary>
        public class NavigationFilterComparison : IEqualityComparer<NavigationFilter>
        {
            public bool Equals(NavigationFilter x, NavigationFilter y)
            {
                if (ReferenceEquals(x, y)) return true;
                if (x == null || y == null) return false;

                return x.ProjectOidToken == y.ProjectOidToken &&
                       x.ProgramOidToken == y.ProgramOidToken &&
                       x.ScheduleOidToken == y.ScheduleOidToken &&
                       x.IncludeClosedProject == y.IncludeClosedProject &&
                       x.SingleLevelProject == y.SingleLevelProject;
            }

            public int GetHashCode(NavigationFilter filter)
            {
                // A null filter hashes to 0.
                return filter != null 
                    ? HashCode.HashAll(
                        new object[] 
                        {
                            filter.ProjectOidToken, 
                            filter.ProgramOidToken, 
                            filter.ScheduleOidToken,
                            filter.IncludeClosedProject,
                            filter.SingleLevelProject })
                    : 0;
            }
        }

        public void RemoveExistingFilter(NavigationFilter filter)
        {
            // This will remove any existing equality if the equality parameters exist
            var removedFilters = UserSettings.RecentFilters.Remove(x =>
                x.ProjectOidToken == filter.ProjectOidToken &&
                x.ProgramOidToken == filter.ProgramOidToken &&
                x.ScheduleOidToken == filter.ScheduleOidToken &&
                x.IncludeClosedProject == filter.IncludeClosedProject &&
                x.SingleLevelProject == filter.SingleLevelProject);

            // Every removed entry's entity is deleted, so a filter the list no longer holds is
            // also gone from storage.
            foreach(var removedFilter in removedFilters)
                _userEntitySpace.Delete(removedFilter.ID);

        }

        public bool HasVisitedTeamRoom
        {
            get => UserSettings.HasVisitedTeamRoom ?? false;
            set => UserSettings.HasVisitedTeamRoom = value;
        }

        public bool HasVisitedPlanningRoom
        {
            get => UserSettings.HasVisitedPlanningRoom ?? false;
            set => UserSettings.HasVisitedPlanningRoom = value;
        }

        public int PageClicksCount(string pageID)
        {
            // A null entry for the page reads as a count of 0.
            var pageClicks = UserSettings.PageClicks[pageID];
            return pageClicks?.Count ?? 0;
        }

        /// <summary>
        /// Loads once and caches in _userSettings. Because LoadUserSettings creates the entity when
        /// it does not exist yet, the first access to any setting may create it.
        /// </summary>
        private UserSettingsCustomization UserSettings => _userSettings ?? (_userSettings = LoadUserSettings());

        public bool UseClassicEpicTree
        {
            get => UserSettings.UseClassicEpicTree;
            set => UserSettings.UseClassicEpicTree = value;
        }

        public string RecentStream
        {
            get => UserSettings.RecentStream;
            set => UserSettings.RecentStream = value;
        }

        public string Theme => this.UseDarkTheme ? THEME_DARK : THEME_LIGHT;
        /// <summary>
        /// Maps each theme key to its display label; a new dictionary is built on each access.
        /// </summary>
        public IDictionary<string, string> Themes => new Dictionary<string, string> {
            { THEME_LIGHT, "Light" },
            { THEME_DARK, "Dark" }
        };

        private UserSettingsCustomization LoadUserSettings()
        {
            // Checking Exists first lets the first visit create the settings entity with the fixed
            // id rather than fetching one that is not there.
            if (!_userEntitySpace.Exists<UserSettingsCustomization>(_userSettingsId))
            {
                return _userEntitySpace.New<UserSettingsCustomization>(_userSettingsId);
            }

            return _userEntitySpace.Get<UserSettingsCustomization>(_userSettingsId);
        }

        public string FontFamily
        {
            // Both the getter and the setter go through the font service, so a value is validated
            // when written and again when read.
            get => _fontService.GetValidFontFamily(UserSettings?.FontFamily);
            set => UserSettings.FontFamily = _fontService.GetValidFontFamily(value);
        }
        public string FontSize
        {
            get => _fontService.GetValidFontSize(UserSettings?.FontSize);
            set => UserSettings.FontSize = _fontService.GetValidFontSize(value);
        }
    }
}
