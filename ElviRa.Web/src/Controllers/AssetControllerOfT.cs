/*
 * Base MVC controller for asset detail pages, generic over a model builder that supplies the
 * summary, relations, conversations, tab bar, quick action and hover models. Page actions fill
 * ViewData and render through ViewWithAppropriateLayout, and most of them first call
 * CreateCommonViewData for the shared tab bar, quick action and expressAbout flag. RenderSummary
 * depends on that call having run, because it reads the expressAbout flag back out of ViewData.
 * Per-user side-panel and layout settings are read into the models and written back by the small
 * POST actions. Feature visibility checks gate the commit stream, delivery insights and Continuum
 * content. Subclasses can override RefreshDeferredUrl to expose a deferred refresh endpoint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.Web.Mvc;
using System.Web.Routing;
using System.Net.Http;
using ElviRa.Integrations.CommitStream;
using ElviRa.Integrations.CommitStreamNew;
using ElviRa.Meta;
using ElviRa.ServiceLocator;
using ElviRa.Utility.Extensions;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.DeliveryStream;
using ElviRa.Web.Persistence;
using ElviRa.Web.Settings;
using ElviRa.Web.Tools;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;
using ElviRa.Web.Config;
using ElviRa.Integrations.DeliveryInsights;
using Newtonsoft.Json;
using HttpGetAttribute = System.Web.Mvc.HttpGetAttribute;
using HttpPostAttribute = System.Web.Mvc.HttpPostAttribute;

namespace ElviRa.Web.Controllers {
	/// <summary>
	/// T supplies every asset-specific model. The other services are resolved from the Locator in
	/// the constructor rather than injected.
	/// </summary>
	public abstract class AssetController<T> : AssetController where T : IModelBuilder {
		protected readonly T _modelBuilder;
		private readonly ISidePanelSettings _sidePanelSettings;
		private readonly IAssetDetailLayoutSettings _assetDetailLayoutSettings;
		private readonly ICommitStreamConfigStorage _commitStreamStorage;
		/// <summary>
		/// Side-panel tab key that RenderSummary forces open when the request carries
		/// expressAbout=true.
		/// </summary>
		private static readonly string Conversations = "conversations";
		private readonly ILocalizer _localizer;
		private readonly IUserSettingsService _userSettings;
		private readonly IDeliveryInsightsConfigStorage _configStorage;
		private readonly IPlatformCommitStreamConfigStorage _platformConfig;

		/// <summary>
		/// Only modelBuilder arrives through the constructor. Every service resolved here must
		/// already be registered with the Locator when the controller is built.
		/// </summary>
		protected AssetController(IAssetRecoveryService assetRecoveryService, T modelBuilder, IDatabase database)
			: base(assetRecoveryService, database) {
			_modelBuilder = modelBuilder;
			_userSettings = Locator.Resolve<IUserSettingsService>();
			_sidePanelSettings = Locator.Resolve<ISidePanelSettings>();
			_assetDetailLayoutSettings = Locator.Resolve<IAssetDetailLayoutSettings>();
			_commitStreamStorage = Locator.Resolve<ICommitStreamConfigStorage>();
			_localizer = Locator.Resolve<ILocalizer>();
			_configStorage = Locator.Resolve<IDeliveryInsightsConfigStorage>();
			_platformConfig = Locator.Resolve<IPlatformCommitStreamConfigStorage>();
		}

		public override ActionResult RenderSummary(string oidToken) {

			var contextManager = Locator.Resolve<IContextManager>();
			var metaModel = Locator.Resolve<IMetaModel>();

			// This call must come before the next line: it parses expressAbout from the request
			// into ViewData. It also sets showOuterTabbar to true, which the summary page then
			// overrides to false.
			CreateCommonViewData(oidToken, Url.Action("summary", new { id = oidToken }));
			var expressAbout = ViewData.ContainsKey("expressAbout") && (bool)ViewData["expressAbout"];
			ViewData["showOuterTabbar"] = false;
			ViewData["oidToken"] = oidToken;
			var summaryModel = _modelBuilder.Summary(oidToken);
			// With expressAbout the conversations tab opens; otherwise the saved tab is reused.
			// Writing the value back persists it, so one expressAbout visit makes conversations
			// the saved tab for later visits.
			summaryModel.OpenTab = expressAbout ? Conversations : _sidePanelSettings.OpenTab;
			_sidePanelSettings.OpenTab = summaryModel.OpenTab;
			ViewData["assetSummary"] = summaryModel;

			// Numbered summaries get a permalink built from their number; all other summaries use
			// their Oid.
			var urlToShare = summaryModel is NumberedSummaryViewModel ? AssetPermalinkResolver.GetAbsoluteURLForAsset((summaryModel as NumberedSummaryViewModel).Number) : AssetPermalinkResolver.GetAbsoluteURLForAsset(summaryModel.Oid);
			ViewData["shareLink"] = urlToShare;

			// Templates get localized text keyed by asset name. For example, an asset name of
			// Story resolves "Template'Heading'Story". Non-templates show the subheading as the
			// heading and blank the template-only entries.
			if (summaryModel.IsTemplate) {
				ViewData["heading"] = _localizer.Resolve("Template'Heading'" + summaryModel.AssetName);
				ViewData["subheadingID"] = summaryModel.Subheading;
				ViewData["infoText"] = _localizer.Resolve("TemplateInfo'InfoText'" + summaryModel.AssetName);
			} else {
				ViewData["heading"] = summaryModel.Subheading;
				ViewData["subheadingID"] = "";
				ViewData["infoText"] = "";
			}

			ViewData["subheading"] = summaryModel.Title.Text;
			ViewData["relations"] = _modelBuilder.Relations(oidToken);

			// Conversations are loaded unless ViewData already holds a true hideConversations
			// entry. A missing entry means they are shown.
			var hideConversations = ViewData["hideConversations"] != null && (bool)ViewData["hideConversations"];
			if (!hideConversations) {
				ViewData["conversationStream"] = _modelBuilder.Conversations(oidToken);
				ViewData["conversationSpeaker"] = _modelBuilder.CurrentlyLoggedInSpeaker();
			}

			// This is null for summaries that are not NumberedSummaryViewModel, and
			// CreateCommitStreamNewViewData then reports the platform stream as unavailable.
			var assetNumber = (summaryModel as NumberedSummaryViewModel)?.Number;

			CreateCommitStreamViewData();
			CreateCommitStreamNewViewData(assetNumber);

			// Defaults to false and is only recomputed for summary types the delivery stream
			// supports.
			ViewData["deliveryStreamDisplay"] = false;

			var urlResolver = Locator.Resolve<IUrlResolver>();
			var deliveryStreamActionContent = new DeliveryStreamActionContent(urlResolver, _localizer);
			var deliveryInsightsConfigDTO = _configStorage.GetGlobalConfig();
			var summaryType = summaryModel.GetType();
			if (DeliveryStreamActionMessage.ShouldShowDeliveryStreamForSummary(summaryType)) {
				var deliveryStreamActionMessage = new DeliveryStreamActionMessage(summaryModel);

				deliveryStreamActionContent.ResourceUrl = PathHelpers.JSPath("deliverystream/js/foo.js");
				deliveryStreamActionContent.AssetType = summaryModel.AssetName;
				deliveryStreamActionContent.ActionMessage = deliveryStreamActionMessage;
				// Display needs both the ContinuumFeatures visibility and the global delivery
				// insights config being enabled.
				ViewData["deliveryStreamDisplay"] = IsContinuumFeaturesEnabled() &&
					deliveryInsightsConfigDTO.IsEnabled;
				deliveryStreamActionContent.IsDeliveryStreamAssetDeletedOrClosed = summaryModel.IsClosed || summaryModel.IsDeleted;
			}
			ViewData["deliveryStreamActionContent"] = deliveryStreamActionContent;

			// Delivery progress needs Continuum features, a valid config and the side-panel
			// setting for this summary type. When enabled, the view gets a progress layout URL
			// carrying the id and theme query parameters, plus the instance token.
			var isDeliveryInsightsConfigValid = deliveryInsightsConfigDTO.IsValid;
			var shouldShowDeliveryProgress = _sidePanelSettings.ShouldShowDeliveryProgress(summaryType);
			var isDeliveryProgressEnabled = IsContinuumFeaturesEnabled() && isDeliveryInsightsConfigValid && shouldShowDeliveryProgress;
			ViewData["isDeliveryProgressEnabled"] = isDeliveryProgressEnabled;
			if (isDeliveryProgressEnabled) {
				var theme = _userSettings.Theme;
				ViewData["deliveryProgressURL"] = deliveryInsightsConfigDTO.ContinuumInstanceUrl.AddPathAndQuery("canvas/elvira/workitem_progress/progress.layout", new[] { "id", oidToken, "theme", theme });
				ViewData["deliveryProgressToken"] = deliveryInsightsConfigDTO.ContinuumInstanceToken;
			}
			ViewData["continuumProxyURL"] = Url.HttpRouteUrl("ContinuumProxy", new { });
			ViewData["deliveryInsightsProxyURL"] = Url.HttpRouteUrl("DeliveryInsightsProxy", new { });
			// Delivery insights show only when Continuum features are hidden, so insights and
			// delivery progress never appear together.
			ViewData["showDeliveryInsights"] = IsDeliveryInsightsEnabled() && !IsContinuumFeaturesEnabled() && isDeliveryInsightsConfigValid
				&& _sidePanelSettings.ShouldShowDeliveryInsights(summaryType);

			ViewData["appBaseUrl"] = UrlContext.Current.BaseApplicationUrl.AbsoluteUri.TrimEnd(new char[] { '/' });

			Locator.Resolve<IScriptSite>().Uses("V1.Tmpl");

			return ViewWithAppropriateLayout("detail-summary");
		}

		/// <summary>
		/// Fetches the commit stream detail config and forces Display off when the CommitStream
		/// feature is hidden, before handing the config to the view.
		/// </summary>
		protected void CreateCommitStreamViewData() {
			var commitStreamAssetDetailConfig = _commitStreamStorage.GetAssetDetailConfig();
			if (!IsCommitStreamEnabled()) {
				commitStreamAssetDetailConfig.Display = false;
			}
			ViewData["commitStreamAssetDetailConfig"] = commitStreamAssetDetailConfig;
			// The {{mention}} placeholder stays in this URL as literal text.
			ViewData["mentionDetailUrlTemplate"] = new V1Url("~/assetdetail.v1?number={{mention}}").FullUri.AbsoluteUri;
		}

		protected void CreateCommitStreamNewViewData(string assetNumber) {
			var globalConfig = _platformConfig.GetGlobalConfig();
			var platformStreamInstanceModel = new PlatformCommitStreamInstanceViewModel(globalConfig);
			// True only when the platform config is enabled, the CommitStream feature is visible
			// and the asset has a non-empty number.
			ViewData["commitStreamPlatformAvailable"] = platformStreamInstanceModel.Enabled && IsCommitStreamEnabled() && !string.IsNullOrEmpty(assetNumber);
			ViewData["commitStreamProxyUrl"] = platformStreamInstanceModel.PlatformProxyUrl;
			ViewData["globalStreamId"] = platformStreamInstanceModel.StreamId;
			ViewData["assetNumber"] = assetNumber;
		}

		[HttpGet]
		public ActionResult RelationLinks(string oidToken) {
			ViewData["relations"] = _modelBuilder.Relations(oidToken);
			ViewData["oidToken"] = oidToken;
			return View("_relationlinks");
		}

		[HttpGet]
		public ActionResult SummaryTabs(string oidToken) {
			ViewData["summary"] = _modelBuilder.Summary(oidToken);
			// The tab bar is built with the summary action as its selected URL.
			ViewData["bar"] = _modelBuilder.TabBar(oidToken, Url.Action("summary", new { id = oidToken }));
			ViewData["quickaction"] = _modelBuilder.QuickAction(oidToken);
			var rendered = PartialView("_tabbar");
			// Normal requests and child actions get the bare partial. Only direct AJAX calls are
			// wrapped with WithScriptSite.
			if (!Request.IsAjaxRequest() || ControllerContext.IsChildAction) {
				return rendered;
			}
			return WithScriptSite(rendered);
		}

		[EstablishAssetContext("oidToken")]
		[HttpGet]
		public ActionResult Relations(string oidToken) {
			ViewData["oidToken"] = oidToken;
			ViewData["relations"] = _modelBuilder.Relations(oidToken);
			ViewData["conversationStream"] = _modelBuilder.Conversations(oidToken);
			ViewData["speaker"] = _modelBuilder.CurrentlyLoggedInSpeaker();
			return View();
		}

		[HttpGet]
		public JsonNetResult Refresh(string oidToken) {
			// Refresh and AssetInfo overlay the same layout settings onto the summary model, so a
			// change to one should be mirrored in the other.
			var model = _modelBuilder.SummaryWithCustomFields(oidToken);

			model.IsRichTextFirst = _assetDetailLayoutSettings.IsRichTextFirst;
			model.IsColumns = _assetDetailLayoutSettings.IsColumns;
			model.IsDescriptionExpanded = _assetDetailLayoutSettings.IsDescriptionExpanded;
			model.LeftColumnWidth = _assetDetailLayoutSettings.LeftColumnWidth;
			// Pinned fields are stored as one comma-separated string. Null or empty gives an empty
			// list, and "a,b" gives ["a","b"]. Split does no trimming, so "a, b" yields " b".
			model.PinnedFields = string.IsNullOrEmpty(_assetDetailLayoutSettings.PinnedFields) ? new List<string>() : _assetDetailLayoutSettings.PinnedFields.Split(',').ToList();

			return new JsonNetResult(model, JsonSerializerStyle.WebApiStyle);
		}

		[HttpGet]
		public ActionResult AssetInfo(string oidToken, bool? showUnResolvedImportantFieldsAlert) {
			var urlResolver = Locator.Resolve<IUrlResolver>();
			var urlHelper = Locator.Resolve<IUrlHelper>();
			var memberService = Locator.Resolve<IMemberService>();
			var loggedInMember = memberService.CurrentlyLoggedIn();
			var model = _modelBuilder.SummaryWithCustomFields(oidToken); ;

			model.IsRichTextFirst = _assetDetailLayoutSettings.IsRichTextFirst;
			model.IsColumns = _assetDetailLayoutSettings.IsColumns;
			model.IsDescriptionExpanded = _assetDetailLayoutSettings.IsDescriptionExpanded;
			model.LeftColumnWidth = _assetDetailLayoutSettings.LeftColumnWidth;
			model.PinnedFields = string.IsNullOrEmpty(_assetDetailLayoutSettings.PinnedFields) ? new List<string>() : _assetDetailLayoutSettings.PinnedFields.Split(',').ToList();

			ViewData["showUnResolvedImportantFieldsAlert"] = showUnResolvedImportantFieldsAlert;
			ViewData["assetSummary"] = model;
			ViewData["relations"] = _modelBuilder.Relations(oidToken);

			// Each key maps to its text resolved through _localizer, so the client script receives
			// ready-made strings.
			ViewData["localizations"] = new LocalizationModel() {
				name = "assetSummary",
				localizations = new List<string> {
					"Field'Required",
					"FormatError'InvalidNumber",
					"Label'Details'Empty Fields'Show",
					"Label'Details'Empty Fields'Hide",
					"Title'BlockingIssues",
					"Title'Pending Changes Change Warning",
					"Unit'Estimate'Short",
					"Unit'Swag'Grid",
					"Unit'Estimate'Grid",
					"Unit'Estimate'RateDelimiter",
					"Role.Name'System Admin",
					"Role.Name'Member Admin",
					"Role.Name'Project Admin",
					"Role.Name'Project Lead",
					"Role.Name'Team Lead",
					"Role.Name'Team Member",
					"Role.Name'Developer",
					"Role.Name'Tester",
					"Role.Name'Customer",
					"Role.Name'Requestor",
					"Role.Name'Observer",
					"Role.Name'Visitor",
					"Role.Name'Inheritor",
					"Role.Name'No Access",
					"Create'Tag'Prefix",
					"Tag'Search'Placeholder",
					"Tag'Search'Loading",
					"Tag'Search'No'Results"
				}.ToDictionary(k => k, _localizer.Resolve),
			};
			// URLs for client script. detailsUrl and hoverUrl become templates through
			// UrlWithoutAssetContext. refreshDeferred is null unless a subclass overrides
			// RefreshDeferredUrl. The persist* and updatePinnedFields entries target this
			// controller's own POST setters.
			ViewData["urls"] = new Dictionary<string, string> {
				{"queryV1Url", urlResolver.V1Query()},
				{"updateAssetUrl", urlResolver.GetAssetActionUrl(oidToken, "UpdateAsset")},
				{"mentionSearchUrl", urlHelper.Action("Search", "Mention") },
				{"mentionThreadedBaseAssetUrl", urlHelper.Action("ThreadedBaseAsset", "Mention") },
				{"uploadEmbeddedImageUrl", urlHelper.Action("Upload", "EmbeddedImage") },
				{"tinyMceCssUrl", PathHelpers.CssPath("tinymce_overrides.css") },
				{"detailsUrl", UrlWithoutAssetContext(urlResolver.GetAssetSummaryUrl(oidToken), model.AssetName, oidToken)},
				{"hoverUrl", UrlWithoutAssetContext(urlResolver.HoverPath(oidToken), model.AssetName, oidToken)},
				{"imageBaseUrl", urlHelper.Action("Show", "Image")},
				{"defaultAvatarUrl", urlHelper.Avatar(Oid.Null.Token)},
				{"avatarUploadUrl", urlHelper.Action("UploadImage", "Image")},
				{"refresh", urlResolver.GetAssetActionUrl(oidToken, "Refresh")},
				{"refreshDeferred", RefreshDeferredUrl(oidToken)},
				{"tagSearchUrl", urlResolver.TagSearchApi(null)},
				{"persistIsRichTextFirst", urlHelper.Action("SaveIsRichTextFirst", AssetNamingService.AssetNameFrom(model.AssetName))},
				{"persistIsColumns", urlHelper.Action("SaveIsColumns", AssetNamingService.AssetNameFrom(model.AssetName))},
				{"persistIsDescriptionExpanded", urlHelper.Action("SaveIsDescriptionExpanded", AssetNamingService.AssetNameFrom(model.AssetName))},
				{"persistLeftColumnWidth", urlHelper.Action("SaveLeftColumnWidth", AssetNamingService.AssetNameFrom(model.AssetName))},
				{"updatePinnedFields", urlHelper.Action("UpdatePinnedFields", AssetNamingService.AssetNameFrom(model.AssetName))}
			};
			// Identity of the logged-in member (oid, name, avatar) used for the "myself" lookup.
			ViewData["showMyselfLookupConfig"] = new Dictionary<string, string> {
				{"myOid", loggedInMember.Oid.Token},
				{"myName", loggedInMember.DisplayName},
				{"myAvatarOid", loggedInMember.Avatar.Token}
			};

			var rendered = PartialView("AssetInfo");

			if (!Request.IsAjaxRequest() || ControllerContext.IsChildAction) {
				return rendered;
			}

			return WithScriptSite(rendered);
		}

		[EstablishAssetContext("oidToken")]
		[HttpGet]
		public ActionResult History(string oidToken) {
			ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
			CreateCommonViewData(oidToken, Url.Action("history", new { id = oidToken }));

			return ViewWithAppropriateLayout("History");
		}

		[EstablishAssetContext("oidToken")]
		[HttpGet]
		public ActionResult Link(string oidToken, string url) {
			// A URL failing the SafeUrlHelper check sends the user back to the summary page
			// without rendering anything.
			if (!SafeUrlHelper.IsSafe(url)) {
				return RedirectToAction("summary", new { id = oidToken });
			}

			ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);

			// The waiting page receives the target URL as a parameter. The same URL is also passed
			// to CreateCommonViewData as the selected tab.
			var waitingURL = new V1Url("~/waiting.html");
			waitingURL.SetParameter("target", url);
			ViewData["waitingUrl"] = waitingURL.ToString();
			ViewData["linkUrl"] = url;

			CreateCommonViewData(oidToken, url);

			return ViewWithAppropriateLayout("detail-link");
		}

		[EstablishAssetContext("oidToken")]
		[HttpGet]
		public ActionResult Ideas(string oidToken) {
			var model = _modelBuilder.Summary(oidToken);
			ViewData["assetSummary"] = model;
			CreateCommonViewData(oidToken, Url.Action("ideas", new { id = oidToken }));
			return ViewWithAppropriateLayout("detail-ideas");
		}

		[HttpGet]
		public virtual ActionResult Hover(string oid) {
			ViewData["assetHover"] = _modelBuilder.Hover(oid);
			return PartialView();
		}

		/// <summary>
		/// Shared setup for the page actions. bool.TryParse leaves expressAbout false when the
		/// parameter is missing or unparseable, and "true" or "True" gives true.
		/// </summary>
		protected void CreateCommonViewData(string oidToken, string selectedUrl) {
			ViewData["assetSummaryId"] = Gadget.UniqueID();
			ViewData["quickaction"] = _modelBuilder.QuickAction(oidToken);
			ViewData["tabBar"] = _modelBuilder.TabBar(oidToken, selectedUrl);
			ViewData["currentUrl"] = HttpContext.Request.RawUrl;
			ViewData["showOuterTabbar"] = true;
			bool expressAbout;
			bool.TryParse(HttpContext.Request.Params["expressAbout"], out expressAbout);
			ViewData["expressAbout"] = expressAbout;
		}

		/// <summary>
		/// Turns a concrete URL into a template: the URL-encoded oid token becomes {1} first, then
		/// the asset name becomes {0}, both matched case-insensitively. For example,
		/// "/Story.mvc/Summary?oidToken=Story%3a1234" becomes "/{0}.mvc/Summary?oidToken={1}".
		/// Replacing the name first would break the encoded token before it could be matched.
		/// </summary>
		private string UrlWithoutAssetContext(string url, string assetName, string oidToken) {
			return url
				.ReplaceInsensitive(HttpUtility.UrlEncode(oidToken), "{1}")
				.ReplaceInsensitive(assetName, "{0}");
		}

		/// <summary>
		/// These POST actions persist per-user settings and return no content.
		/// </summary>
		[HttpPost]
		public void SaveOpenTab(string tab) {
			_sidePanelSettings.OpenTab = tab;
		}

		[HttpGet]
		public JsonNetResult GetOpenTab() {
			return new JsonNetResult(_sidePanelSettings.OpenTab);
		}

		[HttpPost]
		public void SaveIsRichTextFirst([FromBody] bool isRichTextFirst) {
			_assetDetailLayoutSettings.IsRichTextFirst = isRichTextFirst;
		}
		[HttpPost]
		public void SaveIsColumns([FromBody] bool isColumns) {
			_assetDetailLayoutSettings.IsColumns = isColumns;
		}
		[HttpPost]
		public void SaveIsDescriptionExpanded([FromBody] bool isDescriptionExpanded) {
			_assetDetailLayoutSettings.IsDescriptionExpanded = isDescriptionExpanded;
		}

		[HttpPost]
		public void SaveLeftColumnWidth([FromBody] int leftColumnWidth) {
			_assetDetailLayoutSettings.LeftColumnWidth = leftColumnWidth;
		}

		/// <summary>
		/// Stored exactly as given; Refresh and AssetInfo later split it on commas.
		/// </summary>
		[HttpPost]
		public void UpdatePinnedFields(string pinnedFields) {
			_assetDetailLayoutSettings.PinnedFields = pinnedFields;
		}

		[EstablishAssetContext("oidToken")]
		public ActionResult Scorecard(string oidToken) {
			ViewData["assetSummary"] = _modelBuilder.Summary(oidToken);
			// Gives the scorecard view the Scorecard controller's Index URL for this asset.
			ViewData["url"] = Url.Action("Index", "Scorecard", new { oidToken });
			CreateCommonViewData(oidToken, Url.Action("scorecard", new { id = oidToken }));

			return ViewWithAppropriateLayout("scorecarddetail");
		}

		/// <summary>
		/// Protected helper rather than an action; subclasses call it to render the OKR tab.
		/// okrAppUrl points inside the app when OKR is migrated and to the configured OKR link
		/// otherwise.
		/// </summary>
		protected ActionResult RenderOKR(string oidToken) {
			var urlResolver = Locator.Resolve<IUrlResolver>();
			var featureToggles = Locator.Resolve<FeatureToggles>();
			var model = _modelBuilder.Summary(oidToken);

			ViewData["assetSummary"] = model;
			ViewData["assetToken"] = oidToken;
			ViewData["IsOKRMigrated"] = featureToggles.IsOKRMigrated;
			ViewData["urls"] = new Dictionary<string, string> {
				{"keyResultsSearchUrl", urlResolver.WebApi("GetKeyResults", new { limit = 5 })},
				{"associatedKeyResultsUrl", urlResolver.WebApi("GetKeyResults", new { id = oidToken, limit = 5 })},
				{"associateKeyResultsUrl", urlResolver.WebApi("AssociateKeyResultsToAsset", new { id = oidToken })},
				{"removeAssociatedKeyResultUrl", urlResolver.WebApi("RemoveAssociatedAssetFromKeyResult", new { id = oidToken })},
				{"objectivesSearchUrl", urlResolver.WebApi("GetObjectives", new { limit = 5 })},
				{"associatedObjectivesUrl", urlResolver.WebApi("GetObjectives", new { id = oidToken, limit = 5 })},
				{"associateObjectivesUrl", urlResolver.WebApi("AssociateObjectivesToAsset", new { id = oidToken })},
				{"removeAssociatedObjectiveUrl", urlResolver.WebApi("RemoveAssociatedAssetFromObjective", new { id = oidToken })},
				{"emptyStateSvg", PathHelpers.ImagePath("svg-large/agility-empty-light.svg")},
				{"okrAppUrl", featureToggles.IsOKRMigrated ? new V1Url("~/Rooms2.mvc/okr/objectives/asset").ToString() : featureToggles.OKRLink},
				{"assetApiUrl", new V1Url("~/api/asset").ToString()}
			};

			// True only with the federated auth module enabled and a platform API URL configured.
			ViewData["isPlatformIdentityConfigured"] = Security.IsFederatedAuthModuleEnabled && AppSettings.PlatformApiUrl.HasValue;
			ViewData["platformIdentityNotConfiguredMessage"] = _localizer.Resolve("OKR'PlatformIdentity'NotConfigured");

			CreateCommonViewData(oidToken, Url.Action("okrs", new { id = oidToken }));
			return ViewWithAppropriateLayout("_associated-okrs");
		}

		private bool IsDeliveryInsightsEnabled()
			=> VisibilityExtensions.IsFeatureVisible("DeliveryInsights");

		private bool IsContinuumFeaturesEnabled()
			=> VisibilityExtensions.IsFeatureVisible("ContinuumFeatures");

		private bool IsCommitStreamEnabled() =>
			VisibilityExtensions.IsFeatureVisible("CommitStream");

		/// <summary>
		/// Null means no deferred refresh. AssetWithDeferredController seals an override that
		/// points to its RefreshDeferred action.
		/// </summary>
		protected virtual string RefreshDeferredUrl(string oidToken) =>
			null;
	}
}
