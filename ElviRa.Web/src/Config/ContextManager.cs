/*
 * Works out the page's current context: the primary scope, the set of scopes in view, the
 * schedule, scope label, team, iteration and asset context. It reads these from tokens in a
 * ContextManagerSettings object. When the room has significance, most values come from the room
 * instead, and the setters that call GuardRoom throw. Configure sets up the room first and then
 * the scope and asset values. Most results are built lazily and cached in private fields for the
 * life of the instance, and each setter resets only its own field. Several getters also write
 * corrected tokens back into the settings. Serialize writes the resolved state as JSON.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Web.Routing;
using ElviRa.Meta;
using ElviRa.Utility;
using ElviRa.Web.Gadgets;
using ElviRa.Web.Models.TeamRoom;
using ElviRa.Web.Util;

namespace ElviRa.Web.Config
{
    public class ContextManager : IContextManager, IJsonSerializable
    {
        private readonly ContextManagerSettings _settings;
        private readonly IMetaModel _metaModel;
        private readonly IServices _services;
        private readonly IRetrieveData _retriever;
        private readonly IScopeContextResolver _scopeContextResolver;
		private readonly IRoom _room;

        /// <summary>
        /// Starts as an empty dictionary. Configure replaces it only when a FilterAttributeValues
        /// parameter is present.
        /// </summary>
        public HybridDictionary FilterAttributeValues { get; set; } = new HybridDictionary();

        public ContextManager(ContextManagerSettings settings, IMetaModel metaModel, IServices services, IRetrieveData retriever, IScopeContextResolver scopeContextResolver, IRoom room)
        {
            _settings = settings;
            _metaModel = metaModel;
            _services = services;
	        _retriever = retriever;
            _scopeContextResolver = scopeContextResolver;
			_room = room;
		}

        public void Configure(IDictionary parms)
        {
			//NOTE: the room needs to be setup before the other properties are configured, so they can safely refer to the room.
			_room.ChangeRoom(parms["RoomContext"]);

            // Assigns the backing field directly. This skips the visibility check and the settings
            // write-back that the PrimaryScopeContext getter does when the field is empty, and it
            // takes the parameter when present, else the stored token.
            _primaryScopeContext = Helper.ToOid(parms["PrimaryScopeContext"] ?? _settings.PrimaryScopeContextToken);
			
            // This assignment goes through the AssetContext setter, so the chosen value is also
            // stored as a token in the settings.
            AssetContext = Helper.TryToOid(parms["AssetContext"] ?? _settings.AssetContextToken);
            // These setters store only the token in the settings. Each later read of
            // AssetListContext or Bubble builds a new OidCollection from that token.
            AssetListContext = new OidCollection((string) parms["AssetListContext"] ?? _settings.AssetListContextToken, _metaModel);
            Bubble = new OidCollection((string)parms["Bubble"] ?? _settings.BubbleToken, _metaModel);

            string filterAttributeValues = (string)parms["FilterAttributeValues"];
            if (filterAttributeValues != null)
            {
                // The cast throws InvalidCastException if the parsed JSON is not an object that
                // parses to a HybridDictionary.
                FilterAttributeValues = (HybridDictionary)Json.Default.Parse(filterAttributeValues);
            }
        }

        /// <summary>
        /// These private token wrappers read from and write to the shared settings object, so the
        /// resolvers below keep their corrections there.
        /// </summary>
        private string SingleLevelToken
        {
            get { return _settings.SingleLevelToken; }
            set { _settings.SingleLevelToken = value; }
        }

		private string SingleLevelDefaultToken
		{
			get { return _settings.SingleLevelDefaultToken; }
		}

        private string ShowClosedToken
        {
            get { return _settings.ShowClosedToken; }
            set { _settings.ShowClosedToken = value; }
        }

		private string ScopeLabelToken
		{
			get { return _settings.ScopeLabelToken; }
			set { _settings.ScopeLabelToken = value; }
		}

		private string ScheduleToken
		{
			get { return _settings.ScheduleToken; }
			set { _settings.ScheduleToken = value; }
		}

	    private string PlanningTeamToken
	    {
		    get { return _settings.PlanningTeamToken; }
		    set { _settings.PlanningTeamToken = value; }
	    }

	    private string PlanningIterationToken
	    {
		    get { return _settings.PlanningIterationToken; }
		    set { _settings.PlanningIterationToken = value; }
	    }

		public Oid ScopeLabelContext
		{
			get
			{
			    // When a room is in effect, the room's program context is returned and the saved
			    // label token is ignored. Otherwise the label is resolved once and cached.
			    return _room.HasSignificance
				    ? _room.ProgramContext
				    : _scopeLabelContext ?? (_scopeLabelContext = ResolveScopeLabelContext());
			}
			set
			{
				GuardRoom();
                // A null Oid is stored as the token "-". Clearing the cache makes the next read
                // check the new token against the selected projects again.
                ScopeLabelToken = value.IsNull ? "-" : value.ToString();
				_scopeLabelContext = null;
			}
		}

		private Oid _scopeLabelContext;

		/// <summary>
		/// Keeps the saved label only if at least one selected project lists it in its ScopeLabels
		/// values. Otherwise it returns Oid.Null and rewrites the stored token to "-". The lookup
		/// runs SelectedProjects, which can trigger the scope query.
		/// </summary>
		private Oid ResolveScopeLabelContext()
        {
            Oid contextOid = Helper.TryToOid(ScopeLabelToken);
            if (contextOid.IsNull)
                return contextOid;

            Oid scopeLabelLocal = contextOid;
            bool isNoProgramFilterValid = SelectedProjects.Any(asset => asset.GetAttribute("ScopeLabels").Values.Contains(scopeLabelLocal));

            if (!isNoProgramFilterValid)
            {
                contextOid = Oid.Null;
                ScopeLabelToken = "-"; 
            }
            return contextOid;
        }

        /// <summary>
        /// Works like ScopeLabelContext, but the room supplies its ScheduleContext, and validation
        /// checks each selected project's Schedule attribute.
        /// </summary>
        public Oid UserSelectedSchedule
		{
			get
			{
                if (_room.HasSignificance)
                    return _room.ScheduleContext;

                if (_userSelectedSchedule == null)
                    _userSelectedSchedule = ResolveUserSelectedSchedule();
                return _userSelectedSchedule;
			}
			set
			{
				GuardRoom();
                ScheduleToken = value.IsNull ? "-" : value.ToString();
				_userSelectedSchedule = null;
            }
        }

		private Oid _userSelectedSchedule;
	    
		/// <summary>
		/// If no selected project uses the saved schedule, the token is reset to "-" and Oid.Null
		/// is returned.
		/// </summary>
		private Oid ResolveUserSelectedSchedule()
        {
            Oid contextOid = Helper.TryToOid(ScheduleToken);
            if (contextOid.IsNull)
                return contextOid;

            Oid scheduleLocal = contextOid;
            bool isNoTimeboxFilterValid = SelectedProjects.Any(asset => asset.GetAttribute("Schedule").Values.Contains(scheduleLocal));

            if (!isNoTimeboxFilterValid)
            {
                contextOid = Oid.Null;
                ScheduleToken = "-";
            }
            return contextOid;
        }

        public Oid UserSelectedStrategicTheme
        {
            get { return _room.HasSignificance ? _room.StrategicThemeContext : Oid.Null; }
        }

		public Oid ScheduleContext
		{
			get
			{
				// The choices are tried in order: the schedule the user selected; Oid.Null for a
				// team room with no schedule; the primary scope's own schedule if a scope in the
				// current context also uses it; otherwise Oid.Null.
				if (_scheduleContext == null)
				{
					if (!UserSelectedSchedule.IsNull)
						_scheduleContext = UserSelectedSchedule;
					else if (_room.HasSignificance && UserSelectedSchedule.IsNull && string.Equals(_room.Oid.AssetType.Token, "TeamRoom"))
						_scheduleContext = Oid.Null; //NOTE: kanban team rooms use null for the schedule context.
					else if (!PrimaryScopeContext.IsNull && PrimaryScopeScheduleIsInScopeContextSchedules)
						_scheduleContext = PrimaryScopeSchedule;
					else
						_scheduleContext = Oid.Null;
				}
				return _scheduleContext;
			}
		}

	    private Oid _scheduleContext;

		private bool PrimaryScopeScheduleIsInScopeContextSchedules
		{
			get { return ScopeContextSchedules.Contains(PrimaryScopeSchedule); }
		}

		/// <summary>
		/// Builds a new list of the distinct Schedule values of the scope context assets on every
		/// access. Only the asset list underneath is cached.
		/// </summary>
		private OidCollection ScopeContextSchedules
		{
			get
			{
				var scopeContextSchedules = new OidCollection();
				foreach (var assetScope in ScopeContextAssets)
				{
					Oid schedule = (Oid) assetScope.GetAttribute("Schedule").Value;
				    if (!scopeContextSchedules.Contains(schedule))
				        scopeContextSchedules.Add(schedule);
				}
				return scopeContextSchedules;
			}
		}

		public OidCollection ActiveTimeboxes
		{
			get { return _activeTimeboxes ?? (_activeTimeboxes = QueryActiveTimeboxes()); }
		}

	    private OidCollection _activeTimeboxes;

		/// <summary>
		/// The getter returns the validated PrimaryScopeContext, not the raw stored token.
		/// </summary>
		public string PrimaryScopeContextToken
		{
			get { return PrimaryScopeContext.Token; }
			set
			{
				var newPrimaryScopeContext = Oid.FromToken(value, _metaModel);

				// Any non-null Oid whose asset type is not Scope is rejected with
				// ArgumentException. A null Oid is accepted and means no primary scope.
				if (!newPrimaryScopeContext.IsNull && (newPrimaryScopeContext.AssetType.Token != "Scope"))
					throw new ArgumentException("Scope Oid required");

                // Clearing the cached field makes the next PrimaryScopeContext read check the new
                // token against the visible scopes.
                _primaryScopeContext = null;
                _settings.PrimaryScopeContextToken = value;
			}
		}

        /// <summary>
        /// With no schedules the query is skipped and an empty collection is returned. Otherwise it
        /// fetches the timeboxes whose state is Active and whose schedule is one of the context
        /// schedules.
        /// </summary>
        private OidCollection QueryActiveTimeboxes()
        {
            if (ScopeContextSchedules.Count == 0)
                return new OidCollection();

            IAssetType timeboxType = _metaModel.GetAssetType("Timebox");
           
            Query2 query = new Query2(timeboxType);

            query.Filter2 = new QueryFilter2("AssetState='Active';Schedule=$Schedules", timeboxType);
            query.FilterContext.Add("$Schedules", ScopeContextSchedules);

            return _retriever.Retrieve(query).Assets.AsOidCollection();
        }

        public Oid PrimaryScopeSchedule
		{
			get
			{
			    return PrimaryScopeAsset != null ? (Oid)PrimaryScopeAsset.GetAttribute("Schedule").Value : Oid.Null;
			}
		}

	    public Asset PrimaryScopeAsset
	    {
	        get
	        {
	            // Searches the flattened tree of visible scopes for the primary scope. The result
	            // is cached only when the scope is found, so a miss is searched again on the next
	            // call.
	            if (_primaryScopeAsset == null && !PrimaryScopeContext.IsNull)
	                _primaryScopeAsset = AllVisibleScopes.Flatten().FirstOrDefault(asset => asset.Oid == PrimaryScopeContext);
	            return _primaryScopeAsset;
	        }
	    }

	    private Asset _primaryScopeAsset;

        public Oid RoomContext
        {
            get { return _room.Oid; }
        }
		
		/// <summary>
		/// These AddContext overloads add the room token only when a room is in effect. Otherwise
		/// they leave their target unchanged.
		/// </summary>
		public void AddContext(V1Url url)
		{
			if (_room.HasSignificance)
				url.SetParameter("RoomContext", RoomContext.Token);
		}

        public void AddContext(RouteValueDictionary routeValues)
		{
			if (_room.HasSignificance)
			{
				// RouteValueDictionary.Add throws ArgumentException if a RoomContext key is
				// already present.
				routeValues.Add("RoomContext", RoomContext.Token);
                string tokenValue = _room.Oid.AssetType.Token;

				// A TeamRoom whose ScheduleContext is null is routed under the concept
				// "KanbanTeamRoom". Any other room uses its asset type token.
				routeValues["concept"] = string.Equals(tokenValue, "TeamRoom") && ScheduleContext.IsNull ? "KanbanTeamRoom" : tokenValue;
            }
		}

		public void AddContext(GadgetParameters gadgetParams)
		{
			if (_room.HasSignificance)
				gadgetParams.Add("ContextManager", this);
		}

        #region Selected rows
        
        private AssetList SelectedProjects
        {
            get
            {
                if (_selectedProjects == null)
                {
                    // Without a primary scope, all visible scopes are selected; otherwise only the
                    // primary scope asset is. With rollup on, the selection is flattened to
                    // include nested scopes.
                    var selection = PrimaryScopeContext.IsNull ? AllVisibleScopes : new AssetList {PrimaryScopeAsset};
                    _selectedProjects = ScopeRollup ? selection.Flatten() : selection; 
                }
                return _selectedProjects;
            }
        }

        private AssetList _selectedProjects;

        #endregion

        public bool ShowClosedProjects
        {
            // When a room is in effect, closed projects are never shown. Otherwise the stored
            // token is read, and false is used if it cannot be read as a bool.
            get { return _room.HasSignificance ? false : Helper.ToBool(ShowClosedToken, false); }
            set { GuardRoom(); ShowClosedToken = value.ToString(); }
        }

        public bool IsAllProjectsValid
        {
            // "All projects" is offered when there are no visible scopes or more than one. With
            // exactly one, PrimaryScopeContext falls back to that single scope.
            get { return AllVisibleScopes.Count == 0 || AllVisibleScopes.Count > 1; }
        }

        private Oid FallbackScope
        {
            // Returns the first entry of the name-sorted scope list, or Oid.Null when the list is
            // empty.
            get { return AllVisibleScopes.Count > 0 ? AllVisibleScopes[0].Oid : Oid.Null; }
        }

        public Oid PrimaryScopeContext
        {
            get
            {
                if (_room.HasSignificance)
                    return _room.PrimaryScopeContext;

                if (_primaryScopeContext == null)
                {
                    // If the stored token is empty or names a scope that is not visible (for
                    // example a closed one while closed projects are hidden), it is replaced. All
                    // projects (null) is used when that is valid, else FallbackScope. The choice
                    // is saved back to the settings.
                    _primaryScopeContext = Helper.ToOid(_settings.PrimaryScopeContextToken);
                    if (_primaryScopeContext.IsNull || !CanSeeScope(_primaryScopeContext))
                    {
                        _primaryScopeContext = IsAllProjectsValid ? Oid.Null : FallbackScope;
                        _settings.PrimaryScopeContextToken = _primaryScopeContext.Token;
                    }
                }
                return _primaryScopeContext;
            }
            set
            {
                // Routing through the token setter applies the Scope asset type check.
                PrimaryScopeContextToken = value.Token;
            }
        }

	    private Oid _primaryScopeContext;

	    private bool CanSeeScope(Oid oid)
        {
            // Visibility is membership in the flattened scope tree, so a nested scope counts as
            // visible.
            return VisibleScopes.Contains(oid);
        }

        public OidCollection VisibleScopes
        {
            get
            {
                return AllVisibleScopes.Flatten().AsOidCollection();
            }
        }

		/// <summary>
		/// Returns either the primary scope context or the first of the scope context (when multiple scopes are selected and primary scope is
		/// not among the scope contexts).
		/// </summary>
		public Oid DefaultScope
		{
			// When the scope context is empty, the choices continue in order: a non-null primary
			// scope, then FallbackScope, then Oid.Null.
			get
			{
				if (ScopeContext.Contains(PrimaryScopeContext))
					return PrimaryScopeContext;

				if (ScopeContext.Count > 0)
					return ScopeContext[0];

				if (!PrimaryScopeContext.IsNull)
					return PrimaryScopeContext;

				if (!FallbackScope.IsNull)
					return FallbackScope;

				return Oid.Null;
			}
		}

        public string RootScopeToken
        {
            // Returns the system root scope token only if that scope is among the visible scopes;
            // otherwise it returns an empty string.
            get { return CanSeeSystemScope() ? "Scope:0" : string.Empty; }
        }

        private bool CanSeeSystemScope()
        {
            return CanSeeScope(Oid.FromToken("Scope:0", _metaModel));
        }

		public OidCollection ScopeContext
		{
            get { return _scopeContext ?? (_scopeContext = ScopeContextAssets.AsOidCollection()); }
		}

	    private OidCollection _scopeContext;

	    public bool ScopeRollup
		{
			get
			{
                if (_room.HasSignificance)
                    return true;

				// This getter has a side effect: with no primary scope, the stored single-level
				// token is overwritten with the default. Rollup is the inverse of single-level,
				// and a token that cannot be read as a bool counts as false, which turns rollup
				// on.
				if (PrimaryScopeContext.IsNull)
					SingleLevelToken = SingleLevelDefaultToken;

                return !Helper.ToBool(SingleLevelToken, false);
			}
			// The token stores the inverse value, so ScopeRollup = true saves "False".
			set { GuardRoom(); SingleLevelToken = (!value).ToString(); }
		}

		/// <summary>
		/// Called by each setter that would change a value the room supplies, so those values
		/// cannot be changed while a room is in effect.
		/// </summary>
		private void GuardRoom()
		{
			if (_room.HasSignificance)
				throw new NotImplementedException("Room in effect!");
		}

		private AssetList AllVisibleScopes
		{
			get
			{
                if (_allVisibleScopes == null)
                {
				var assetType = _metaModel.GetAssetType("Scope");
                var parentAttribute = assetType.GetAttributeDefinition("Parent");
				var scopeLabelDef = assetType.GetAttributeDefinition("ScopeLabels");
                var scheduleDef = assetType.GetAttributeDefinition("Schedule");
                var nameDef = assetType.GetAttributeDefinition("Name");
                var assetStateDef = assetType.GetAttributeDefinition("AssetState");
                var isInactiveDef = assetType.GetAttributeDefinition("IsInactive");

                	// The query uses Parent as its hierarchy attribute, which lets later callers
                	// Flatten the result. The selected attributes are the ones read later:
                	// ScopeLabels, Schedule, Name, AssetState and IsInactive.
                	IQuery2 query = new Query2(assetType, parentAttribute);

               		query.Selection.Add(scopeLabelDef);
                	query.Selection.Add(scheduleDef);
                	query.Selection.Add(nameDef);
                	query.Selection.Add(assetStateDef);
                	query.Selection.Add(isInactiveDef);

                	// Closed scopes are excluded unless ShowClosedProjects is true. That flag is
                	// read only on the first load, because the list is then cached.
                	if (!ShowClosedProjects)
                		query.Filter.Exclude(assetStateDef, AssetState.Closed);

                    query.OrderBy = query.OrderBy.MajorSort(nameDef, Order.Ascending);

                    _allVisibleScopes = _retriever.Retrieve(query).Assets;
                }
                return _allVisibleScopes;
            }
        }

	    private AssetList _allVisibleScopes;

		public Oid Team
		{
            get
            {
				if (_room.HasSignificance)
				{
					// When a room is in effect, the result is null unless the room filters by
					// team. Outside a room, the token "-" also gives null. Callers must therefore
					// check for both null and Oid.Null, as TeamHasProcess does.
					if (!_room.FilterByTeam)
						return null;
					return _room.TeamContext;
				}

		        if (PlanningTeamToken == "-")
			        return null;

		        return Helper.ToOid(PlanningTeamToken);
            }
		}

		private bool? _teamHasProcess;

		public bool TeamHasProcess
		{
			get
			{
				if ((Team == null) || Team.IsNull)
					return false;

				if (_teamHasProcess.HasValue)
					return _teamHasProcess.Value; 

				// Counts the team's SelectedValues whose state is not Closed. A count above zero
				// means the team has a process, and that answer is cached.
				Query2 teamInfoQuery = new Query2(Team);
            	IAttributeDefinition selectedValuesCountDef = Team.AssetType.GetAttributeDefinition("SelectedValues[AssetState!='Closed'].@Count");
            	teamInfoQuery.Selection.Add(selectedValuesCountDef);
            	Asset teamInfoAsset = _retriever.Retrieve(teamInfoQuery).GetOnlyAsset();

                _teamHasProcess = (int.Parse(teamInfoAsset.GetAttributeValue(selectedValuesCountDef).ToString()) > 0);
                return _teamHasProcess.Value;
			}
		}

		public Oid PlanningIteration
		{
            get
            {
		        if (PlanningIterationToken == "-")
			        return null;

		        return Helper.ToOid(PlanningIterationToken);
            }
		}

		private AssetList ScopeContextAssets
		{
			get
			{
                // Calling this reads PrimaryScopeContext, ScopeLabelContext, UserSelectedSchedule,
                // ShowClosedProjects and ScopeRollup first, so it can run their queries and token
                // rewrites. The resolver's result is cached.
                return _scopeContextAssets ?? (_scopeContextAssets = _scopeContextResolver.QueryScopeContextAssets
					(PrimaryScopeContext, ScopeLabelContext, UserSelectedSchedule, _room.Oid, ShowClosedProjects, !ScopeRollup));
			}
		}

	    private AssetList _scopeContextAssets;
	    
        public Oid AssetContext
        {
            get
            {
                // When no Oid has been set, this parses the stored token on every read and does
                // not cache the result.
                return (_assetContext ?? Helper.TryToOid(_settings.AssetContextToken));
            }
            set
            {
                _assetContext = value;
                _settings.AssetContextToken = value.Token;
            }
        }

        private Oid _assetContext;

        public Oid MemberContext { get { return _services.LoggedIn; } }

        public OidCollection AssetListContext { get { return new OidCollection(_settings.AssetListContextToken, _metaModel); } set { _settings.AssetListContextToken = value.Token; } }

        public OidCollection Bubble { get { return new OidCollection(_settings.BubbleToken, _metaModel); } set { _settings.BubbleToken = value.Token; } }
        
        public Oid CustomListContextOid { get { return Helper.ToOid(_settings.CustomListContextOidToken); } }

        /// <summary>
        /// Reading these properties can run the lazy queries and can rewrite settings tokens.
        /// ScopeLabel is written as the raw stored token, not the resolved Oid.
        /// </summary>
        public void Serialize(JsonWriter writer)
        {
            writer.StartObject();
            writer.Write("PrimaryScopeContext", PrimaryScopeContext.Token);
            writer.Write("ScopeRollup", ScopeRollup);
            writer.Write("AssetContext", AssetContext.Token);
            writer.Write("AssetListContext", AssetListContext.Token);
            writer.Write("Bubble", Bubble.Token);
            writer.Write("ScopeLabel", ScopeLabelToken);

            if (_room.HasSignificance)
            {
                writer.Write("RoomContext", _room.OidToken);
            }
            writer.FinishObject();
        }
	}
}
