/*
 * Builds the team rows for one timebox. An unscheduled row comes first, then one row for each team
 * that has non-dead workitems in this timebox within the current scope. Each row is paired with a
 * snapshot taken one day after the later of the timebox's begin and create dates. Returns null
 * when the timebox is not found in scope, and an optional team filter narrows the rows.
 */
using System.Collections.Generic;
using System.Linq;
using ElviRa.Retrieval;
using ElviRa.Web.Config;
using ElviRa.Web.Models.IterationScheduling;
using ElviRa.Web.Util;

namespace ElviRa.Web.DomainServices.IterationScheduling
{
    public class TeamIterationSchedulingService : ITeamIterationSchedulingService
    {
        private readonly IMappingBuilder _mappingBuilder;
        private readonly ILocalizer _localizer;
        private readonly IContextManager _contextManager;

        public TeamIterationSchedulingService(
            IMappingBuilder mappingBuilder,
            ILocalizer localizer,
            IContextManager contextManager
            )
        {
            _mappingBuilder = mappingBuilder;
            _localizer = localizer;
            _contextManager = contextManager;
        }

        public IList<ITeamWorkAdapter> GetTeamListing(string teamTimeboxOidToken, string pageTeamFilterOidToken = "-")
        {
            var timebox = _mappingBuilder.For<TeamTimeboxIterationSchedulingDto>()
                .WithFilterContext("$ScopeContext", _contextManager.ScopeContext)
                .Where("ID", teamTimeboxOidToken)
                .Retrieve().FirstOrDefault();
            if (timebox == null)
            {
                return null;
            }

            var listing = _mappingBuilder.For<TeamIterationSchedulingDto>()
                .Where("Workitems[AssetState!='Dead';Scope=$ScopeContext].Timebox", teamTimeboxOidToken)
                .WithFilterContext("$Timebox", teamTimeboxOidToken)
                .WithFilterContext("$ScopeContext", _contextManager.ScopeContext)
                .Retrieve();
            // Snapshot moment: begin date plus one day, or create date plus one day when the
            // timebox was created after that.
            var dateTime = timebox.BeginDate.AddDays(1);
            if (dateTime < timebox.CreateDate)
            {
                dateTime = timebox.CreateDate.AddDays(1);
            }
            var teamListingHistorical = _mappingBuilder.For<TeamIterationSchedulingDto>()
                .Where("Workitems[AssetState!='Dead';Scope=$ScopeContext].Timebox", teamTimeboxOidToken)
                .WithFilterContext("$Timebox", teamTimeboxOidToken)
                .WithFilterContext("$ScopeContext", _contextManager.ScopeContext)
                .AsOf(dateTime)
                .Retrieve();
            var timeboxHistorical = _mappingBuilder.For<TeamTimeboxIterationSchedulingDto>()
                .WithFilterContext("$ScopeContext", _contextManager.ScopeContext)
                .AsOf(dateTime)
                .Retrieve(teamTimeboxOidToken);
            var workAdapters = new List<ITeamWorkAdapter>();
            var unscheduledWorkAdapter = new UnscheduledTeamWorkAdapter(timebox, timeboxHistorical, _localizer);
            workAdapters.Add(unscheduledWorkAdapter);
            // Historical oids carry a moment, so each snapshot team is matched by its momentless
            // token; a team with no snapshot gets null.
            workAdapters.AddRange(listing.Select(team => new ScheduledTeamWorkAdapter(team, teamListingHistorical.FirstOrDefault(x => Helper.ToOid(x.OidToken).Momentless.Token == team.OidToken), timebox)).ToList());
            // "-" keeps every row; any other token keeps only adapters whose OidToken equals it,
            // which can leave the list empty.
            if (pageTeamFilterOidToken != "-")
            {
                workAdapters = workAdapters.FindAll(t => t.OidToken == pageTeamFilterOidToken);
            }

            return workAdapters;
        }
    }
}
