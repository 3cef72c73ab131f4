/*
 * Builds the team room page models from stored room data, the current room and scope context,
 * configuration and repositories. TeamRoomViewModelBuilder.Build is the composing step: it asks
 * the endowment service for builders of the room summary, owner list, options and speaker models,
 * each endowed with its own input, and combines their results with team room service data, plugin
 * and panel instances and the Estimably setting. TeamRoomSummaryViewModelBuilder copies one stored
 * room record into a summary. TeamRoomOptionsViewModelBuilder gathers panel, filter and header
 * state plus an edit-stories right.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Controllers;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Conversations;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.Persistence;
using ElviRa.Web.Visibility;
using ElviRa.ServiceLocator;
using ElviRa.Web.Models.Room;

namespace ElviRa.Web.ModelBuilders {

    /// <summary>
    /// Copies one stored team room record, looked up through the Oid it was given, field by field
    /// into a summary model.
    /// </summary>
    public class TeamRoomSummaryViewModelBuilder : IBuildAViewModel<TeamRoomSummaryViewModel> {

        private readonly IDatabase _database;
        private readonly ITeamRoomPluginRepository _configRepository;
        private readonly Oid _input;

        public TeamRoomSummaryViewModelBuilder(Oid input, IDatabase database, ITeamRoomPluginRepository configRepository) {
            _database = database;
            _configRepository = configRepository;
            _input = input;
        }

        /// <summary>
        /// No null check follows, so a missing team room fails here.
        /// </summary>
        public TeamRoomSummaryViewModel Build() {
            // The token of the Oid, not the Oid itself, is the key passed to the database lookup.
            var teamRoom = _database.FindById<TeamRoomDTO>(_input.Token);

            // hasPlugins reflects whether any plugin definition is registered at all, not whether
            // this room has one installed. IsDefaultScopeClosed falls back to false when the
            // stored value is unset.
            var viewModel = new TeamRoomSummaryViewModel {
                Oid = teamRoom.Oid,
                Title = teamRoom.Name,
                Description = teamRoom.Description,
                ProgramOid = teamRoom.Program,
                ValueStreamOid = teamRoom.ValueStream,
                ScheduleOid = teamRoom.Schedule,
                ScopeOid = teamRoom.Project,
                ProjectBeginDate = teamRoom.ProjectBeginDate,
                TeamOid = teamRoom.Team,
                MascotOid = teamRoom.MascotOid, 
                hasPlugins = _configRepository.GetDefinitions().Any(),
                IsKanban = teamRoom.IsKanban,
                FilterByTeam = teamRoom.FilterByTeam,
                DefaultScopeOid = teamRoom.DefaultScope,
                IsDefaultScopeClosed = teamRoom.IsDefaultScopeClosed.GetValueOrDefault(),
                DefaultCustomerOid = teamRoom.DefaultCustomer,
                ShowReportByWorkItemCount = teamRoom.ShowReportByWorkItemCount
            };

            return viewModel;
        }
    }

    /// <summary>
    /// Builds the full team room page model for one room, combining context-driven sub-models with
    /// plugin and panel lists keyed by that room.
    /// </summary>
    public class TeamRoomViewModelBuilder : IBuildAViewModel<TeamRoomViewModel> {
        private readonly IContextManager _contextManager;
        private readonly ITeamRoomService _teamRoomService;
        private readonly ISecurityProvider _securityProvider;
        private readonly IMemberService _memberService;
        private readonly ITeamRoomPluginRepository _pluginConfigRepository;
        private readonly ITeamRoomPanelRepository _panelConfigRepository;
        private readonly IProvideConfigurationData _configuration;
        private readonly IEndowObjects _endowmentService;
        /// <summary>
        /// Its token keys the plugin and panel lookups, while the summary and options sub-models
        /// are endowed with context values instead.
        /// </summary>
        private readonly Oid _input;

        /// <summary>
        /// Not referenced in the code shown here.
        /// </summary>
        private const int MaximumNumberOfClosedIterations = 6;

        public TeamRoomViewModelBuilder(Oid input, IContextManager contextManager, ITeamRoomService teamRoomService, ISecurityProvider securityProvider, IMemberService memberService, ITeamRoomPluginRepository pluginConfigRepository, ITeamRoomPanelRepository panelConfigRepository, IProvideConfigurationData configuration, IEndowObjects endowmentService) {
            _contextManager = contextManager;
            _teamRoomService = teamRoomService;
            _securityProvider = securityProvider;
            _memberService = memberService;
            _pluginConfigRepository = pluginConfigRepository;
            _panelConfigRepository = panelConfigRepository;
            _configuration = configuration;
            _endowmentService = endowmentService;
            _input = input;
        }

        public TeamRoomViewModel Build() {
            // A null result counts as unconfigured and turns hasEstimably off.
            string estimablyServerUrl = _configuration.GetString("EstimablyServerUrl", null);

            // The room summary is built from the room context, while plugins and panels use the
            // input Oid token.
            var teamRoomSummary = _endowmentService.Endow(_contextManager.RoomContext).With<IBuildAViewModel<TeamRoomSummaryViewModel>>().Build();

            // canEditTeamRoom short-circuits on a null primary scope, so HasRight is only asked
            // about a real scope. allReleases is null when no summary was built, and otherwise
            // comes from the summary's value stream. hasEstimably needs both a non-empty server
            // URL and the Estimably feature to be visible, so a configured URL alone does not turn
            // it on.
            var viewModel = new TeamRoomViewModel {
                teamRoomSummary = teamRoomSummary,
                ownerList = _endowmentService.Endow(_teamRoomService.GetParticipantsList()).With<IBuildAViewModel<IEnumerable<RoomOwnerViewModel>>>().Build(),
                canEditTeamRoom = !_contextManager.PrimaryScopeContext.IsNull && _securityProvider.HasRight("EditRoom",_contextManager.PrimaryScopeContext),
                firstTime = _teamRoomService.CheckForFirstVisit(),
                allIterations = _teamRoomService.GetAllIterations(),
                allReleases = teamRoomSummary != null ? _teamRoomService.GetReleases(teamRoomSummary.ValueStreamOid) : null,
                teamRoomOptions = _endowmentService.Endow(_contextManager.PrimaryScopeContext).With<IBuildAViewModel<TeamRoomOptionsViewModel>>().Build(),
                conversationSpeaker = _endowmentService.Endow(_memberService.CurrentlyLoggedIn()).With<IBuildAViewModel<ConversationSpeakerViewModel>>().Build(),
                plugins = GetPluginInstances(_input.Token),
                registeredPlugins = _pluginConfigRepository.GetDefinitions(),
                installedPanels = _panelConfigRepository.GetPanelInstancesByRoom(_input.Token),
                estimablyServerUrl = estimablyServerUrl,
                hasEstimably =  !string.IsNullOrEmpty(estimablyServerUrl) && VisibilityExtensions.IsFeatureVisible("Estimably")
            };
            return viewModel;
        }

        /// <summary>
        /// Returns a new list with the room's panel plugin instances first and its dynamic web
        /// panel instances after them, both looked up by the same room token.
        /// </summary>
        private IEnumerable<PluginInstance> GetPluginInstances(string oidToken) {
            var panelPlugins = _pluginConfigRepository.GetInstances(oidToken);
            var dynamicPanelPlugins = _pluginConfigRepository.GetDynamicWebPanelInstances(oidToken);

            var plugins = new List<PluginInstance>();

            // Null plugin instances are skipped; the dynamic list is added without a check, so it
            // must not be null.
            if(panelPlugins != null)
                plugins.AddRange(panelPlugins);
            
            plugins.AddRange(dynamicPanelPlugins);

            return plugins;
        }
    }

    /// <summary>
    /// Collects per-view option state from the team room service together with an edit-stories
    /// right.
    /// </summary>
    public class TeamRoomOptionsViewModelBuilder : IBuildAViewModel<TeamRoomOptionsViewModel> {
        private readonly Oid _input;
        private readonly ITeamRoomService _teamRoomService;
        private readonly IContextManager _contextManager;
        private readonly ISecurityProvider _security;

        public TeamRoomOptionsViewModelBuilder(Oid input, ITeamRoomService teamRoomService, IContextManager contextManager, ISecurityProvider security) {
            _input = input;
            _teamRoomService = teamRoomService;
            _contextManager = contextManager;
            _security = security;
        }
        /// <summary>
        /// canEditStories tests the input Oid for null but checks the right against the primary
        /// scope context.
        /// </summary>
        public TeamRoomOptionsViewModel Build() {
            // Each call returns a new options model. For example, a null input Oid gives
            // canEditStories false without any right being checked.
            return new TeamRoomOptionsViewModel {
                activePanels = _teamRoomService.GetActivePanels(),
                activeParticipantFilter = _teamRoomService.GetActiveParticipantFilter(),
                canEditStories = !_input.IsNull && _security.HasRight("EditStories", _contextManager.PrimaryScopeContext),
                isHeaderExpanded = _teamRoomService.GetHeaderExpandedFilter()
            };
        }
    }
}
