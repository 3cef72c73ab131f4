/*
 * Saves, lists, applies, shares and migrates saved views of a gadget's state for the current
 * member. Save reads the user's gadget profile (columns, paging, sort, profile filters, stored
 * config filters, an optional find filter and, on request, the project scope) into a SavedViewDTO.
 * It hands that DTO to the published payload service, whose callback creates the matching
 * SavedView asset. Load and the shared Apply read a payload back by its Guid, and the private
 * Apply writes it into the profile and filter resolvers, resetting old filter values first.
 * Listing queries the member's non-closed SavedView assets and turns them into infos or bookmarks
 * with permalink URLs. Migration copies views from the old epic tree gadget to the new one,
 * remapping filter keys, and records a flag so it is offered only until it has run.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using ElviRa.EntityStorage;
using static ElviRa.Extensions;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Profile;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using ElviRa.Utility;
using ElviRa.Utility.Extensions;
using ElviRa.Web.ConfigFilters;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices.Timeline;
using ElviRa.Web.Filters;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Settings;
using ElviRa.Web.UIMeta;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using Helper = ElviRa.Web.Helper;
using SavedView = ElviRa.Web.Models.SavedViews.SavedView;

namespace ElviRa.Web.DomainServices.SavedViews
{
    /// <summary>
    /// Each saved view has two parts: a published payload holding the serialized SavedViewDTO, and
    /// a SavedView asset that points at it through its Payload attribute and records owner, target
    /// gadget path, page, favorite flag and scope.
    /// </summary>
    public class SavedViewsService : ISavedViewsService
    {
        /// <summary>
        /// Used only to read the member key for the Owner attribute; _contextManager below is the
        /// one read and written for the primary scope.
        /// </summary>
        private readonly IContextManager _context;
        private readonly IConfigFilterService _configFilterService;
        private readonly IMoreFilterService _moreFilterService;
        private readonly IFilterManager _filterManager;
        private readonly IContextManager _contextManager;
        private readonly IProjectFilterService _projectFilterService;
        private readonly IServices _services;
        private readonly IPublishedPayloadService _publishedPayloadService;
        private readonly IMetaModel _meta;
        private readonly IMappingBuilder _mappingBuilder;
        private readonly IJsonSerializer _json;
        private readonly ILocalizer _localizer;
        private readonly IUrlResolver _urlResolver;
        /// <summary>
        /// Resolved from the service locator on first use rather than in the constructor, so
        /// building the service does not need the filter meta registered yet.
        /// </summary>
        private readonly Lazy<IFilterMeta> _filterMeta;
        /// <summary>
        /// The system entity space, used to check that a saved view's page exists and to read its
        /// menu item title.
        /// </summary>
        private readonly IEntitySpace _entitySpace;
        /// <summary>
        /// The SavedView asset type and its attribute definitions are looked up once in the
        /// constructor and reused by every query and save below.
        /// </summary>
        private readonly IAssetType _savedViewAssetType;
        private readonly IAttributeDefinition _savedViewPayloadId;
        private readonly IAttributeDefinition _savedViewPage;
        private readonly IAttributeDefinition _savedViewName;
        private readonly IAttributeDefinition _savedViewIsFavorite;
        private readonly IAttributeDefinition _savedViewScope;
        private readonly IAttributeDefinition _savedViewOwner;
        private readonly IAttributeDefinition _savedViewTarget;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IProvideConfigurationData _appConfig;
        /// <summary>
        /// The member context key cast to int; stored as Owner on every asset this service creates
        /// or updates.
        /// </summary>
        private int MemberKey { get { return (int)_context.MemberContext.Key; } }
        /// <summary>
        /// Serves as the asset type name, the payload type name and the permalink query parameter
        /// name in GetShareableUrl.
        /// </summary>
        private const string PayloadTypeName = "SavedView";
        private const string Rooms2ViewPayloadTypeName = "Rooms2SavedView";

        /// <summary>
        /// These paths are relative to the gadget profile, except OrderByTokenPath, which is read
        /// under the gadget's Query child.
        /// </summary>
        private const string PagerPageSizePath = "Pager/PageSize";
        private const string UserDefinedSortPath = "UserDefinedSort";
        private const string MajorSortPath = "MajorSort";
        private const string SortOrderPath = "SortOrder";
        /// <summary>
        /// The value at this path is a comma-separated list of column names; each name is also a
        /// child profile holding Editable and Order.
        /// </summary>
        private const string ActiveColumnsPath = "NewLayout/Columns";
        private const string ColumneEditablePath = "Editable";
        private const string ColumnOrderPath = "Order";
        private const string OrderByTokenPath = "OrderByToken";
        /// <summary>
        /// The two epic tree gadget paths: views on the old one are the migration source, views on
        /// the new one the target, and the listing hides whichever tree is not in use.
        /// </summary>
        private const string OldEpicTreeGadgetPath = "/Gadgets/ProductPlanning/EpicBreakdownList";
        private const string NewEpicTreeGadgetPath = "/Gadgets/ProductPlanning/EpicBreakdownListNew";
        /// <summary>
        /// Resolver whose stored text is parsed as a bool to tell whether epic tree views were
        /// already migrated.
        /// </summary>
        private const string IsSavedViewsMigratedResolverPath = "Planning/WorkitemPlanning/EpicBreakdownList/Filter/IsSavedViewsMigrated";

        public SavedViewsService(IContextManager context,
            IConfigFilterService configFilterService, IMoreFilterService moreFilterService, IFilterManager filterManager, IContextManager contextManager,
            IProjectFilterService projectFilterService, IServices services, IPublishedPayloadService publishedPayloadService,
            IMetaModel meta, IMappingBuilder mappingBuilder, IJsonSerializer json,
            ILocalizer localizer, IEntitySpaceManager entitySpaceManager, IUrlResolver urlResolver, IUserSettingsService userSettingsService, IProvideConfigurationData provideConfigurationData)
        {
            _context = context;
            _configFilterService = configFilterService;
            _moreFilterService = moreFilterService;
            _filterManager = filterManager;
            _contextManager = contextManager;
            _projectFilterService = projectFilterService;
            _services = services;
            _publishedPayloadService = publishedPayloadService;
            _meta = meta;
            _mappingBuilder = mappingBuilder;
            _json = json;
            _localizer = localizer;
            _urlResolver = urlResolver;
            _entitySpace = entitySpaceManager.GetSystemEntitySpace();
            _filterMeta = new Lazy<IFilterMeta>(ServiceLocator.Locator.Resolve<IFilterMeta>);
            _userSettingsService = userSettingsService;
            _appConfig = provideConfigurationData;

            // The asset type and attribute names must exist in the meta model; all are needed by
            // both the query and the save paths.
            _savedViewAssetType = meta.GetAssetType(PayloadTypeName);
            _savedViewPayloadId = _savedViewAssetType.GetAttributeDefinition("Payload");
            _savedViewName = _savedViewAssetType.GetAttributeDefinition("Name");
            _savedViewPage = _savedViewAssetType.GetAttributeDefinition("Page");
            _savedViewOwner = _savedViewAssetType.GetAttributeDefinition("Owner");
            _savedViewTarget = _savedViewAssetType.GetAttributeDefinition("Target");
            _savedViewIsFavorite = _savedViewAssetType.GetAttributeDefinition("IsFavorite");
            _savedViewScope = _savedViewAssetType.GetAttributeDefinition("Scope");
        }

        /// <summary>
        /// Sets only IsFavorite on an asset built from the oid token and saves it; no other
        /// attribute is assigned here.
        /// </summary>
        public void Favorite(string oidToken, bool isFavorite)
        {
            Oid oid = Oid.FromToken(oidToken, _meta);
            StandardAsset asset = new StandardAsset(oid);

            asset.SetAttributeValue(_savedViewIsFavorite, isFavorite);

            _services.Save(asset);
        }

        /// <summary>
        /// The payload service calls createAsset with the new payload Guid, so the asset's Payload
        /// attribute always names its own payload; the callback returns the Oid of the saved asset.
        /// A new view is never a favorite, and its Scope is view.project, which is null when scope
        /// was not included.
        /// </summary>
        private void Save(string name, SavedViewDTO view, string gadgetPath, string page)
        {
            Func<Guid, Oid> createAsset = payloadId =>
            {
                // Create Asset
                var asset = new StandardAsset(_savedViewAssetType);

                asset.SetAttributeValue(_savedViewPayloadId, payloadId);
                asset.SetAttributeValue(_savedViewName, name);
                asset.SetAttributeValue(_savedViewOwner, MemberKey);
                asset.SetAttributeValue(_savedViewTarget, gadgetPath);
                asset.SetAttributeValue(_savedViewPage, page);
                asset.SetAttributeValue(_savedViewIsFavorite, false);
                asset.SetAttributeValue(_savedViewScope, view.project);

                return _services.Save(asset);
            };
            _publishedPayloadService.Save(view, createAsset, PayloadTypeName, null);
        }

        /// <summary>
        /// Captures the current state of the gadget at gadgetPath from the current user's profile
        /// and stores it as a new named view; includeScope decides whether the project scope
        /// travels with it.
        /// </summary>
        public void Save(string gadgetPath, string name, string page, bool includeScope = false)
        {
            var gadgetProfile = Global.CurrentUserProfile[gadgetPath];
            var queryProfile = gadgetProfile["Query"];
            var filterProfile = gadgetProfile["NewFilter"];
            var pagerSizeProfile = gadgetProfile[PagerPageSizePath];
            var userDefinedSortProfile = gadgetProfile[UserDefinedSortPath];
            var majorSortProfile = gadgetProfile[MajorSortPath];
            var sortOrderProfile = gadgetProfile[SortOrderPath];
            var orderByProfile = queryProfile[OrderByTokenPath];

            var columns = gadgetProfile[ActiveColumnsPath];

            // A null column list value gives null columnDetails, so Apply later leaves columns
            // alone. For "Title,Estimate" two DTOs are built, each reading Editable and Order from
            // the child profile of that column name.
            List<ColumnDetailDTO> columnDetails = columns.Value?.Split(',').Select(columnName => new ColumnDetailDTO
            {
                name = columnName,
                editable = columns[columnName][ColumneEditablePath].Value,
                order = columns[columnName][ColumnOrderPath].Value
            }).ToList();

            // Only filters that have changed are kept; see GetProfileFilters.
            var filters = GetProfileFilters(filterProfile, queryProfile);

            // Retrieve stored filters - always for sharing
            var configFilters = _configFilterService.GetStoredFilters(null, queryProfile.Path);

            // Must support saving a find filter - only one at a time - for classic view
            Dictionary<string, string> findFilter = null;
            string resolverPath;
            // GetFindKey reports the find filter's resolver path through the out parameter; null
            // means no find filter is active and findFilter stays null.
            _filterManager.GetFindKey(queryProfile.Path, out resolverPath);
            if (resolverPath != null)
            {
                IFilterResolver resolver = _filterMeta.Value.TryGetResolver(resolverPath);
                // The find filter is stored as a single entry keyed by resolver name with the
                // resolver's current value, the same shape Apply replays.
                findFilter = new Dictionary<string, string> { { resolver.Name, resolver.LoadCurrentValue() } };
            }

            var view = new SavedViewDTO
            {
                columns = columnDetails,
                pagerSize = pagerSizeProfile.Value,
                userDefinedSort = userDefinedSortProfile.Value,
                majorSort = majorSortProfile.Value,
                sortOrder = sortOrderProfile.Value,
                orderByToken = orderByProfile.Value,
                profileFilters = filters,
                configFilters = configFilters,
                findFilter = findFilter
            };
            // Without scope the project fields are cleared explicitly, so the asset's Scope is set
            // from null and Apply does not change the user's current project selection.
            if (includeScope)
            {
                view.project = _contextManager.PrimaryScopeContextToken;
                view.program = _projectFilterService.ProgramFilter;
                view.schedule = _projectFilterService.ScheduleFilter;
                view.singleLevel = _projectFilterService.SingleLevelProjectMode;
                view.showClosedProjects = _projectFilterService.ShowClosedProjects;
            }
            else
            {
                view.project = null;
                view.program = null;
                view.schedule = null;
                view.singleLevel = false;
                view.showClosedProjects = false;
            }
            Save(name, view, gadgetPath, page);
        }

        /// <summary>
        /// The payload Guid identifies both the DTO and, through GetSavedViewAssetByPayloadId, the
        /// asset whose Scope drives the scope part of Apply.
        /// </summary>
        public void Load(string gadgetPath, Guid payloadId)
        {
            var view = Deserialize<SavedViewDTO>(_publishedPayloadService.Get(payloadId).DataPayload);

            var savedViewAsset = GetSavedViewAssetByPayloadId(payloadId);

            Apply(gadgetPath, view, savedViewAsset);
        }

        /// <summary>
        /// A null payload string yields default(T), which is null for SavedViewDTO; otherwise the
        /// profile configuration serializer style is used, the style expected for DTOs written by
        /// Save.
        /// </summary>
        private T Deserialize<T>(string json)
        {
            if (json == null) return default(T);
            return _json.Deserialize<T>(json, JsonSerializerStyle.ProfileConfigurationStyle);
        }

        /// <summary>
        /// Applies a view opened through a share link: the gadget path comes from the asset's
        /// Target, not from the caller. When no asset references the payload id, nothing is
        /// changed.
        /// </summary>
        public void Apply(SharedViewRequest sharedViewRequest)
        {
            var query = new Query2(_savedViewAssetType);

            query.Select(_savedViewTarget);
            query.Filter.Include(_savedViewPayloadId, sharedViewRequest.PayloadId);

            var asset = _services.Retrieve(query).Assets.FirstOrDefault();

            if (asset != null)
            {
                var gadgetPath = asset.GetAttributeValue(_savedViewTarget).ToString();
                // The request carries the payload id as text; the Guid constructor throws a
                // FormatException if it is not valid Guid text.
                var payloadId = new Guid(sharedViewRequest.PayloadId);

                var sharedView = Deserialize<SavedViewDTO>(_publishedPayloadService.Get(payloadId).DataPayload);

                SavedView savedViewAsset = GetSavedViewAssetByPayloadId(payloadId);

                Apply(gadgetPath, sharedView, savedViewAsset);
            }
        }

        /// <summary>
        /// The order matters: current filters are reset before saved ones are written, so a filter
        /// set now but absent from the view does not survive, and config filters are cleared before
        /// the saved set overwrites them.
        /// </summary>
        private void Apply(string gadgetPath, SavedViewDTO savedView, SavedView savedViewAsset)
        {
            var gadgetProfile = Global.CurrentUserProfile[gadgetPath];
            var queryProfile = gadgetProfile["Query"];
            var filterProfile = gadgetProfile["NewFilter"];

            // Computed from the profile before any change, so it lists only filters that currently
            // differ from their defaults.
            var oldFilters = GetProfileFilters(filterProfile, queryProfile);

            oldFilters?.ForEach(profileFilter =>
            {
                // TryGetResolver may return nothing for a key unknown to the filter meta; such
                // entries are skipped here and in the loops below.
                IFilterResolver filterResolver = _filterMeta.Value.TryGetResolver(profileFilter.Key);
                if (filterResolver != null)
                {
                    filterResolver.ResetValue();
                }
            });

            var newFilters = savedView.profileFilters;
            newFilters?.ForEach(profileFilter =>
            {
                IFilterResolver filterResolver = _filterMeta.Value.TryGetResolver(profileFilter.Key);

                if (filterResolver != null)
                {
                    filterResolver.SaveValue(profileFilter.Value);
                }
            });

            var findFilter = savedView.findFilter;
            // Each find filter resolver is reset and then given the saved value, replacing
            // whatever text search is active.
            findFilter?.ForEach(findFilter =>
            {
                IFilterResolver filterResolver = _filterMeta.Value.TryGetResolver(findFilter.Key);
                filterResolver?.ResetValue();
                filterResolver?.SaveValue(findFilter.Value);
            });


            // Both calls use the Query profile path as the key, the same path Save used when
            // reading the stored filters.
            _configFilterService.ClearAllConfigFilters(null, queryProfile.Path);
            _configFilterService.OverwriteStoredFilters(null, queryProfile.Path, savedView.configFilters);



            var pagerSizeProfile = gadgetProfile[PagerPageSizePath];
            var userDefinedSortProfile = gadgetProfile[UserDefinedSortPath];
            var majorSortProfile = gadgetProfile[MajorSortPath];
            var sortOrderProfile = gadgetProfile[SortOrderPath];
            var orderByProfile = queryProfile[OrderByTokenPath];
            // Paging and sort values are copied as stored, including nulls, so a view saved
            // without a sort clears the current sort.
            pagerSizeProfile.Value = savedView.pagerSize;
            userDefinedSortProfile.Value = savedView.userDefinedSort;
            majorSortProfile.Value = savedView.majorSort;
            sortOrderProfile.Value = savedView.sortOrder;
            orderByProfile.Value = savedView.orderByToken;

            // Views saved when the column list was empty carry null columns and leave the current
            // layout untouched.
            if (savedView.columns != null)
            {
                var columns = gadgetProfile[ActiveColumnsPath];
                // Columns are ordered by their Order value, with null counted as 0, before being
                // joined. Example: A with "2", B with "1" and C with null give "C,B,A". Every
                // non-null Order must be integer text for int.Parse.
                columns.Value = savedView.columns.OrderBy(column => int.Parse(column.order ?? "0")).Select(column => column.name).Join(",");

                savedView.columns.ForEach(column =>
                {
                    columns[column.name][ColumneEditablePath].Value = column.editable;
                    columns[column.name][ColumnOrderPath].Value = column.order;
                });
            }

            // Scope is restored only when the asset's Scope differs from the Oid.Null token, i.e.
            // when the view was saved with includeScope.
            if (savedViewAsset.Scope != Oid.Null.Token)
            {
                _contextManager.PrimaryScopeContextToken = savedViewAsset.Scope;
                _projectFilterService.ProgramFilter = savedView.program;
                _projectFilterService.ScheduleFilter = savedView.schedule;
                _projectFilterService.SingleLevelProjectMode = savedView.singleLevel;
                _projectFilterService.ShowClosedProjects = savedView.showClosedProjects;
            }
        }

        /// <summary>
        /// Builds the sidebar model: bookmarks keyed by oid token, plus the distinct localized page
        /// titles, sorted alphabetically, used to group them. ElementId is a fresh Guid on every
        /// call.
        /// </summary>
        public ElviRa.Web.Models.SavedViews.SavedViewsViewModel GetSavedViewsViewModel()
        {
            var savedViews = GetSavedViewAssets();

            var bookmarks = BuildSavedBookmarks(savedViews);

            var titleGroups = bookmarks.Values.Select(savedView => savedView.title).Distinct().OrderAlphabetically().ToList();

            return new ElviRa.Web.Models.SavedViews.SavedViewsViewModel
            {
                CollapseAllButtonText = _localizer.Resolve("SavedViews'Collapse'All'Button'Text"),
                ElementId = Guid.NewGuid().ToString(),
                ExpandAllButtonText = _localizer.Resolve("SavedViews'Expand'All'Button'Text"),
                MenuHeader = _localizer.Resolve("SavedViews'Sidebar'Views'Header"),
                FavoritesHeader = _localizer.Resolve("Sidebar'Views'Favorites"),
                FavoriteIconTitle = _localizer.Resolve("Sidebar'Views'FavoriteIconTitle"),
                EmptyStateTitle = _localizer.Resolve("SavedViews'EmptyState'Title"),
                EmptyStateMessage = _localizer.Resolve("Sidebar'Views'EmptyState'Message"),
                DefaultProjectIncludedMessage = _localizer.Resolve("SavedViews'Scope'Included"),
                SavedViewBookmarks = bookmarks,
                TitleGroups = titleGroups,
                Urls = new ElviRa.Web.Models.SavedViews.Urls
                {
                    Favorite = _urlResolver.MvcAction("Favorite", "SavedViews"),
                }
            };
        }

        /// <summary>
        /// Unlike the sidebar, this list covers only views targeting gadgetPath and also includes
        /// views that have no page.
        /// </summary>
        public List<SavedViewInfo> List(string gadgetPath)
        {
            var savedViews = GetSavedViewAssets(gadgetPath);

            return BuildSavedViewInfos(savedViews);
        }

        /// <summary>
        /// Returns the member's non-closed views that have a page, except those targeting the epic
        /// tree gadget not currently in use.
        /// </summary>
        private IList<ElviRa.Web.Models.SavedViews.SavedView> GetSavedViewAssets()
        {
            return _mappingBuilder.For<ElviRa.Web.Models.SavedViews.SavedView>()
                .WhereNotClosed()
                .WhereExists("Page")
                .Where("Owner.IsSelf", true)
                .WhereNot("Target", GetGadgetPathToExclude()).Retrieve();
        }
        
        private string GetGadgetPathToExclude()
        {
            // With the classic tree enabled the new tree's views are hidden; otherwise the old
            // tree's views are hidden.
            return _userSettingsService.UseClassicEpicTree ? NewEpicTreeGadgetPath : OldEpicTreeGadgetPath;
        }

        /// <summary>
        /// Also used by migration to find views still targeting the old epic tree gadget.
        /// </summary>
        public IList<ElviRa.Web.Models.SavedViews.SavedView> GetSavedViewAssets(string gadgetPath)
        {
            return _mappingBuilder.For<ElviRa.Web.Models.SavedViews.SavedView>()
                .WhereNotClosed()
                .Where("Target", gadgetPath)
                .Where("Owner.IsSelf", true).Retrieve();
        }

        /// <summary>
        /// Single throws unless exactly one non-closed view references the payload id.
        /// </summary>
        private SavedView GetSavedViewAssetByPayloadId(Guid payloadId)
        {
            return _mappingBuilder.For<ElviRa.Web.Models.SavedViews.SavedView>()
                            .WhereNotClosed()
                            .Where("Payload", payloadId).Retrieve().Single();
        }

        /// <summary>
        /// One info per asset in input order; the url is empty for views without a page.
        /// </summary>
        private List<SavedViewInfo> BuildSavedViewInfos(IList<ElviRa.Web.Models.SavedViews.SavedView> savedViews)
        {
            var savedViewInfos = new List<SavedViewInfo>();

            savedViews.ForEach(savedView =>
            {
                savedViewInfos.Add(new SavedViewInfo
                {
                    name = savedView.Name,
                    includesScope = savedView.IncludesScope(),
                    url = GetShareableUrl(savedView.Page, savedView.PayloadID),
                    oidToken = savedView.OidToken,
                    payloadId = savedView.PayloadID,
                    scopeName = savedView.ScopeName
                });
            });

            return savedViewInfos;
        }

        private string GetShareableUrl(string pageId, Guid payloadId)
        {
            // A view without a page has no permalink, so an empty string is returned instead of a
            // URL.
            if (string.IsNullOrWhiteSpace(pageId))
            {
                return string.Empty;
            }

            var permaLinkUrl = PermaLinkHelper.GetV1Url(pageId);
            // The Guid is written in its hyphenated "D" form and upper-cased, e.g.
            // "0f8fad5b-d9cb-469f-a165-70867728950e" becomes
            // "0F8FAD5B-D9CB-469F-A165-70867728950E", under the parameter named "SavedView".
            permaLinkUrl.SetParameter(PayloadTypeName, payloadId.ToString("D").ToUpperInvariant());
            return permaLinkUrl.FullUri.AbsoluteUri;
        }

        /// <summary>
        /// Views whose page is missing from the system entity space are left out; Dictionary.Add
        /// requires each oid token to occur at most once.
        /// </summary>
        private Dictionary<string, SavedViewBookmark> BuildSavedBookmarks(IList<ElviRa.Web.Models.SavedViews.SavedView> savedViews)
        {
            Dictionary<string, SavedViewBookmark> bookmarks = new Dictionary<string, SavedViewBookmark>();

            savedViews.ForEach(savedView =>
            {
                if (_entitySpace.Exists(savedView.Page))
                {
                    // The bookmark title is the localized title of the page's menu item, which
                    // GetSavedViewsViewModel also uses to group bookmarks.
                    var menuItem = _entitySpace.Get<MenuItem>(savedView.Page);
                    bookmarks.Add(savedView.OidToken, new SavedViewBookmark
                    {
                        name = savedView.Name,
                        includesScope = savedView.IncludesScope(),
                        url = GetShareableUrl(savedView.Page, savedView.PayloadID),
                        oidToken = savedView.OidToken,
                        payloadId = savedView.PayloadID,
                        page = savedView.Page,
                        title = _localizer.Resolve(menuItem.Title),
                        isFavorite = savedView.IsFavorite,
                        scopeName = savedView.ScopeName
                    });
                }
            });

            return bookmarks;
        }

        /// <summary>
        /// The page id is saved on the asset first, so the view gains the page the link points to
        /// and then appears in the sidebar listing, which requires a page.
        /// </summary>
        public string CreateShareableUrl(string pageId, string oidToken, Guid payloadId)
        {
            UpdateSavedViewWithPageId(pageId, oidToken);

            return GetShareableUrl(pageId, payloadId);
        }

        private void UpdateSavedViewWithPageId(string pageId, string oidToken)
        {
            Oid oid = Oid.FromToken(oidToken, _meta);
            StandardAsset asset = new StandardAsset(oid);

            asset.SetAttributeValue(_savedViewPage, pageId);

            _services.Save(asset);
        }

        /// <summary>
        /// Deletion runs the "SavedView.Delete" operation on the asset; UnDelete below runs the
        /// asset type's Undelete operation on the same kind of token.
        /// </summary>
        public void Remove(string oidToken)
        {
            IOperation operation = _meta.GetOperation("SavedView.Delete");
            Oid oid = Oid.FromToken(oidToken, _meta);

            _services.Execute(operation, oid);
        }

        public void UnDelete(string oidToken)
        {
            IAssetType type = _meta.GetAssetType("SavedView");
            IOperation operation = type.GetOperation("Undelete");
            Oid oid = Oid.FromToken(oidToken, _meta);

            _services.Execute(operation, oid);
        }

        /// <summary>
        /// The FilterItems value is a comma-separated list of names; each name's child value is the
        /// key passed to GetFilterItem, and empty values become null entries that are dropped
        /// later.
        /// </summary>
        private Dictionary<string, string> GetProfileFilters(IProfile filterProfile, IProfile queryProfile)
        {
            var filterNamesProfile = filterProfile["FilterItems"];
            var allFilterItems = filterNamesProfile.Value?.Split(',').Select(filterName =>
                {
                    var value = filterNamesProfile[filterName].Value;
                    if (string.IsNullOrEmpty(value))
                    {
                        return null;
                    }
                    return _filterMeta.Value.GetFilterItem(value);
                });

            var moreFilterItems = _moreFilterService.GetVisibleFilterItems(queryProfile.Path);
            // Visible "more" filters are appended; the result is null only when there is no
            // FilterItems list and the more-filter service returns null.
            allFilterItems = allFilterItems == null ? moreFilterItems : allFilterItems.Concat(moreFilterItems);

            // The Select above is deferred and runs here. Kept items are non-null, changed and
            // client-renderable, one per resolver name, mapped from resolver name to the
            // resolver's loaded value.
            return allFilterItems?.Where(filterItem => filterItem != null && filterItem.HasChanged() && filterItem is IClientRenderableFilterItem).DistinctOn(filterItem => filterItem.ResolverName).ToDictionary(filterItem => filterItem.ResolverName, filterItem => ((IClientRenderableFilterItem)filterItem).Resolver.LoadValue());

        }

        /// <summary>
        /// Each old epic tree view is copied, under the same name, to the new gadget path and the
        /// EpicsPortfolioPlanningPage page; views whose filters cannot be mapped are listed as not
        /// migrated and not copied. The migrated flag is set after the loop even when some views
        /// failed.
        /// </summary>
        public MigrateSavedViewsResult MigrateEpicTreeSavedViews()
        {
            MigrateSavedViewsResult migratedViews = new MigrateSavedViewsResult();
            IList<SavedView> savedViews = GetSavedViewAssets(OldEpicTreeGadgetPath);
            foreach (SavedView savedView in savedViews)
            {
                var savedViewDto = Deserialize<SavedViewDTO>(_publishedPayloadService.Get(savedView.PayloadID).DataPayload);
                
                MigrateFindFilter(savedViewDto);
                
                if (savedViewDto.profileFilters.Count > 0 && !MigrateProfileFilters(savedViewDto))
                {
                    migratedViews.NotMigrated.Add(savedView.Name);
                    continue;
                }

                if (savedViewDto.configFilters.Count > 0 && !MigrateConfigFilters(savedViewDto))
                {
                    migratedViews.NotMigrated.Add(savedView.Name);
                    continue;
                }

                migratedViews.Migrated.Add(savedView.Name);
                // Save creates a new asset and payload; the view on the old gadget path is left as
                // it was.
                Save(savedView.Name, savedViewDto, NewEpicTreeGadgetPath, "EpicsPortfolioPlanningPage");
            }

            SetMigrated();

            return migratedViews;
        }

        public bool ShowMigrateEpicTreeSavedViews(string gadgetPath)
        {
            // The migrate option is offered only on the new epic tree gadget, only before the flag
            // is set, and only when the member has old-tree views.
            return gadgetPath == NewEpicTreeGadgetPath && !IsSavedViewsMigrated() && GetSavedViewAssets(OldEpicTreeGadgetPath).Count > 0;
        }

        public bool IsClassicTreeAfterMigrate(string gadgetPath)
        {
            // True when the user opens the classic tree after its views were already migrated.
            return gadgetPath == OldEpicTreeGadgetPath && _userSettingsService.UseClassicEpicTree && IsSavedViewsMigrated();
        }

        private bool IsSavedViewsMigrated()
        {
            // bool.Parse accepts only "True" or "False" in any letter case, so the resolver must
            // hold one of those.
            return bool.Parse(_filterMeta.Value.GetResolver(IsSavedViewsMigratedResolverPath).LoadCurrentValue());
        }

        private void SetMigrated()
        {
            _filterMeta.Value.GetResolver(IsSavedViewsMigratedResolverPath).SaveValue("true");
        }

        private static void MigrateFindFilter(SavedViewDTO savedViewDto)
        {
            // Resolver keys are renamed by substring replacement, e.g.
            // "…/EpicBreakdownList/Filter/Owner" becomes "…/EpicBreakdownListNew/Filter/Owner"; a
            // null find filter stays null.
            savedViewDto.findFilter = savedViewDto.findFilter?.ToDictionary(filter => filter.Key.Replace("EpicBreakdownList", "EpicBreakdownListNew"), filter => filter.Value);
        }

        /// <summary>
        /// Builds the resolver names known to the new gadget, from its FilterItems profile plus
        /// visible more-filters, and maps every saved key onto one of them. A key is kept as is, or
        /// renamed to the new gadget's name, and the first key matching neither makes the whole
        /// view fail; on failure the DTO is left unchanged.
        /// </summary>
        private bool MigrateProfileFilters(SavedViewDTO savedViewDto)
        {
            Dictionary<string, string> newFilters = new Dictionary<string, string>();
            bool success = true;
            var gadgetProfile = Global.CurrentUserProfile[NewEpicTreeGadgetPath];
            var filterProfile = gadgetProfile["NewFilter"];
            var queryProfile = gadgetProfile["Query"];

            var filterNamesProfile = filterProfile["FilterItems"];
            // A missing FilterItems value counts as no names; the sequence is deferred, so each
            // Contains below enumerates it again.
            var allFilterItems = (filterNamesProfile.Value?.Split(',') ?? new string[0]).Select(filterName =>
                {
                    var value = filterNamesProfile[filterName].Value;
                    if (string.IsNullOrEmpty(value))
                    {
                        return null;
                    }
                    return _filterMeta.Value.GetFilterItem(value).ResolverName;
                }).Concat(_moreFilterService.GetVisibleFilterItems(queryProfile.Path).Select(filterItem => filterItem.ResolverName));

            foreach (KeyValuePair<string, string> savedFilter in savedViewDto.profileFilters)
            {
                string filterName;
                if (allFilterItems.Contains(savedFilter.Key))
                {
                    filterName = savedFilter.Key;
                }
                else if (allFilterItems.Contains(savedFilter.Key.Replace("EpicBreakdownList", "EpicBreakdownListNew")))
                {
                    filterName = savedFilter.Key.Replace("EpicBreakdownList", "EpicBreakdownListNew");
                }
                else
                {
                    success = false;
                    break;
                }

                newFilters.Add(filterName, savedFilter.Value);
            }

            if (success)
            {
                savedViewDto.profileFilters = newFilters;
            }

            return success;
        }

        /// <summary>
        /// Builds gadget parameters for the given gadget path and returns the query settings of its
        /// board settings, which GetConfigFilters needs.
        /// </summary>
        private IQuerySettings GetQuerySettings(string boardGadgetPath)
        {
            var boardSettingsObject = new GadgetParameters { ["gadget"] = boardGadgetPath };
            var boardSettings = boardSettingsObject.Settings as BoardGadgetBaseSettings;
            return boardSettings.Query;
        }

        /// <summary>
        /// Each stored config filter is mapped by finding the old gadget's filter with the same
        /// attribute token, then the new gadget's filter with the same label, and copying value and
        /// operation onto the new token. The first filter without a match fails the view and leaves
        /// the DTO unchanged.
        /// </summary>
        private bool MigrateConfigFilters(SavedViewDTO savedViewDto)
        {
            bool success = true;
            var newSavedConfigFilters = new List<StoredFilter>();

            IQuerySettings oldGadgetSettings = GetQuerySettings(OldEpicTreeGadgetPath);
            IQuerySettings newGadgetSettings = GetQuerySettings(NewEpicTreeGadgetPath);

            IEnumerable<IClientRendererConfiguration> oldGadgetConfigFilters = _configFilterService.GetConfigFilters(null, oldGadgetSettings);
            IEnumerable<IClientRendererConfiguration> newGadgetConfigFilters = _configFilterService.GetConfigFilters(null, newGadgetSettings);

            foreach (StoredFilter oldSavedConfigFilter in savedViewDto.configFilters)
            {
                var oldGadgetConfigFilter = oldGadgetConfigFilters.FirstOrDefault(o => o.attributeToken.Equals(oldSavedConfigFilter.attributeToken));
                // When no old filter matched, the label compared is null, which no label equals,
                // so the view is not migrated.
                var newGadgetConfigFilter = newGadgetConfigFilters.FirstOrDefault(o => o.label.Equals(oldGadgetConfigFilter?.label));
                if (newGadgetConfigFilter != null)
                {
                    var newSavedConfigFilter = new StoredFilter
                    {
                        attributeToken = newGadgetConfigFilter.attributeToken,
                        value = oldSavedConfigFilter.value,
                        operation = oldSavedConfigFilter.operation
                    };

                    newSavedConfigFilters.Add(newSavedConfigFilter);
                    continue;
                }

                success = false;
                break;
            }

            if (success)
            {
                savedViewDto.configFilters = newSavedConfigFilters;
            }

            return success;
        }

        /// <summary>
        /// Returns the parsed payload only when a SavedView asset references this payload id;
        /// otherwise returns null without reading the payload.
        /// </summary>
        public JObject GetSavedViewPayload(Guid id)
        {
            var query = new Query2(_savedViewAssetType);
            query.Filter.Include(_savedViewPayloadId, id);

            var asset = _services.Retrieve(query).Assets.FirstOrDefault();

            if (asset != null)
            {
                return JObject.Parse(_publishedPayloadService.Get(id).DataPayload);
            }
            return null;
        }

        /// <summary>
        /// Rooms2 views reuse the SavedView asset but use their own payload type name and set no
        /// Scope; the response returns the payload Guid and the token of the momentless Oid of the
        /// created asset.
        /// </summary>
        public Rooms2CreateViewResponse SaveRooms2View(Rooms2SavedViewRequest view)
        {
            Func<Guid, Oid> createAsset = payloadId =>
            {
                // Create Asset
                var asset = new StandardAsset(_savedViewAssetType);

                asset.SetAttributeValue(_savedViewPayloadId, payloadId);
                asset.SetAttributeValue(_savedViewName, view.Name);
                asset.SetAttributeValue(_savedViewOwner, MemberKey);
                asset.SetAttributeValue(_savedViewTarget, view.Target);
                asset.SetAttributeValue(_savedViewPage, view.Page);
                asset.SetAttributeValue(_savedViewIsFavorite, false);

                return _services.Save(asset);
            };
            var publicationResult = _publishedPayloadService.Save(view.Payload, createAsset, Rooms2ViewPayloadTypeName, null);

            return new Rooms2CreateViewResponse
            {
                Guid = publicationResult.Guid,
                OidToken = publicationResult.Oid.Momentless.Token
            };
        }

        /// <summary>
        /// Updates an existing asset identified by id and writes the payload again under the
        /// payload id given in the request; the callback takes no Guid because the id is already
        /// known.
        /// </summary>
        public void UpdateRooms2View(string id, Rooms2UpdateViewRequest view)
        {
            var payloadId = view.PayloadId;

            Func<Oid> createAsset = () =>
            {
                // Create Asset
                var asset = new StandardAsset(Helper.ToOid(id));

                asset.SetAttributeValue(_savedViewPayloadId, payloadId);
                asset.SetAttributeValue(_savedViewName, view.Name);
                asset.SetAttributeValue(_savedViewOwner, MemberKey);
                asset.SetAttributeValue(_savedViewTarget, view.Target);
                asset.SetAttributeValue(_savedViewPage, view.Page);
                asset.SetAttributeValue(_savedViewIsFavorite, false);

                return _services.Save(asset);
            };
            _publishedPayloadService.Update(view.Payload, createAsset, Rooms2ViewPayloadTypeName, PublishedPayloadService.NoDescription, payloadId);
        }

        /// <summary>
        /// Localization keys the client needs for the saved views UI, including the migration
        /// prompts and results.
        /// </summary>
        public static readonly string[] Localizations = {
            "SavedViews'Button'Label",
            "SavedViews'Name'Placeholder",
            "SavedViews'Scope'Included",
            "SavedViews'Add'Hover",
            "SavedViews'Apply'Hover",
            "SavedViews'Apply'Confirmation'Header",
            "SavedViews'Apply'Confirmation'Prompt",
            "SavedViews'Remove'Hover",
            "SavedViews'Share'CopyLink",
            "SavedViews'Remove'Confirmation'Header",
            "SavedViews'Remove'Confirmation'Prompt",
            "SavedViews'IncludeScope'Hover",
            "SavedViews'Share'ShareLink",
            "Label'Details'PressCtrlCToCopy",
            "SavedViews'EmptyState'Message",
            "SavedViews'EmptyState'Title",
            "SavedViews'Migrate'Button",
            "SavedViews'Migrate'Dropdown'Header",
            "SavedViews'Migrate'Dropdown'Message",
            "SavedViews'Migrate'Modal'Success",
            "SavedViews'Migrate'Modal'Failed",
            "SavedViews'Migrate'Modal'Failed'Message",
            "SavedViews'Migrate'Modal'Button'OK",
            "SavedViews'After'Migrate'Message"
        };

    }
}
