/*
 * Builds the epic views of the details pages. It delegates to the shared ModelBuilder base and to
 * the relationship and dashboard builders, then adds the epic color, the edit link, the tabs and
 * the popup settings. The Workitem.Super attribute and its valid-values filter are resolved once,
 * in the constructor. Every MoveToEpic call reuses them, so a change to the meta model after
 * construction does not reach this instance.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Licensing;
using ElviRa.Licensing.Managers;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices
{
    public class EpicModelBuilder : ModelBuilder<EpicHoverViewModel, EpicSummaryViewModel>
    {
        private readonly EpicDashboardModelBuilder _epicDashboardModelBuilder;
        private readonly EpicSummaryRelationshipBuilder _epicSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly IVisualizationService _visualizationService;
        private readonly IMetaModel _metaModel;
        /// <summary>
        /// Computed once from the Super attribute, so every Move to Epic lookup receives the same
        /// filter string.
        /// </summary>
        private readonly string _validValuesFilter;
        private readonly IAttributeDefinition _pickerAttributeDefinition;
        private readonly FeatureToggles _features;

        public EpicModelBuilder(EpicSummaryRelationshipBuilder epicSummaryRelationshipBuilder, EpicDashboardModelBuilder epicDashboardModelBuilder, TabBarViewModelBuilder tabBarViewModelBuilder, IDatabase database, IStreamService streamService, IMemberService memberService, IVisualizationService visualizationService, ILinkService linkService, IMetaModel metaModel, FeatureToggles features)
            : base(database, streamService, memberService, linkService)
        {
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _visualizationService = visualizationService;
            _metaModel = metaModel;
            _epicSummaryRelationshipBuilder = epicSummaryRelationshipBuilder;
            _epicDashboardModelBuilder = epicDashboardModelBuilder;
            _features = features;
            // The picker attribute is Workitem.Super. Its related asset type later decides which
            // concrete types GetSearchableFields scans.
            var epicType = _metaModel.GetAssetType("Workitem");
            _pickerAttributeDefinition = epicType.GetAttributeDefinition("Super");
            _validValuesFilter = ValidValuesHelper.GetValidValuesFilter2(new StandardAsset(epicType), _pickerAttributeDefinition);
        }

        public override SummaryViewModel Summary(string oidToken)
        {
            var summary = base.Summary(oidToken);
            // The cast assumes the base builder returns an EpicSummaryViewModel for this builder's
            // summary type. The summary then takes its color from the epic's type.
            summary.ColorName = ((EpicSummaryViewModel)summary).Type.ColorName;
            return summary;
        }

        public override QuickAction QuickAction(string oidToken)
        {
            // A read-only action from the base comes first. The edit popup is offered only when
            // that action is null, with the raw token appended to the URL.
            var quickAction = QuickActionIfReadOnly(oidToken);
            if (null == quickAction)
            {
                quickAction = new QuickAction
                {
                    Href = "popup:Widgets/Details/QuickEditEpic?oid=" + oidToken,
                    TextKey = "Link'Edit"
                };
            }
            return quickAction;
        }

        public override object Relations(string oidToken)
        {
            return _epicSummaryRelationshipBuilder.Create(oidToken);
        }

        public EpicDashboardViewModel Dashboard(string oidToken)
        {
            // The dashboard color comes from its Type, in the same way as the summary color.
            var dashboard = _epicDashboardModelBuilder.Create(oidToken);
            dashboard.ColorName = dashboard.Type.ColorName;
            return dashboard;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // The dashboard tab needs the EpicDashboard license. Both visualization tabs use the
            // same visibility check for this epic, and the OKRs tab needs either of the two OKR
            // flags.
            var isEpicDashboardLicensed = LicenseExtensions.IsLicensed("EpicDashboard", LicenseDimension.Named);

            return _tabBarViewModelBuilder
                .WithLinks()
                .WithTab("Label'Details'DashboardTab", "dashboard", isEpicDashboardLicensed)
                .WithVisualization("Label'Details'VisualizeTab'DrillDown", "VisualizeDrillDown", _visualizationService.IsVisualizationEnabled(oidToken))
                .WithVisualization("Label'Details'VisualizeTab'Topology", "VisualizeTopology", _visualizationService.IsVisualizationEnabled(oidToken))
                .WithIdeas()
                .WithTab("Label'Details'OkrsTab", "okrs", _features.IsOKRLinkEnabled || _features.IsOKRMigrated)
                .Build("epic", oidToken, selected);
        }

        /// <summary>
        /// Builds the Move to Epic popup model for the given asset-list context token. InputId and
        /// LookupId get fresh ids from Gadget on every call.
        /// </summary>
        public MoveToAssetViewModel MoveToEpic(string token)
        {
            var moveToEpicModel = new MoveToAssetViewModel
            {
                AssetListContextToken = token,
                PickerAttributeDefinition = _pickerAttributeDefinition,
                Instructions = V1LocalizableString.Create("Text'MoveToSuper"),
                ItemsProfilePath = "//Widgets/Popups/MoveToEpic/Items",
                NonEffectedItemsProfilePath = "//Widgets/Popups/MoveToEpic/NonEffectedItems",
                InputId = Gadget.UniqueID(),
                LookupId = Gadget.UniqueID()
            };
            // These name-value options go to the lookup: single selection of Epic assets,
            // unassigned allowed, no suggestions, no any or myself entries, and a compact list.
            moveToEpicModel.LookupOptions = new Dictionary<string, object>();
            moveToEpicModel.LookupOptions["lookupType"] = "single";
            moveToEpicModel.LookupOptions["assetType"] = "Epic";
            moveToEpicModel.LookupOptions["showSuggestions"] = false;
            moveToEpicModel.LookupOptions["allowUnassigned"] = true;
            moveToEpicModel.LookupOptions["allowAny"] = false;
            moveToEpicModel.LookupOptions["showMyself"] = false;
            moveToEpicModel.LookupOptions["listMode"] = "compact";
            moveToEpicModel.LookupOptions["validvaluesfilter"] = _validValuesFilter;
            // The searchable fields are stored as a lazy query, which runs each time the options
            // are enumerated rather than here.
            moveToEpicModel.LookupOptions["searchableFields"] = GetSearchableFields();
            return moveToEpicModel;
        }

        /// <summary>
        /// Rank by WSJF sets no picker attribute, lookup options or non-affected list, only the
        /// token, the instructions and the item grid path.
        /// </summary>
        public MoveToAssetViewModel RankByWsjf(string token)
        {
            var rankByWsjfModel = new MoveToAssetViewModel
            {
                AssetListContextToken = token,
                Instructions = V1LocalizableString.Create("Text'RankByWSJFInstructionExclusions"),
                ItemsProfilePath = "//Widgets/Popups/RankByWsjf/Items",
                NonEffectedItemsProfilePath = null
            };

            return rankByWsjfModel;
        }

        public EpicDeliveryProgressViewModel EpicDeliveryProgressRelations(string oidToken)
        {
            return _epicSummaryRelationshipBuilder.EpicDeliveryProgressRelations(oidToken);
        }

        private IEnumerable<string> GetSearchableFields()
        {
            // Collects the searchable attribute tokens of every concrete type the picker can
            // relate to. A definition that has a Base reports the base's token, and one without a
            // Base reports its own token.
            return _pickerAttributeDefinition.RelatedAssetType
                .ConcreteAssetTypes
                .SelectMany(assetType => assetType.GetAllAttributeDefinitions().Where(def => def.IsSearchable))
                .Select(def => def.Base ?? def)
                .Select(def => def.Token);
        }
    }
}
