/*
 * Assembles a capacity plan for one scope: the timebox window comes from a
 * CapacityPlanTimeboxRetriever, capacity values are read for those timeboxes, and teams are
 * gathered with their current, potential and excluded members. BuildPlan runs RetrieveCapacities
 * and then DetermineTeams, which for each matching team calls PopulateTeamMembers,
 * DeterminePotentialMembers and DetermineExcludedMembers, then appends a none team when the scope
 * has work or capacity without a team. Every member query selects Name and IsInactive so
 * ToMemberList can read both. The PlanIncludes mode threads through each query, adding state and
 * scope filters only in ActiveMembersOnly mode.
 */
using System;
using System.Collections.Generic;
using ElviRa.Localization;
using ElviRa.Meta;
using ElviRa.Model;
using ElviRa.Utility;

namespace ElviRa.Domain.CapacityPlanning
{
    public class CapacityPlanBuilder
    {
        private readonly IDataRetriever _dataRetriever;
        private readonly Oid _scopeOid;
        private readonly IMetaModel _metaModel;
        private readonly CapacityPlanTimeboxRetriever _timeboxRetriever;

        /// <summary>
        /// Sets how strict the member and team queries are; ActiveMembersOnly adds the closed-state
        /// and scope filters, and AllContributingMembers leaves them out.
        /// </summary>
        public enum PlanIncludes
        {
            ActiveMembersOnly,
            AllContributingMembers
        }

        public CapacityPlanBuilder(IDataRetriever dataRetriever, Oid scopeOid, IMetaModel metaModel, CapacityPlanTimeboxRetriever timeboxRetriever)
        {
            _dataRetriever = dataRetriever;
            _scopeOid = scopeOid;
            _timeboxRetriever = timeboxRetriever;
            _metaModel = metaModel;
        }

        /// <summary>
        /// Builds a CapacityPlan instance
        /// </summary>
        /// <returns>A populated CapacityPlan instance for the given scope and timebox window</returns>
        public CapacityPlan BuildPlan()
        {
            // Uses an empty override, no label filter and active members only.
            return BuildPlan(new CapacityPlanTeamMemberOverride(), null, PlanIncludes.ActiveMembersOnly);
        }

        /// <summary>
        /// Builds a CapacityPlan instance
        /// </summary>
        /// <param name="memberOverride">Contains overrides for team membership</param>
        /// <param name="memberGroupOids">Restricts membership retrieval to members with the given labels</param>
        /// <param name="planIncludes">Controls whether to retrieve only active members, or include any member with work</param>
        public CapacityPlan BuildPlan(CapacityPlanTeamMemberOverride memberOverride, OidCollection memberGroupOids, PlanIncludes planIncludes)
        {
            // The retriever loads its timebox window lazily on first call and caches it, so the
            // Oids used to filter capacities and the timeboxes handed to the plan come from the
            // same query.
            var capacities = RetrieveCapacities(_timeboxRetriever.GetTimeboxOids(), memberGroupOids, planIncludes);
            return new CapacityPlan(capacities, DetermineTeams(memberOverride, memberGroupOids, planIncludes), _timeboxRetriever.GetTimeboxes());
        }

        private CapacityResolver RetrieveCapacities(OidCollection timeboxOids, OidCollection memberLabelFilterOids, PlanIncludes planIncludes)
        {
            var capacities = new CapacityStore();
            
            var capacityType = _metaModel.GetAssetType("Capacity");
            var valueAttribute = capacityType.GetAttributeDefinition("Value");
            var scopeAttribute = capacityType.GetAttributeDefinition("Scope");
            var timeboxAttribute = capacityType.GetAttributeDefinition("Timebox");
            var teamAttribute = capacityType.GetAttributeDefinition("Team");
            var memberAttribute = capacityType.GetAttributeDefinition("Member");
            var memberLabelsAttribute = capacityType.GetAttributeDefinition("Member.MemberLabels");
            
            var query = new Query2(capacityType) { ConsiderDeleted = true };
            query.Filter2.FromToken("AssetState!='Deleted'", capacityType);
            query.Selection.Add(valueAttribute);
            query.Selection.Add(teamAttribute);
            query.Selection.Add(timeboxAttribute);
            query.Selection.Add(memberAttribute);
            
            query.Filter2.AddOperatorTerm(OpType.Equal, true, scopeAttribute, _scopeOid);
            // Restricts capacities to this scope and to the Oids of the current timebox window, so
            // values outside the window are not loaded.
            query.Filter2.AddOperatorTerm(OpType.Equal, true, timeboxAttribute, timeboxOids);
            // Capacities are filtered on their member's labels only when a filter is supplied;
            // null means no label restriction.
            if (memberLabelFilterOids != null)
            {
                query.Filter2.AddOperatorTerm(OpType.Equal, true, memberLabelsAttribute, memberLabelFilterOids);
            }
            
            var capacityAssets = _dataRetriever.Retrieve(query).Assets;
            foreach (var asset in capacityAssets)
            {
                var timebox = (Oid)asset.GetAttribute(timeboxAttribute).Value;
                var team = (Oid)asset.GetAttribute(teamAttribute).Value;
                var member = (Oid)asset.GetAttribute(memberAttribute).Value;
                // A DB.Null value becomes a null double rather than zero, so an empty capacity
                // stays distinguishable from a zero entry.
                var value = asset.GetAttribute(valueAttribute).Value != DB.Null
                                ? (double?)asset.GetAttribute(valueAttribute).Value
                                : null;

                // Each row is stored under its team, member and timebox together with the capacity
                // asset's own Oid.
                capacities.Save(value, team, member, timebox, asset.Oid);
            }

            return capacities;
        }

        /// <summary>
        /// Determines current member population for the given team
        /// </summary>
        /// <param name="team">The team to determine populations; pass null for "none team"</param>
        /// <param name="memberLabelFilterOids">Restricts membership retrieval to members with the given labels</param>
        /// <param name="planIncludes">Controls whether to retrieve only active members, or include any member with work</param>
        private IList<CapacityMember> DetermineCurrentMembers(CapacityTeam team, OidCollection memberLabelFilterOids, PlanIncludes planIncludes)
        {
            var memberType = _metaModel.GetAssetType("Member");
            var query = new Query2(memberType);
            // In ActiveMembersOnly mode this adds terms that refer to $Team and $Scope, which are
            // bound further down in this method.
            ModifyQueryForActiveMembers(query, memberType, planIncludes);
            // This term is added, and $MemberLabel bound, only when a filter is given.
            if (memberLabelFilterOids != null)
            {
                query.Filter2.AddTokenTerm("MemberLabels=$MemberLabel", memberType);
                query.FilterContext.Add("$MemberLabel", memberLabelFilterOids);
            }
            // A member qualifies by either branch: owning qualifying work items for this scope and
            // team, or holding a capacity record for them.
            var orTerm = query.Filter2.Or();
            orTerm.AddTokenTerm(MemberWorksOnFilterToken, memberType);
            orTerm.AddTokenTerm("Capacities[Scope=$Scope;Team=$Team]", memberType);
            
            query.FilterContext.Add("$Scope", _scopeOid);
            if (team != null)
            {
                query.FilterContext.Add("$Team", team.Id);
            }
            query.Selection.Add(memberType.NameAttribute);
            query.Selection.Add(memberType.GetAttributeDefinition("IsInactive"));
            query.OrderBy = query.OrderBy.MajorSort(memberType.NameAttribute, Order.Ascending);
            var memberAssets = _dataRetriever.Retrieve(query).Assets;
            return ToMemberList(memberAssets);
        }

        /// <summary>
        /// Callers must bind $Team and $Scope in the query's FilterContext, because two of the
        /// added tokens reference them; in AllContributingMembers mode the query is left untouched.
        /// </summary>
        public static void ModifyQueryForActiveMembers(IQuery2 memberQuery, IAssetType memberAssetType, PlanIncludes planIncludes)
        {
            if(planIncludes== PlanIncludes.ActiveMembersOnly)
                {
                    memberQuery.Filter2.AddTokenTerm("AssetState!='Closed'", memberAssetType);
                    memberQuery.Filter2.AddTokenTerm("CapacityExcludedTeams!=$Team", memberAssetType);
                    memberQuery.Filter2.AddTokenTerm("Scopes=$Scope", memberAssetType);
                }
        }

        /// <summary>
        /// Virtual so a subclass can change which owned work counts: here items that have a
        /// timebox, a detail estimate other than '0' or empty, and that match $Scope and $Team.
        /// </summary>
        protected virtual string MemberWorksOnFilterToken {
            get { return "OwnedWorkitems[Timebox!='NULL';DetailEstimate!='0','';Scope=$Scope;Team=$Team]"; }
        }
        
        /// <summary>
        /// Casts Name to string and IsInactive to bool, so every query passed here must select
        /// both; each caller in this class does.
        /// </summary>
        private static IList<CapacityMember> ToMemberList(AssetList memberAssets)
        {
            IList<CapacityMember> members = new List<CapacityMember>();
            foreach (var memberAsset in memberAssets)
            {
                var assetType = memberAsset.AssetType;
                var name = (string)memberAsset.GetAttribute(assetType.NameAttribute).Value;
                var isInactive = (bool)memberAsset.GetAttribute(assetType.GetAttributeDefinition("IsInactive")).Value;
                members.Add(new CapacityMember(memberAsset.Oid, name, isInactive));
            }
            
            return members;
        }

        /// <summary>
        /// Finds members who work on the scope but are not already current members of the team, so
        /// the potential and current lists do not overlap. Closed members are excluded only in
        /// ActiveMembersOnly mode, and the label filter applies only when groups are given.
        /// </summary>
        protected IList<CapacityMember> DeterminePotentialMembers(IList<CapacityMember> currentMembers, OidCollection memberGroupOids, PlanIncludes planIncludes)
        {
            var memberType = _metaModel.GetAssetType("Member");
            var worksOnAttribute = memberType.GetAttributeDefinition("WorksOn");
            var stateAttribute = memberType.GetAttributeDefinition("AssetState");
            var query = new Query2(memberType);

            var ids = new OidCollection();
            foreach (var currentMember in currentMembers)
            {
                ids.Add(currentMember.Id);
            }

            if(planIncludes==PlanIncludes.ActiveMembersOnly)
                {
                    query.Filter.Exclude(stateAttribute, AssetState.Closed);
                }
            query.Filter.Include(worksOnAttribute, _scopeOid);
            query.Filter.Exclude(memberType.IDAttribute, ids);
            if (memberGroupOids != null)
            {
                query.Filter.Include(memberType.GetAttributeDefinition("MemberLabels"), memberGroupOids);
            }
            query.Selection.Add(memberType.NameAttribute);
            query.Selection.Add(memberType.GetAttributeDefinition("IsInactive"));
            query.OrderBy = query.OrderBy.MajorSort(memberType.NameAttribute, Order.Ascending);

            var memberAssets = _dataRetriever.Retrieve(query).Assets;
            return ToMemberList(memberAssets);
        }

        /// <summary>
        /// Reads the team's CapacityExcludedMembers relation directly from the team Oid;
        /// CapacityUpdatabilityResolver consults this list to deny edits.
        /// </summary>
        private IList<CapacityMember> DetermineExcludedMembers(CapacityTeam team)
        {
            var memberType = _metaModel.GetAssetType("Member");
            var query = new Query2(team.Id, _metaModel.GetAttributeDefinition("Team.CapacityExcludedMembers"), false);
            query.Selection.Add(memberType.NameAttribute);
            query.Selection.Add(memberType.GetAttributeDefinition("IsInactive"));

            var memberAssets = _dataRetriever.Retrieve(query).Assets;
            return ToMemberList(memberAssets);
        }

        /// <summary>
        /// Returns teams ordered by their default order attribute, each fully populated, with any
        /// none team appended after them. A team qualifies if it has work items or capacities in
        /// the scope; in ActiveMembersOnly mode only capacities whose member is Active count, and a
        /// term on Closed state is added.
        /// </summary>
        private IList<CapacityTeam> DetermineTeams(CapacityPlanTeamMemberOverride memberOverride, OidCollection memberLabelFilterOids, PlanIncludes planIncludes)
        {
            var teamType = _metaModel.GetAssetType("Team");
            var nameAttribute = teamType.GetAttributeDefinition("Name");
            var isInactiveAttribute = teamType.GetAttributeDefinition("IsInactive");
            var assetStateAttribute = teamType.GetAttributeDefinition("AssetState");
            var workitemsAttribute = teamType.GetAttributeDefinition("Workitems[Scope=$Scope]");
            // Built by appending a path to the filtered Workitems definition, so the label filter
            // applies to owners of the team's work items in this scope.
            var workitemsMemberLabelsAttribute = _metaModel.GetAttributeDefinition(workitemsAttribute + ".Owners.MemberLabels");
            var capacitiesInActiveScope = planIncludes == PlanIncludes.ActiveMembersOnly
                                              ? "Capacities[Scope=$Scope;Member.AssetState='Active']"
                                              : "Capacities[Scope=$Scope]";
            var capacitiesAttribute = teamType.GetAttributeDefinition(capacitiesInActiveScope);

            var query = new Query2(teamType);
            query.OrderBy = query.OrderBy.MajorSort(teamType.DefaultOrderByAttribute, Order.Ascending);
            var term = query.Filter2.And();
            if (planIncludes == PlanIncludes.ActiveMembersOnly)
            {
                term.AddOperatorTerm(OpType.Equal, false, assetStateAttribute, AssetState.Closed);
            }

            if (memberLabelFilterOids != null)
            {
                term.AddOperatorTerm(OpType.Equal, true, workitemsMemberLabelsAttribute, memberLabelFilterOids);
            }
            
            // Nested under the AND term, this OR requires at least one of the two exists tests to
            // pass alongside the state and label terms.
            var overrideTerm = term.Or();
            overrideTerm.AddExistsTerm(true, workitemsAttribute);
            overrideTerm.AddExistsTerm(true, capacitiesAttribute);

            query.FilterContext.Add("$Scope", _scopeOid);
            query.Selection.Add(nameAttribute);
            query.Selection.Add(isInactiveAttribute);

            var teamAssets = _dataRetriever.Retrieve(query).Assets;

            IList<CapacityTeam> teams = new List<CapacityTeam>();
            foreach (var teamAsset in teamAssets)
            {
                var name = (string)teamAsset.GetAttributeValue(nameAttribute);
                var isInactive = (bool)teamAsset.GetAttributeValue(isInactiveAttribute);
                CapacityTeam capacityTeam = new CapacityTeam(teamAsset.Oid, name, isInactive);
                // Order matters: potential members are computed from the populated Members list,
                // including override additions, so those members are kept out of the potential
                // list.
                PopulateTeamMembers(teamAsset.Oid, capacityTeam, memberLabelFilterOids, memberOverride, planIncludes);
                    
                // add potential team members
                capacityTeam.PotentialMembers.AddRange(DeterminePotentialMembers(capacityTeam.Members, memberLabelFilterOids, planIncludes));
                capacityTeam.ExcludedMembers.AddRange(DetermineExcludedMembers(capacityTeam));

                teams.Add(capacityTeam);
            }

            // retrieve workitems in team scope with no team 
            var noneTeamQuery = new Query2(_scopeOid);
            // Asks whether the scope has any work item or capacity without a team; AddNoneTeam
            // decides from the result's TotalAvailable.
            noneTeamQuery.Filter2 = new QueryFilter2("+Workitems[Team='NULL']|Capacities[Team='NULL']", _scopeOid.AssetType);
            var noneTeamQueryResult = _dataRetriever.Retrieve(noneTeamQuery);
            AddNoneTeam(noneTeamQueryResult, teams, planIncludes, memberLabelFilterOids, memberOverride);
                
            return teams;
        }

        /// <summary>
        /// Virtual so subclasses can change none-team handling. The none team is added only when
        /// the earlier query found at least one row, and unlike regular teams it gets no excluded
        /// members.
        /// </summary>
        protected virtual void AddNoneTeam(QueryResult noneTeamQueryResult, IList<CapacityTeam> teams, PlanIncludes planIncludes,
                               OidCollection memberGroupOids, CapacityPlanTeamMemberOverride memberOverride)
        {
            if (noneTeamQueryResult.TotalAvailable > 0)
            {
                var noneTeam = new NoneCapacityTeam();
                teams.Add(noneTeam);
                PopulateTeamMembers(Oid.Null, noneTeam, memberGroupOids, memberOverride, planIncludes);
                noneTeam.PotentialMembers.AddRange(DeterminePotentialMembers(noneTeam.Members, memberGroupOids, planIncludes));
            }
        }

        /// <summary>
        /// Current members come first; override additions for teamOid are appended after them,
        /// skipping any already present, so a current member also named in the override keeps its
        /// existing entry and is not flagged as additional. Contains relies on CapacityMember's
        /// equality.
        /// </summary>
        protected void PopulateTeamMembers(Oid teamOid, CapacityTeam capacityTeam, OidCollection memberGroupOids, CapacityPlanTeamMemberOverride memberOverride, PlanIncludes planIncludes)
        {
            // add current team members
            var currentMembers = DetermineCurrentMembers(capacityTeam, memberGroupOids, planIncludes);
            capacityTeam.Members.AddRange(currentMembers);
            
            var additionalMemberOids = memberOverride.GetAddedMembers(teamOid);
            var additionalMembers = RetrieveAdditionalMembers(additionalMemberOids);
            foreach (var member in additionalMembers)
            {
                if (!capacityTeam.Members.Contains(member))
                    capacityTeam.Members.Add(member);
            }
        }

        /// <summary>
        /// Loads the given member Oids and flags each result IsAdditional, which marks override
        /// members apart from those found by query.
        /// </summary>
        private IEnumerable<CapacityMember> RetrieveAdditionalMembers(OidCollection memberOids)
        {
            var memberType = _metaModel.GetAssetType("Member");
            var memberQuery = new Query2(memberType);
            memberQuery.Selection.Add(memberType.NameAttribute);
            memberQuery.Selection.Add(memberType.GetAttributeDefinition("IsInactive"));
            memberQuery.Filter.Include(memberType.IDAttribute, memberOids);

            var memberAssets = _dataRetriever.Retrieve(memberQuery).Assets;
            
            var members = ToMemberList(memberAssets);
            foreach (var member in members)
            {
                member.IsAdditional = true;
            }
            
            return members;
        }
    }
}
