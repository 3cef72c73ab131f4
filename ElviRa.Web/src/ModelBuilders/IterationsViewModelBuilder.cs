/*
 * Builds the room's iteration list by asking the mapping builder for Iteration models, setting
 * team and scope filter-context values, filtering by schedule and the given asset states, and
 * sorting by end date. A separate scope-context query runs first to supply one of those filter
 * values.
 */
using System.Collections.Generic;
using ElviRa.Retrieval;
using ElviRa.Web.Config;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Models.TeamRoom;

namespace ElviRa.Web.ModelBuilders {
    public class IterationsViewModelBuilder : IBuildAViewModel<IEnumerable<Iteration>> {
        private readonly IMappingBuilder _mapping;
        private readonly ITeamRoomService _teamroomService;
        private readonly IContextManager _contextManager;
        private readonly IEnumerable<AssetState> _input;
        private readonly IScopeContextResolver _scopeContextResolver;

        public IterationsViewModelBuilder(IEnumerable<AssetState> input, IMappingBuilder mapping, ITeamRoomService teamroomService, IContextManager contextManager, IScopeContextResolver scopeContextResolver) {
            _mapping = mapping;
            _teamroomService = teamroomService;
            _contextManager = contextManager;
            _input = input;
            _scopeContextResolver = scopeContextResolver;
        }

        public IEnumerable<Iteration> Build() {
            // Resolves the assets in the room's scope context, passing the negated ScopeRollup
            // flag, and collects them as oids for the "$ScopeWithClosed" filter value.
            var oidCollection = _scopeContextResolver.QueryScopeContextAssets(_contextManager.PrimaryScopeContext, _contextManager.ScopeLabelContext, _contextManager.UserSelectedSchedule,  _contextManager.RoomContext, true, !_contextManager.ScopeRollup).AsOidCollection();
            // The scope conditions are paired so that "$Scope" gets the scope context when it has
            // entries and Oid.Null when it is empty, and "$ScopeWithClosed" is set only in the
            // non-empty case.
            return _mapping.For<Iteration>()
                .If(_teamroomService.TeamFilterOid != null).WithFilterContext("$Team", _teamroomService.TeamFilterOid)
                .If(_contextManager.ScopeContext.Count > 0).WithFilterContext("$Scope", _contextManager.ScopeContext)
                .If(_contextManager.ScopeContext.Count > 0).WithFilterContext("$ScopeWithClosed", oidCollection)
                .If(_contextManager.ScopeContext.Count <= 0).WithFilterContext("$Scope", Oid.Null)
                .Where("Schedule", _contextManager.ScheduleContext)
                .Where("AssetState", _input)
                .OrderBy("EndDate", Order.Ascending)
                .Retrieve();
        }
    }
}
