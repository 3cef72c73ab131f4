/*
 * Builds the team-specific parts of the hover and summary models: the quick action, the relations,
 * a tab bar with process and workflow tabs, and the picker that moves workitems to a team. The
 * picker targets the Workitem Team attribute. Its valid-values filter is computed once in the
 * constructor and reused by every MoveWorkitemToTeam call. TabBar depends on the team workspaces
 * feature, the ManageTeams privilege and whether ITeamProcessService reports a process for the
 * team.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Localization;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Details;
using ElviRa.Web.Models.Hovers;
using ElviRa.Web.Persistence;

namespace ElviRa.Web
{
    public class TeamModelBuilder : ModelBuilder<TeamHoverViewModel, TeamSummaryViewModel>
    {
        private readonly TeamSummaryRelationshipBuilder _teamSummaryRelationshipBuilder;
        private readonly TabBarViewModelBuilder _tabBarViewModelBuilder;
        private readonly ITeamProcessService _teamProcessService;
        private readonly ElviRa.Meta.IMetaModel _metaModel;
        private readonly ISecurityProvider _securityProvider;
        private readonly IAttributeDefinition _pickerAttributeDefinition;
        private readonly string _validValuesFilter;

        public TeamModelBuilder(TeamSummaryRelationshipBuilder teamSummaryRelationshipBuilder,
                                TabBarViewModelBuilder tabBarViewModelBuilder,
                                ITeamProcessService teamProcessService,
                                IDatabase database,
                                IStreamService streamService,
                                IMemberService memberService,
                                ILinkService linkService,
                                ElviRa.Meta.IMetaModel metaModel,
                                ISecurityProvider securityProvider)
            : base(database, streamService, memberService, linkService)
        {
            _teamSummaryRelationshipBuilder = teamSummaryRelationshipBuilder;
            _tabBarViewModelBuilder = tabBarViewModelBuilder;
            _teamProcessService = teamProcessService;
            _metaModel = metaModel;
            _securityProvider = securityProvider;
            var workitemAssetType = _metaModel.GetAssetType("Workitem");
            _pickerAttributeDefinition = workitemAssetType.GetAttributeDefinition("Team");
            // The filter is derived from a blank Workitem asset, so it reflects no particular
            // workitem's values.
            _validValuesFilter = ValidValuesHelper.GetValidValuesFilter2(new StandardAsset(workitemAssetType), _pickerAttributeDefinition);
        }

        public override object Relations(string oidToken)
        {
            return _teamSummaryRelationshipBuilder.Create(oidToken);
        }

        public override QuickAction QuickAction(string oidToken)
        {
            var action = QuickActionIfReadOnly(oidToken);
            if (action == null)
            {
                action = new QuickAction();
                action.Href = "popup:Widgets/Details/QuickEditTeam?oid=" + oidToken;
                action.TextKey = "Link'Edit";
            }
            return action;
        }

        public override TabBarViewModel TabBar(string oidToken, string selected)
        {
            // The process tab needs both the TeamWorkspaces feature and the ManageTeams privilege.
            // The workflow tab also needs the team to have a process, and HasProcess is called
            // only when the first condition holds.
            var teamsFeatureVisible = Web.Visibility.VisibilityExtensions.IsFeatureVisible("TeamWorkspaces") && _securityProvider.HasPrivilege("ManageTeams");
            var scopeProcessAvailable = teamsFeatureVisible && _teamProcessService.HasProcess(Oid.FromToken(oidToken, _metaModel));

            // WithLinks and both WithTab calls record state on the injected builder before Build
            // runs; a false visibility flag just skips that tab.
            return _tabBarViewModelBuilder
                .WithLinks()
                .WithTab("Label'Details'ProcessTab", "process", teamsFeatureVisible)
                .WithTab("Label'Details'WorkflowTab", "workflow", scopeProcessAvailable)
                .Build("team", oidToken, selected);
        }

        /// <summary>
        /// Returns the picker model for moving the workitems in the given list context to a team,
        /// with separate profiles for affected and non-affected items.
        /// </summary>
        public MoveToAssetViewModel MoveWorkitemToTeam(string token)
        {
            var moveToTeamPickerViewModel =
                new MoveToAssetViewModel
                {
                    AssetListContextToken = token,
                    PickerAttributeDefinition = _pickerAttributeDefinition,
                    Instructions = V1LocalizableString.Create("Text'MoveToTeam"),
                    ItemsProfilePath = "//Widgets/Popups/MoveToTeam/Items",
                    NonEffectedItemsProfilePath = "//Widgets/Popups/MoveToTeam/NonEffectedItems",
                    InputId = Gadget.UniqueID(),
                    LookupId = Gadget.UniqueID(),
                };

            // A single-choice Team lookup that allows unassigned, using the filter cached by the
            // constructor.
            moveToTeamPickerViewModel.LookupOptions= new Dictionary<string, object>();
            moveToTeamPickerViewModel.LookupOptions["lookupType"] = "single";
            moveToTeamPickerViewModel.LookupOptions["assetType"] = "Team";
            moveToTeamPickerViewModel.LookupOptions["showSuggestions"] = false;
            moveToTeamPickerViewModel.LookupOptions["allowUnassigned"] = true;
            moveToTeamPickerViewModel.LookupOptions["allowAny"] = false;
            moveToTeamPickerViewModel.LookupOptions["showMyself"] = false;
            moveToTeamPickerViewModel.LookupOptions["listMode"] = "compact";
            moveToTeamPickerViewModel.LookupOptions["validvaluesfilter"] = _validValuesFilter;
            moveToTeamPickerViewModel.LookupOptions["searchableFields"] = this.GetSearchableFields();

            return moveToTeamPickerViewModel;
        }

        /// <summary>
        /// Takes every searchable attribute of each concrete type related through Workitem.Team,
        /// maps it to its base definition where one exists, and yields its token. Tokens are not
        /// deduplicated, and the sequence is evaluated lazily.
        /// </summary>
        private IEnumerable<string> GetSearchableFields()
        {
            return this._pickerAttributeDefinition.RelatedAssetType.ConcreteAssetTypes
                .SelectMany(assetType => assetType.GetAllAttributeDefinitions().Where(def => def.IsSearchable))
                .Select(def => def.Base ?? def)
                .Select(def => def.Token);
        }
    }
}
