/*
 * Manages planning rooms: the room configuration stored globally per room, the panel settings
 * stored per panel instance, each member's chosen active panels, and a visit count in the user
 * profile. Most operations load the room configuration through GetRoomConfiguration, change it and
 * store it again under RoomConfiguration and the room id. Install, update, uninstall and delete
 * must keep PanelConfig entries in step with the room's installed panels. Validation throws
 * DataException with localized messages.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ElviRa.DocumentStorage;
using ElviRa.Meta;
using ElviRa.Profile;
using ElviRa.Retrieval;
using ElviRa.ServiceLocator;
using static ElviRa.Utility.Extensions.StringExtensions;
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using ElviRa.Web.Panels;
using ElviRa.Web.Util;
using ElviRa.Web.Util.Filters;
using IFilterMeta = ElviRa.Web.Filters.IFilterMeta;

namespace ElviRa.Web.DomainServices
{
	public class PlanningRoomService : RoomService<PlanningRoomDTO>, IPlanningRoomService
	{
		/// <summary>
		/// Repository key names: RoomConfiguration entries are keyed by room id, PanelConfig
		/// entries by panel instance id.
		/// </summary>
		public const string RoomConfiguration = "RoomConfiguration";
		public const string PanelConfig = "PanelConfig";

		public class PanelKeys
		{
			public static readonly string EpicTree = "epic-tree";
			public static readonly string EpicBoard = "epic-board";
			public static readonly string Conversations = "conversations";
			public static readonly string Roadmapping = "roadmapping";
			public static readonly string Analytics = "analytics";
			public static readonly string Scorecard = "scorecard";
			public static readonly string Web = "web";
			public static readonly string RequestBoard = "request-board";
		}

		/// <summary>
		/// Exposed to the base class through DefaultActivePanels. It is separate from
		/// GetActivePanels, which falls back to the first installed panel.
		/// </summary>
		private readonly IEnumerable<string> _defaultActivePanels = new[]
			{PanelKeys.EpicTree, PanelKeys.EpicBoard};

		/// <summary>
		/// Per-member, per-room record of open panels. HasConfiguredActivePanels tells a
		/// deliberately empty selection apart from never having chosen, and GetActivePanels relies
		/// on that.
		/// </summary>
		public class MemberRoomConfig
		{
			public MemberRoomConfig()
			{
				ActivePanels = new List<string>();
			}

			public bool HasConfiguredActivePanels { get; set; }
			public IEnumerable<string> ActivePanels { get; set; }

			public void SetActivePanels(IEnumerable<string> panels)
			{
				// Null is stored as an empty list but still counts as configured.
				ActivePanels = panels ?? new List<string>();
				HasConfiguredActivePanels = true;
			}
		}

		private readonly IUserSettingsService _userSettingsService;
		private readonly IConfigRepository _configRepository;
		private readonly IFilterMeta _filterMeta;
		private readonly ILocalizer _localizer;
		private readonly ISecurityProvider _securityProvider;
		private readonly IScopeContextResolver _scopeContextResolver;

		public PlanningRoomService(IMappingBuilder mapping, IContextManager contextManager, IProfile userProfile,
			IMetaModel meta, IServices services, IUserSettingsService userSettingsService,
			IConfigRepository configRepository, IFilterMeta filterMeta, ILocalizer localizer,
			ISecurityProvider securityProvider, IScopeContextResolver scopeContextResolver) : base(mapping, contextManager, userProfile, meta, services)
		{
			_userSettingsService = userSettingsService;
			_configRepository = configRepository;
			_filterMeta = filterMeta;
			_localizer = localizer;
			_securityProvider = securityProvider;
			_scopeContextResolver = scopeContextResolver;
		}

		protected override IAttributeDefinition Mascot => _meta.GetAttributeDefinition("PlanningRoom.Mascot");
		#region Room Service Overrides

		/// <summary>
		/// Panel configs are found through the room configuration's installed panels, so they are
		/// removed before the room configuration itself. GetRoomConfiguration creates and stores a
		/// default when none is persisted, and that default is removed along with the rest. The
		/// room asset goes last, through the PlanningRoom.Delete operation.
		/// </summary>
		public void Delete(Oid planningRoomOid)
		{
			var id = planningRoomOid.Token;

			var config = GetRoomConfiguration(id);
			if(config != null) {
				UninstallPanels(config);
				RemoveRoomConfiguration(id);
			}
			RemoveMemberActivePanels(id);
			RemovePlanningRoomAsset(planningRoomOid);
		}

		private void RemoveRoomConfiguration(string roomOid)
		{
			_configRepository.DeleteGlobal(RoomConfiguration, roomOid);
		}

		private void RemoveMemberActivePanels(string roomId)
		{
			_configRepository.DeleteGlobal("ActivePanels", roomId);
		}

		private void UninstallPanels(PlanningRoomConfig existingConfig)
		{
			existingConfig.InstalledPanels.ForEach(instance => _configRepository.DeleteGlobal(PanelConfig, instance.Id.ToString()));
		}

		private void RemovePlanningRoomAsset(Oid planningRoomOid)
		{
			var operation = _meta.GetOperation("PlanningRoom.Delete");
			_services.Execute(operation, planningRoomOid);
		}
		#endregion

		#region Room Configuration

		#region Epic Type Configuration	
		/// <summary>
		/// Open epic categories selected in the schemes of the given scope, in their configured
		/// order. Both listing and validation use it.
		/// </summary>
		IMapping<EpicCategory> EpicTypesQuery(string project)
		{
			return _mapping.For<EpicCategory>()
				.Where("SelectedInSchemes.Scopes", project)
				.WhereNotClosed()
				.OrderBy("Order");
		}

		public IList<EpicCategory> LoadEpicTypes(string project)
		{
			return EpicTypesQuery(project).Retrieve();
		}

		private void ValidateEpicType(string epicCategoryOid, string project)
		{
			// The result is discarded. Retrieving the oid within the filtered query serves as the
			// check that the category is one of the scope's open epic types.
			EpicTypesQuery(project).Retrieve(epicCategoryOid);
		}
		#endregion

		#region Panel Configuration

		private void ValidatePanelPerspective(Perspective perspective, string epicType)
		{
			// A perspective must name a project. Program and schedule are optional and are checked
			// only when present, each against that project.
			if(perspective == null || string.IsNullOrWhiteSpace(perspective.Project)) {
				throw new DataException(_localizer.Resolve("Exception'PlanningRoom'Configure'Scope'Required"));
			}

			// Result discarded; retrieving the open scope by id is the check.
			_mapping.For<Scope>().WhereNotClosed().Retrieve(perspective.Project);
			if(perspective.Program.HasValue()) {
				LoadProgram(perspective.Project, false, perspective.Program);
			}
			if(perspective.Schedule.HasValue()) {
				LoadSchedule(perspective.Project, false, perspective.Schedule);
			}
		}

		/// <summary>
		/// Checks run in a fixed order and the first failure throws: known panel type,
		/// configurable, title, URL for URL panels, then perspective and epic type. The last two
		/// are skipped when the panel uses room defaults, and the epic type is looked up within
		/// perspective.Project.
		/// </summary>
		public void ValidatePanelConfiguration(string roomId, string type, string title, string url, bool useRoomDefaults, string epicType, Perspective perspective)
		{
			var roomConfig = GetRoomConfiguration(roomId);
			var panelType = GetPanelType(roomId, type);
			if(panelType == null) {
				throw new DataException(_localizer.Resolve("Exception'PlanningRoom'Configure'InvalidPanelType"));
			}
			if (!panelType.CanConfigure) {
				throw new DataException(_localizer.Resolve("Exception'PlanningRoom'Configure'NotConfigurable'" + panelType.Name));
			}
			if (string.IsNullOrWhiteSpace(title)) {
				throw new DataException(_localizer.Resolve("Exception'PlanningRoom'Configure'Title'Required"));
			}
			if (panelType.HasUrl && string.IsNullOrWhiteSpace(url)) {
				throw new DataException(_localizer.Resolve("Exception'PlanningRoom'Configure'Url'Required"));
			}
			if (panelType.CanConfigurePerspective && !useRoomDefaults) {
				ValidatePanelPerspective(perspective, epicType);
			}
			if (panelType.HasEpicTypeFilter && !useRoomDefaults
				&& !string.IsNullOrWhiteSpace(epicType)) {
				ValidateEpicType(epicType, perspective.Project);
			}
		}

		#endregion

		#endregion

		#region Sidebar

		public IList<RoomMember> GetParticipantsList(string oidToken)
		{
			// The current member sorts first (IsSelf descending), the rest by nickname.
			return _mapping.For<RoomMember>()
				.Where("ParticipatesIn", oidToken)
				.OrderBy("IsSelf", Order.Descending)
				.OrderBy("Nickname")
				.Retrieve();
		}
		#endregion

		#region Experience
		/// <summary>
		/// Returns the member's saved selection once they have chosen, even if it is empty;
		/// otherwise only the first installed panel. E.g. in a room with panels A and B, a member
		/// who never chose gets [A], one who saved an empty selection gets [], and a room with no
		/// panels gives [].
		/// </summary>
		public IEnumerable<string> GetActivePanels(string roomId, int memberId)
		{
			var memberRoomConfig = _configRepository.RetrievePersonal<MemberRoomConfig>(memberId, "ActivePanels", roomId);
			if(memberRoomConfig == null || !memberRoomConfig.HasConfiguredActivePanels) {
				var active = GetRoomConfiguration(roomId).InstalledPanels.FirstOrDefault();
				if(active == null) {
					return new List<string>();
				}
				return new List<string> { active.Id.ToString() };
			}
			return memberRoomConfig.ActivePanels;
		}

		public void SetUserActivePanels(string roomId, int memberId, IEnumerable<string> activePanels)
		{

			// Read-modify-write of the member's personal record. A missing record starts fresh,
			// and saving marks the selection as configured.
			var memberRoomConfig = _configRepository.RetrievePersonal<MemberRoomConfig>(memberId, "ActivePanels", roomId) ?? new MemberRoomConfig();
			memberRoomConfig.SetActivePanels(activePanels);
			_configRepository.StorePersonal(memberId, "ActivePanels", roomId, memberRoomConfig);
		}

		public bool GetHeaderExpandedFilter()
		{
			// bool.Parse accepts only true or false, ignoring case and surrounding white space,
			// and throws on anything else, including null.
			return bool.Parse(ResolverManager.PlanningRoom.HeaderExpanded(_filterMeta).LoadValue());
		}

		/// <summary>
		/// The first call sets HasVisitedPlanningRoom, so later calls return false. It must run
		/// before Visit, because a visit count of 1 also makes the result false.
		/// </summary>
		public bool CheckForFirstVisit()
		{
			var hasVisitedPlanningRoom = _userSettingsService.HasVisitedPlanningRoom;
			if(!hasVisitedPlanningRoom) {
				_userSettingsService.HasVisitedPlanningRoom = true;
			}
			return !hasVisitedPlanningRoom && VisitCount == 0;
		}

		/// <summary>
		/// Never returns null. With nothing persisted it builds a default from the room and stores
		/// it, so the first read also writes.
		/// </summary>
		public PlanningRoomConfig GetRoomConfiguration(string id)
		{
			var persisted = _configRepository.RetrieveGlobal<PersistedRoomConfiguration>(RoomConfiguration, id);
			var room = GetRoom(id);
			if(persisted == null) {
				var config = new PlanningRoomConfig(room);
				_configRepository.StoreGlobal(RoomConfiguration, id, config);
				return config;
			}
			return new PlanningRoomConfig(persisted, room, _configRepository);
		}

		/// <summary>
		/// Increments the profile counter and returns the new total, e.g. a stored 3 becomes 4 and
		/// 4 is returned.
		/// </summary>
		public int Visit()
		{
			var visits = VisitCount + 1;
			VisitCount = visits;
			return visits;
		}

		private int VisitCount
		{
			get
			{
				int visitCount;
				// A missing or non-numeric profile value counts as 0. Invariant culture keeps
				// reading and writing consistent across user cultures.
				if (!int.TryParse(_userProfile["PlanningRoomVisitCount"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out visitCount))
					visitCount = 0;
				return visitCount;
			}
			set
			{
				_userProfile["PlanningRoomVisitCount"].Value = value.ToString(CultureInfo.InvariantCulture);
			}
		}
		#endregion

		#region Panels

		protected override IEnumerable DefaultActivePanels => _defaultActivePanels;

		/// <summary>
		/// Types listed by LimitlessPanels can be installed any number of times, and URL panels
		/// also get a PanelConfig with the URL from new V1Url().FullUri. Any other type is
		/// installed at most once: a second request returns null and stores nothing.
		/// </summary>
		public PanelInstance InstallPanel(string roomId, string panelType)
		{
			var config = GetRoomConfiguration(roomId);
			if (config.LimitlessPanels().Contains(panelType)) {
				var panelInstance = config.InstallPanel(panelType);
				_configRepository.StoreGlobal(RoomConfiguration, roomId, config);

				var instanceType = GetPanelType(roomId, panelType);
				if (instanceType.HasUrl) {
					var panelConfig = new PanelConfig {
						Type = panelType,
						Url = new V1Url().FullUri.AbsoluteUri
					};
					_configRepository.StoreGlobal(PanelConfig, panelInstance.Id.ToString(), panelConfig);
				}
				return panelInstance;
			}
			if (config.InstalledPanels.Count(x => x.Type == panelType) > 0) {
				return null;
			}
			var newPanelInstance = config.InstallPanel(panelType);
			_configRepository.StoreGlobal(RoomConfiguration, roomId, config);
			return newPanelInstance;
		}

		public void UninstallPanel(string roomId, Guid panelId)
		{
			var config = GetRoomConfiguration(roomId);
			var instance = config.InstalledPanels.SingleOrDefault(x => x.Id == panelId);
            if (instance == null) {
                throw new DataException(Locator.Resolve<ILocalizer>().Resolve("Exception'PlanningRoom'Configure'InvalidPanelId"));
			}
			// Removes the instance and its PanelConfig entry, then persists the room without it.
			config.UninstallPanel(panelId);
			_configRepository.DeleteGlobal(PanelConfig, panelId.ToString());
			_configRepository.StoreGlobal(RoomConfiguration, roomId, config);
		}

		/// <summary>
		/// Builds the configuration the same way as GetRoomConfiguration but never stores a
		/// default, so this lookup does not write.
		/// </summary>
		public PanelInstance GetPanel(string roomId, Guid panelId)
		{
			var persisted = _configRepository.RetrieveGlobal<PersistedRoomConfiguration>(RoomConfiguration, roomId);
			var room = GetRoom(roomId);
			PlanningRoomConfig config;
			if(persisted == null) {
				config = new PlanningRoomConfig(room);
			} else {
				config = new PlanningRoomConfig(persisted, room, _configRepository);
			}
			return config.GetPanel(panelId);
        }

		public PanelConfig GetPanelConfig(string roomId, Guid panelId)
		{
			// Panel configs are keyed by panel id alone, so roomId plays no part in the lookup.
			return _configRepository.RetrieveGlobal<PanelConfig>(PanelConfig, panelId.ToString());
		}

		/// <summary>
		/// Falls back to the room's perspective when the panel has no config, or its config has no
		/// perspective, as happens whenever it was saved with room defaults.
		/// </summary>
		public Perspective PanelPerspective(string roomId, Guid panelId)
		{
			var config = GetPanelConfig(roomId, panelId);
			var roomPerspective = GetRoomConfiguration(roomId).Perspective;
			if (config == null)
				return roomPerspective;
			return config.Perspective ?? roomPerspective;
		}

		public IEnumerable<IPanelType> GetAvailablePanels(string roomId)
		{
			var config = GetRoomConfiguration(roomId);
			return config.AvailablePanels();
		}

		public IEnumerable<PanelInstance> GetInstalledPanels(string roomId)
		{
			var config = GetRoomConfiguration(roomId);
			return config.InstalledPanels;
		}

		public IPanelType GetPanelType(string roomId, string panelType)
		{
			// Matches on the type key. Returns null for an unknown type and throws if two
			// available types share the key.
			return GetAvailablePanels(roomId).SingleOrDefault(x => x.Type == panelType);
		}

		/// <summary>
		/// Writes the order straight onto the persisted record, then loads a configuration and
		/// applies the same order through UpdateOrder.
		/// </summary>
		public void SetPanelOrder(string roomId, string[] order)
		{
			var persisted = _configRepository.RetrieveGlobal<PersistedRoomConfiguration>(RoomConfiguration, roomId);
			persisted.PanelOrder = order;
			_configRepository.StoreGlobal(RoomConfiguration, roomId, persisted);
			GetRoomConfiguration(roomId).UpdateOrder(order);
		}

		/// <summary>
		/// Validates, then replaces the panel's PanelConfig with a new object, so earlier settings
		/// not set here are dropped. URL, perspective, single-level and epic type are kept only
		/// when the panel type supports them and room defaults are off. E.g. with useRoomDefaults
		/// true, Perspective is null and isSingleLevel is false, so PanelPerspective falls back to
		/// the room. The returned panel comes from a freshly loaded configuration.
		/// </summary>
		public PanelInstance Update(string roomId, Guid panelId, string title, string url, string epicType, bool useRoomDefaults, Perspective perspective, bool isSingleLevel)
		{
			var roomConfig = GetRoomConfiguration(roomId);
			var panel = roomConfig.GetPanel(panelId);
			if(panel == null) {
				throw new DataException(_localizer.Resolve("Exception'PlanningRoom'Configure'InvalidPanelType"));
			}
			var panelType = GetPanelType(roomId, panel.Type);
            ValidatePanelConfiguration(roomId, panel.Type, title, url, useRoomDefaults, epicType, perspective);
			PanelConfig panelConfig = new PanelConfig {
				Title = title,
				Url = panelType.HasUrl ? url : null,
				Perspective = (panelType.CanConfigurePerspective && !useRoomDefaults) ? perspective : null,
				isSingleLevel = panelType.CanConfigureSingleLevel && !useRoomDefaults && isSingleLevel
			};
			if (panelType.HasEpicTypeFilter && !useRoomDefaults
				&& !string.IsNullOrWhiteSpace(epicType)) {
				panelConfig.FilterBag.Add("EpicType", epicType);
			}
			_configRepository.StoreGlobal(PanelConfig, panelId.ToString(), panelConfig);
			_configRepository.StoreGlobal(RoomConfiguration, roomId, roomConfig);

			var updatedRoomConfig = GetRoomConfiguration(roomId);
		    return updatedRoomConfig.InstalledPanels.Single(x => x.Id == panelId);
		}

		public OidCollection GetPanelScopes(string roomId, string panelId)
		{
			// Guid.Parse throws FormatException for a malformed id. Scopes come from the panel's
			// effective perspective, limited to a single level when its config says so.
			var guid = Guid.Parse(panelId);
			var perspective = PanelPerspective(roomId, guid);
			var isSingleLevel = GetPanel(roomId, guid).PanelConfig.isSingleLevel;

			return _scopeContextResolver.QueryScopeContextAssets(perspective, isSingleLevel).AsOidCollection();
		}

		#endregion
	}
}
