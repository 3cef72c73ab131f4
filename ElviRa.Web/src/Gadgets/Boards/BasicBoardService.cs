/*
 * Builds the colour-by choices for a work item board. For a given asset type it keeps the
 * single-valued, non-derived relations to List types that are visible in the primary scope and
 * drops Status. For each remaining relation it queries the open list values selected in a scheme
 * of the primary scope. Board settings come from a config fetched with the subclass's
 * CustomizationKey and BoardType and cached on first use. Both visibility checks and the value
 * query read the context manager's primary scope, so one scope decides which relations appear and
 * which values they offer.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.Extensions;
using ElviRa.Web.Gadgets.StoryBoard;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets.Boards
{
    /// <summary>
    /// Shared board service: loads the per-scope or per-room board config and builds card colour
    /// lists from list relations.
    /// </summary>
    public abstract class BasicBoardService : IBasicBoardService
    {
        private readonly IContextManager _contextManager;
        private readonly ISecurityProvider _securityProvider;
        private readonly IMetaModel _meta;
        private readonly IBoardConfigService _reader;
        private readonly IRetrieveData _services;

        /// <summary>
        /// CustomizationKey and BoardType.ToString() together form the lookup key for Config, so a
        /// subclass that changes either reads a different stored config.
        /// </summary>
        public abstract string CustomizationKey { get; }//board group(scope or team)

        public abstract bool CanMemberCustomizeBoard { get; }

        public abstract BoardType BoardType { get; }

        protected BasicBoardService(IContextManager contextManager, ISecurityProvider securityProvider, IRetrieveData services, IMetaModel meta, IBoardConfigService reader)
        {
            _contextManager = contextManager;
            _securityProvider = securityProvider;
            _services = services;
            _meta = meta;
            _reader = reader;
        }

        /// <summary>
        /// Delegates to Config, so the first read of this property can trigger the config load.
        /// </summary>
        public IAttributeDefinition ColorByRelation
        {
            get { return Config.ColorByAttribute; }
        }

        private IAssetType ListAsset
        {
            get { return _meta.GetAssetType("List"); }
        }
        private BasicBoardConfig _config;
        /// <summary>
        /// A null field means "not loaded", so if the reader returns null, the next access asks it
        /// again.
        /// </summary>
        public BasicBoardConfig Config
        {
            // The config is read once per service instance and then cached.
            get { return _config ?? (_config = _reader.GetConfigFor<BasicBoardConfig>(CustomizationKey, BoardType.ToString())); }
        }

        public bool IsCardCountEnabled
        {
            get { return Config.IsCardCountEnabled; }
        }

        public bool IsAssetIDEnabled
        {
            get { return Config.IsAssetIDEnabled; }
        }

        /// <summary>
        /// Candidates are first narrowed to visible List relations, then Status is removed, then
        /// each is mapped to an item. Every mapped relation runs its own data query. Example:
        /// visible list relations Priority, Status and Category give two items, Priority and
        /// Category, each with its own values.
        /// </summary>
        public List<TaskAndTestBoardColorListItem> GetTaskListsAndValues(IAssetType workitemType)
        {
            // Status is excluded from colour choices because the board uses it for columns.
            return ExceptPivotRelation(VisibleListRelationsFor(workitemType)).Select(GetListItem).ToList();
        }

        private IEnumerable<IAttributeDefinition> VisibleListRelationsFor(IAssetType assetType)
        {
            var allVisible = RetrieveAllVisibleListAttributesOn(assetType);
            return allVisible.Where(IsDefinitionVisible);
        }

        private IEnumerable<IAttributeDefinition> ExceptPivotRelation(IEnumerable<IAttributeDefinition> list)
        {
            // The comparison is exact and case-sensitive on Name, so only an attribute named
            // exactly Status is removed.
            return list.Where(attdef=> attdef.Name != "Status");
        }

        private TaskAndTestBoardColorListItem GetListItem(IAttributeDefinition relationDef)
        {
            return new TaskAndTestBoardColorListItem
                       {
                           DisplayName = Helper.ColumnName(relationDef),
                           Relation = relationDef.Token,
                           Values = RetrieveValuesDefinedIn(relationDef)
                       };
        }
        private IEnumerable<IAttributeDefinition> RetrieveAllVisibleListAttributesOn(IAssetType assetType)
        {
            // The type check runs before the visibility checks, so visibility and derived
            // definitions are examined only for List relations.
            return assetType.GetAllAttributeDefinitions().Where(IsPivotableListAttribute).Where(IsVisibleListAttribute);
        }

        /// <summary>
        /// Only single-valued, non-derived relations to List types qualify.
        /// </summary>
        private bool IsPivotableListAttribute(IAttributeDefinition definition)
        {
            var listAsset = ListAsset;
            // A derived definition is rejected here by Base == null; it counts only through its
            // base, in HasNoDerivedDefinitionsOrSomeAreVisible.
            return definition.AttributeType == AttributeType.Relation
                && definition.RelatedAssetType.Is(listAsset)
                && !definition.IsMultivalue
                && definition.Base == null;
        }

        private bool IsVisibleListAttribute(IAttributeDefinition definition)
        {
            // A base definition whose derived definitions are all hidden is left out.
            return IsDefinitionVisible(definition) && HasNoDerivedDefinitionsOrSomeAreVisible(definition);
        }

        private List<TaskAndTestBoardColorListValue> RetrieveValuesDefinedIn(IAttributeDefinition relation)
        {
            var list = ListAsset;
            // Values are sorted by the List type's default order attribute, not by the name that
            // is displayed.
            var sortByName = new OrderBy(list.DefaultOrderByAttribute, Order.Ascending);
            var query = new Query2(list)
            {
                Selection = new AttributeSelection
                {
                    list.NameAttribute
                },
                OrderBy = sortByName
            };
            query.Filter2.AddOperatorTerm(OpType.Equal, true, list.GetAttributeDefinition("AssetType"), relation.RelatedAssetType);
            query.Filter2.AddOperatorTerm(OpType.Equal, false, list.GetAttributeDefinition("AssetState"), AssetState.Closed);
            // Only open list values selected in a scheme of the primary scope are offered.
            query.Filter2.AddOperatorTerm(OpType.Equal, true, list.GetAttributeDefinition("SelectedInSchemes.Scopes"), PrimaryScopeContext);

            // The first two query terms tie results to the relation's related type and to
            // AssetState.Closed; the third ties them to the current primary scope.
            var lists = _services.Retrieve(query).Assets;
            // The query matches the relation's asset type and its subtypes; this keeps only assets
            // whose own type is that type or a subtype of it.
            var currentListsFromQuery = lists.Where(a => a.AssetType.Is(relation.RelatedAssetType)).ToList();
            var reval = new List<TaskAndTestBoardColorListValue>();
            foreach (var item in currentListsFromQuery)
            {
                reval.Add(new TaskAndTestBoardColorListValue
                {
                    DisplayName = item.GetAttributeValue(item.AssetType.NameAttribute).ToString(),
                    Oid = item.Oid
                });
            }
            return reval;
        }

        private bool HasNoDerivedDefinitionsOrSomeAreVisible(IAttributeDefinition definition)
        {
            var derived = definition.DerivedDefinitions();
            // Example: a base with no derived definitions passes; a base with two derived
            // definitions that are both hidden fails; if one of them is visible, it passes.
            return !derived.Any() || derived.Any(IsDefinitionVisible);
        }

        private bool IsDefinitionVisible(IAttributeDefinition definition)
        {
            return definition.IsVisible(Ambit);
        }

        protected Oid PrimaryScopeContext
        {
            get { return ContextManager.PrimaryScopeContext; }
        }

        /// <summary>
        /// A new ScopeAmbit is built on each access, so every visibility check reads the primary
        /// scope afresh from the context manager.
        /// </summary>
        private Ambit Ambit
        {
            get { return new ScopeAmbit(PrimaryScopeContext); }
        }

        /// <summary>
        /// Protected accessors let subclasses reach the injected context and security services
        /// without touching the private fields.
        /// </summary>
        protected IContextManager ContextManager
        {
            get { return _contextManager; }
        }

        protected ISecurityProvider SecurityProvider
        {
            get { return _securityProvider; }
        }
    }
}
