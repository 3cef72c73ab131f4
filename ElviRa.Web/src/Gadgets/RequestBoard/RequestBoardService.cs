/*
 * Settings and pivot metadata for the request board. Configuration is loaded the first time Config
 * is read, keyed by CustomizationKey, which is the panel id when one is set and the primary
 * scope's token otherwise. When a planning room context and a panel id are both present, scope and
 * primary project come from the panel's perspective; otherwise from the context manager. Pivot,
 * group-by and color-by choices come from Request's relation attributes whose targets derive from
 * List, each with values fetched by querying the related type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using ElviRa.DocumentStorage;
using ElviRa.Meta;
using ElviRa.Utility.Extensions;
using ElviRa.Web.Config;
using ElviRa.Web.Gadgets.Boards;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Models;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets.RequestBoard {
   public class RequestBoardService : IRequestBoardService {
        /// <summary>
        /// Null unless set by the private constructor; it selects both the config key and the
        /// panel-based scope lookup.
        /// </summary>
        private readonly string _panelId;
        private readonly IBoardConfigService _boardConfigService;
        private readonly IMetaModel _meta;
        private readonly IContextManager _context;
        private readonly IRetrieveData _services;
        private readonly ISecurityProvider _securityProvider;
        private readonly IColumnManager _columnManager;
        /// <summary>
        /// Holds the first load for the life of the instance; SaveConfig does not reset it, so this
        /// instance keeps returning the value it first loaded.
        /// </summary>
        private readonly Lazy<RequestBoardConfig> _config; 
        private readonly ILocalizer _localizer;
        private readonly IScopeContextResolver _scopeResolver;
        private readonly DomainServices.IPlanningRoomService _planningRoomService;
        private readonly IConfigRepository _configRepository;

        public RequestBoardService(
            IBoardConfigService boardConfigService, 
            IMetaModel meta,
            IContextManager context,
            IConfigRepository configRepository,
            IRetrieveData services,
            ISecurityProvider securityProvider,
            IColumnManager columnManager,
            ILocalizer localizer,
            IScopeContextResolver scopeResolver,
            DomainServices.IPlanningRoomService planningRoomService){

            _boardConfigService = boardConfigService;
            _meta = meta;
            _securityProvider = securityProvider;
            _columnManager = columnManager;
            _localizer = localizer;
            _scopeResolver = scopeResolver;
            _planningRoomService = planningRoomService;
            _context = context;
            _services = services;
            // Deferring the load matters: LoadConfig reads CustomizationKey, which depends on
            // _panelId, and the private constructor sets _panelId only after this constructor has
            // run.
            _config = new Lazy<RequestBoardConfig>(LoadConfig);
            _configRepository = configRepository;
        }

        private RequestBoardService(
                    IBoardConfigService boardConfigService, 
                    IMetaModel meta,
                    IContextManager context, 
                    IConfigRepository configRepository, 
                    IRetrieveData services, 
                    ISecurityProvider securityProvider, 
                    IColumnManager columnManager,
                    ILocalizer localizer, 
                    IScopeContextResolver scopeResolver,
                    DomainServices.IPlanningRoomService planningRoomService, 
                    string panelId) : this(boardConfigService, meta, context, configRepository, services, securityProvider, columnManager, localizer, scopeResolver, planningRoomService){
            // Setting this after the chained constructor works because no config has been loaded
            // yet.
            _panelId = panelId;
        }
        
        private RequestBoardConfig LoadConfig() {
            // The board type is passed as its enum name, so the stored key pair is the panel id or
            // scope token together with "RequestBoard".
            return  _boardConfigService.GetConfigFor<RequestBoardConfig>(CustomizationKey, BoardType.ToString());
        }

        protected RequestBoardConfig Config {
            get{ return _config.Value; }
        }

        public IRequestBoardService ForInstance(string panelId = null)
        {
            // Each call returns a new instance with its own unloaded config and all dependencies
            // shared; the default null panel id gives a scope-keyed board.
            return new RequestBoardService(_boardConfigService, _meta, _context, _configRepository, _services,
                                   _securityProvider, _columnManager, _localizer, _scopeResolver, _planningRoomService, panelId);
        }

        public void SaveConfig(RequestBoardConfig config) {
            _boardConfigService.SaveConfig(CustomizationKey, BoardType.ToString(), config);
        }

        public BoardType BoardType
        {
            get { return BoardType.RequestBoard; }
        }

        public string CustomizationKey
        {
            // With a panel id the panel id string itself is the key and no scope lookup happens;
            // without one the primary scope is resolved.
            get { return _panelId ?? GetPrimaryScopeContext().Token; }
        }
        
        public OidCollection GetScopeContext() {
            // Both a room and a panel id are needed; with only one of them the context manager's
            // scope context is used. _panelId must parse as a GUID or the Guid constructor throws
            // FormatException.
            if (_context.RoomContext != null && _panelId != null)
            {
                var panelConfig = _planningRoomService.GetPanel(_context.RoomContext.Token, new Guid(_panelId)).PanelConfig;
                var isSingleLevel = panelConfig.isSingleLevel;
                var perspective = _planningRoomService.PanelPerspective(_context.RoomContext.Token, new Guid(_panelId));
                // The single-level flag comes from the panel config and the perspective from a
                // second lookup of the same panel.
                return _scopeResolver.QueryScopeContextAssets(perspective, isSingleLevel).AsOidCollection();
            }
            return _context.ScopeContext;
        }
        
        private Oid GetPrimaryScopeContext() {
            if(_context.RoomContext != null && _panelId != null) {
                var perspective = _planningRoomService.PanelPerspective(_context.RoomContext.Token, new Guid(_panelId));
                return perspective.Project.ToOid();
            }
            return _context.PrimaryScopeContext;
        }

        public Oid CurrentProjectOid {
            get { return GetPrimaryScopeContext(); }
        }

        public string PolicyDescription() {
            return Config.PolicyDescription;
        }

        public IAttributeDefinition CurrentProjectPivotRelation {
            // Falls back to Request.Status when no pivot relation is configured; the definition is
            // looked up again on each read.
            get { return _meta.GetAttributeDefinition((Config.PivotRelation ?? "Request.Status")); }
        }


        public bool IsCardCountEnabled
        {
            get { return Config.IsCardCountEnabled; }
        }

        /// <summary>
        /// This flag and the two after it are fixed at false and never read from the stored config.
        /// </summary>
        public bool IsAssetIDEnabled
        {
            get { return false; }
        }

        public bool ReverseOrder
        {
            get { return false; }
        }

        public bool IsNoneGroupedOnBottom
        {
            get { return false; }
        }

        public IAttributeDefinition GroupByRelation
        {
            get { return Config.GroupByAttribute; }
        }

        public IAttributeDefinition ColorByRelation
        {
            get { return Config.ColorByAttribute; }
        }

        public bool CanMemberCustomizeBoard {
            get {
                // Without a primary scope nobody may customize, and no rights lookup is made.
                if (CurrentProjectOid == Oid.Null) {
                    return false;
                }

                // CurrentProjectOid is evaluated again here, so in a room with a panel the
                // perspective is fetched twice.
                var permissions = _securityProvider.GetEffectiveRights(CurrentProjectOid);
                return permissions.Has("EditScope");
            }
        }

        public IDictionary<string, string> LocalizedStaticValues {
            get { return GetLocalizedStaticValues(); }
        }

        /// <summary>
        /// Defaults used when the config leaves the card's left, right or tab column unset.
        /// </summary>
        private string _defaultLeftColumnName
        {
            get { return "Owner"; }
        }

        private string _defaultRightColumnName
        {
            get { return "Priority"; }
        }

        private string _defaultTabColumnName
        {
            get { return "Source"; }
        }

        private IDictionary<string, string> GetLocalizedStaticValues() {
            // Keys use the generic Board' prefix while the resolved resources use
            // Requestboard'-prefixed keys; CardCount'Label is resolved under its own name.
            Dictionary<String, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("Board'Customize'GroupBy", _localizer.Resolve("Requestboard'Customize'GroupBy"));
            dictionary.Add("Board'Customize'None", _localizer.Resolve("Requestboard'Customize'None"));
            dictionary.Add("Board'Customize'ListChooserPrompt", _localizer.Resolve("Requestboard'Customize'ListChooserPrompt"));
            dictionary.Add("Board'Customize'GroupByListType'Error", _localizer.Resolve("Requestboard'Customize'GroupByListTypeCustomize'GroupByListType'Error'Error"));
            dictionary.Add("CardCount'Label", _localizer.Resolve("CardCount'Label"));
            return dictionary;
        }

        public RequestBoardPivotList GetAllListsAndValues() {
            // Covers every single-value list relation on Request except those pointing at
            // RequestStatus, plus custom multi-value relations and Request.Scope.
            return RetrieveVisibleListsAndValuesFor(_meta.GetAssetType("Request"));
        }

        private RequestBoardPivotList RetrieveVisibleListsAndValuesFor(IAssetType assetType) {
            var allRelationDefs = RetrieveAllVisibleListAttributesOn(assetType);

            // Selected and IsGroupBy compare with ==, which on interface types is reference
            // equality, so they match only when the meta model returns the same instance; both
            // getters are read again for each item.
            var items = allRelationDefs.Select(relationDef => {
                var displayName = Helper.ColumnName(relationDef);
                return new RequestBoardPivotListItem {
                    DisplayName = displayName,
                    DisplayNameLocalized = _localizer.Resolve(displayName),
                    Relation = relationDef.Token,
                    Values = RetrieveValuesDefinedIn(relationDef),
                    Selected = relationDef == CurrentProjectPivotRelation,
                    IsGroupBy = relationDef == GroupByRelation
                };
            }).ToList();
            
            return new RequestBoardPivotList {
                Heading = assetType.DisplayName,
                HeadingLocalized = _localizer.Resolve(assetType.DisplayName),
                Items = items
            };
        }

        private IEnumerable<IAttributeDefinition> RetrieveAllVisibleListAttributesOn(IAssetType assetType) {
            var attributeDefinitions = assetType.GetAllAttributeDefinitions();
            // Single-value relations whose target derives from List, minus RequestStatus targets;
            // because IsVisibleListAttribute rejects multi-value attributes, this set and the
            // multi-value set below never overlap.
            var relationAttributeDefinitions =
                from attrDef in attributeDefinitions
                where (attrDef.AttributeType == AttributeType.Relation
                    && (attrDef.RelatedAssetType != null
                       && IsListSubtype(attrDef.RelatedAssetType)))
                where IsVisibleListAttribute(attrDef)
                where IsNotRequestStatusAssetType(attrDef)
                select attrDef;

            // Multi-value custom properties
            var multiValueTextAttributeDefinitions = from attrDef in attributeDefinitions
                            where attrDef.AttributeType == AttributeType.Relation
                            && attrDef.IsCustom
                            && attrDef.IsMultivalue
                            select attrDef;

            // Appended unconditionally as the last entry, outside the List and custom filters.
            var scopeAttrbiuteDef = _meta.GetAttributeDefinition("Request.Scope");

            var allRelationDefs = relationAttributeDefinitions
                .Concat(multiValueTextAttributeDefinitions)
                .Concat(new[] { scopeAttrbiuteDef });

            return allRelationDefs;
        }

        /// <summary>
        /// Unlike GetAllListsAndValues, this leaves out custom multi-value relations and
        /// Request.Scope, and marks the color-by relation instead of the pivot and group-by ones.
        /// </summary>
        public RequestBoardPivotList GetListTypesAndValues() {
            var assetType = _meta.GetAssetType("Request");
            var allRelationDefs = assetType.GetAllAttributeDefinitions()
                .Where(IsPivotableListAttribute)
                .Where(IsVisibleListAttribute)
                .Where(IsNotRequestStatusAssetType);

            var items = allRelationDefs.Select(relationDef => {
                var displayName = Helper.ColumnName(relationDef);
                return new RequestBoardPivotListItem {
                    DisplayName = displayName,
                    DisplayNameLocalized = _localizer.Resolve(displayName),
                    Relation = relationDef.Token,
                    Values = RetrieveValuesDefinedIn(relationDef),
                    IsColorBy = relationDef == ColorByRelation
                };
            }).ToList();

            return new RequestBoardPivotList {
                Heading = assetType.DisplayName,
                HeadingLocalized = _localizer.Resolve(assetType.DisplayName),
                Items = items
            };
        }

        private IEnumerable<RequestBoardPivotListValue> RetrieveValuesDefinedIn(IAttributeDefinition relationDef) {
            // No filter or selection is applied, so every asset of the related type is fetched as
            // a list value.
            var workitemType = new Query2(relationDef.RelatedAssetType);

            var result = _services.Retrieve(workitemType);
            // A missing Name becomes an empty string rather than null; the projection is lazy, but
            // the query itself has already run.
            return result.Assets.Select(asset => new RequestBoardPivotListValue {
                Oid = asset.Oid,
                DisplayName = (asset.GetAttributeValue("Name") ?? "").ToString()
            });
        }

        private bool IsPivotableListAttribute(IAttributeDefinition attr) {
            return (attr.AttributeType == AttributeType.Relation)
                   && (attr.RelatedAssetType != null)
                   && IsListSubtype(attr.RelatedAssetType);
        }

        private bool IsListSubtype(IAssetType assetType) {
            // Walks the base chain so indirect subtypes count: a type whose base's base has token
            // List returns true, and a null type returns false at once.
            for(var type = assetType; type != null; type = type.Base) {
                if(type.Token == "List") {
                    return true;
                }
            }
            return false;
        }

        private bool IsVisibleListAttribute(IAttributeDefinition attr) {
            // Treating multi-value attributes as not visible is what keeps the two attribute sets
            // built above apart.
            return !attr.IsMultivalue;
        }

        private bool IsNotRequestStatusAssetType(IAttributeDefinition definition) {
            // Callers must already have excluded a null RelatedAssetType; both call sites filter
            // on it before this check.
            return !definition.RelatedAssetType.Is(_meta.GetAssetType("RequestStatus"));
        }

        public IEnumerable<RequestBoardCustomizerViewModel.Column> GetColumnNamesForCardCustomization() {
            // Visibility is judged against the current project's scope ambit, both for the column
            // on Request and for the column as a whole.
            var scopeAmbit = new ScopeAmbit(CurrentProjectOid);
            var request = _meta.GetAssetType("Request");
            return _columnManager.GetAnyColumn(request)
                                .Where(c => c.Attributes.All(a => a.AttributeType != AttributeType.LongText))
                                .Where(c => c[request].IsVisible(scopeAmbit) && c.IsVisible(scopeAmbit)
                                            && !c.Name.Equals("Order"))
                                .Select(c => new RequestBoardCustomizerViewModel.Column {
                                    Text = _localizer.Resolve(c.Heading),
                                    Value = c.Name
                                })
                                .OrderAlphabeticallyBy(option => option.Text)
                                .ToList();
        }

        /// <summary>
        /// Configured names win; otherwise Owner, Priority and Source are used for left, right and
        /// tab.
        /// </summary>
        public string GetLeftSideColumnName() {
            return Config.LeftSideColumnName ?? _defaultLeftColumnName;
        }

        public string GetRightSideColumnName()
        {
            return Config.RightSideColumnName ?? _defaultRightColumnName;
        }

        public string GetTabColumnName()
        {
            return Config.TabColumnName ?? _defaultTabColumnName;
        }

        public string GetCardHeaderColumnName()
        {
            // Always null, regardless of the stored config.
            return null;
        }
    }
}
