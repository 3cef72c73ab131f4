/*
 * Builds capacity plans when teams are switched off. Members are matched by the scope they work
 * on, and all of them go into a single none team whose Id is Oid.Null. The base builder supplies
 * PopulateTeamMembers and DeterminePotentialMembers; this subclass changes only the member filter
 * token and the way the none team is added.
 */
using System;
using System.Collections.Generic;
using ElviRa.Meta;
using Attribute = ElviRa.Attribute;

namespace ElviRa.Domain.CapacityPlanning
{
    public class TeamsDisabledCapacityPlanBuilder : CapacityPlanBuilder
    {
        public TeamsDisabledCapacityPlanBuilder(IDataRetriever dataRetriever, Oid scopeOid, IMetaModel metaModel, CapacityPlanTimeboxRetriever timeboxRetriever)
            : base(dataRetriever, scopeOid, metaModel, timeboxRetriever)
        {
        }

        protected override string MemberWorksOnFilterToken
        {
            get { return "WorksOn=$Scope"; }
        }

        protected override void AddNoneTeam(
            QueryResult noneTeamQueryResult,
            IList<CapacityTeam> teams,
            PlanIncludes planIncludes,
            OidCollection memberGroupOids,
            CapacityPlanTeamMemberOverride memberOverride)
        {
            var noneCapacityTeam = new NoneCapacityTeam();
            teams.Add(noneCapacityTeam);

            // Members must be populated before the next step, because the member list is passed in
            // to determine potential members.
            PopulateTeamMembers(Oid.Null, noneCapacityTeam, memberGroupOids, memberOverride, planIncludes);

            noneCapacityTeam.PotentialMembers.AddRange(DeterminePotentialMembers(noneCapacityTeam.Members, memberGroupOids, planIncludes));
        }
    }
}
