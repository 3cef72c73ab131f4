/*
 * Board service variant for a project-scope view, taking its iteration and team from the planning
 * filters. The team is parsed leniently and comes back null on a bad token, while the iteration
 * token is parsed directly. The customization key and the edit right both hinge on the primary
 * scope context, with the team appended when team workspaces apply.
 */
using ElviRa.Meta;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Filters;
using ElviRa.Web.Util;
using ElviRa.Web.Visibility;

namespace ElviRa.Web.Gadgets.StoryBoard {
    public class StoryBoardServiceForScope : StoryBoardService {
        private readonly IVisibilityManager _visibilityManager;
        
        public StoryBoardServiceForScope(IBoardConfigService reader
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
            get { return Oid.FromToken(_filterMeta.GetResolver("Planning/IterationCommon/Filter/Iteration").LoadCurrentValue(), _meta); }
        }

        public override Oid CurrentTeam {
            get {
                var currentTeamOid = Oid.Null;

                var teamFilterResolver = _filterMeta.GetResolver("Planning/TeamCommon/Filter/Team");
                var teamTokenFromFilter = teamFilterResolver.LoadCurrentValue();
                // The initial Oid.Null is overwritten by the out argument; a token that does not
                // parse yields null, not Oid.Null.
                return Oid.TryFromToken(teamTokenFromFilter, _meta, out currentTeamOid) ? currentTeamOid : null;
            }
        }

        public override string CustomizationKey {
            get {
                var key = PrimaryScopeContext.Token;

                // CurrentTeam re-reads the filter on each access. Example: scope token S with team
                // T, the feature visible and team config in use gives S followed by T.
                if (CurrentTeam != null && !CurrentTeam.IsNull && _visibilityManager.IsVisible(new NamedFeature("TeamWorkspaces")) && UsingTeamConfig) {
                    key += CurrentTeam.Token;
                }

                return key;
            }
        }

        public override bool CanMemberCustomizeBoard {
            get { return !PrimaryScopeContext.IsNull && _securityProvider.HasRight("EditScope", PrimaryScopeContext); }
        }
    }
}
