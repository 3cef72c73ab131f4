/*
 * Lists team work adapters for a team scope token, with a page team filter token that defaults to
 * "-".
 */
namespace ElviRa.Web.DomainServices.IterationScheduling {
    using System.Collections.Generic;
    using ElviRa.Web.Models.IterationScheduling;

    public interface ITeamIterationSchedulingService {
        IList<ITeamWorkAdapter> GetTeamListing(string teamScopeOidToken, string pageTeamFilterOidToken = "-");

    }
}
