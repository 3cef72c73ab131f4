/*
 * Board service variant for a team room. Iteration and team come from the TeamRoom filter
 * resolvers, the customization key starts from the room context rather than a scope, and editing
 * needs EditRoom on the primary scope context. Work-item count queries are narrowed to the room's
 * team, and the group-by label is looked up from the configured group-by asset or attribute.
 */
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets.StoryBoard {
    public class StoryBoardServiceForTeamRoom : StoryBoardService {
        private readonly IVisibilityManager _visibilityManager;
        
        public StoryBoardServiceForTeamRoom(IBoardConfigService reader
            , IMetaModel meta
            , IContextManager context
            , IDataRetriever services
            , ISecurityProvider securityProvider
            , IFilterMeta filterManager
            , IColumnManager columnManager
            , ILocalizer localizer
            , ISchemeService schemeService
            , ITeamProcessService teamProcessService
            , IVisibilityManager visibilityManager
            , IVisibility<IAttributeDefinition> attributeDefinitionVisibility)
            : base(reader, meta, context, services, securityProvider, filterManager, columnManager, localizer, schemeService, teamProcessService, attributeDefinitionVisibility) {
            _visibilityManager = visibilityManager;
        }
        
        public override Oid CurrentIteration {
            get { return GetResolverValue("TeamRoom/Iteration"); }
        }

        public override Oid CurrentTeam {
            get { return GetResolverValue("TeamRoom/Team"); }
        }
        
        /// <summary>
        /// Reads the resolver's stored value rather than its current one and returns null when it
        /// does not parse as an Oid token, so callers check for null as well as IsNull.
        /// </summary>
        private Oid GetResolverValue(string resolver){
            Oid oid;
            var resolvedWithContext = _filterMeta.GetResolver(resolver);
            string metaFilterValue = resolvedWithContext.LoadValue();
            return Oid.TryFromToken(metaFilterValue, _meta, out oid) ? oid : null;
        }

        public override bool CanMemberCustomizeBoard {
            get { return !PrimaryScopeContext.IsNull && _securityProvider.HasRight("EditRoom", PrimaryScopeContext); }
        }

        public override string CustomizationKey {
            get {
                // The key is the room's momentless token, with the team token appended under the
                // same four conditions as the scope board.
                var key = _contextManager.RoomContext.Momentless.Token;

                if (CurrentTeam != null && !CurrentTeam.IsNull && _visibilityManager.IsVisible(new NamedFeature("TeamWorkspaces")) && UsingTeamConfig) {
                    key += CurrentTeam.Token;
                }

                return key;
            }
        }

        protected override Query2 WorkitemCountsQuery{
            get { 
                var queryResult = base.WorkitemCountsQuery;
                // The team is resolved again here and bound to $Team in the base query's filter
                // context.
                SetQueryFilterContext(queryResult, "$Team", GetResolverValue("TeamRoom/Team"));
                return queryResult;
            }
        }

         protected override Query2 IterationlessWorkitemCountsQuery {
             get {
                 var queryResult = base.IterationlessWorkitemCountsQuery;
                 // Iteration-less counts also add a term excluding primary work items whose Status
                 // is 'NULL'.
                 queryResult.Filter2.AddTokenTerm("Status!='NULL'", _meta.GetAssetType("PrimaryWorkitem"));
                 SetQueryFilterContext(queryResult, "$Team", GetResolverValue("TeamRoom/Team"));
                 return queryResult;
             }
         }
        
         public override string GroupByLabelLocalized {
             get {
                 // A configured group-by asset takes priority: its Name is fetched, falling back
                 // to an empty string.
                 if(Config.GroupByOid != null && Config.GroupByOid != Oid.Null){
                     var query = new Query2(Config.GroupByOid);
                     query.Select("Name");
                     var res = _services.Retrieve(query);
                     var asset = res.GetOnlyAsset();
                     return asset.GetAttributeValueOrDefault<string>("Name", string.Empty);
                 }
                 var attrib = Config.GroupByAttribute;
                  if(attrib != null){
                      var assettype = attrib.RelatedAssetType;
                      // For a Scope relation the Scope type's display name is shown; custom
                      // attributes use the column name and others their display name, all
                      // localized.
                      var res = (assettype == _meta.GetAssetType("Scope")) ? _localizer.Resolve(assettype.DisplayName) 
                           : _localizer.Resolve(attrib.IsCustom ? Web.Helper.ColumnName(attrib) : attrib.DisplayName);
                      return res;
                  }
                  return base.GroupByLabelLocalized;
             }
         }
    }
}
