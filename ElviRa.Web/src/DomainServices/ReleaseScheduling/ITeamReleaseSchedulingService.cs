/*
 * Lists team work adapters for a team scope and builds hover text for one team's bars as a pair of
 * string dictionaries, using user settings.
 */
namespace ElviRa.Web.DomainServices.ReleaseScheduling {
    using System;
    using System.Collections.Generic;
    using ElviRa.Web.Models.ReleasePlanning;

    public interface ITeamReleaseSchedulingService {
        IList<ITeamWorkAdapter> GetTeamListing(string teamScopeOidToken);
        Tuple<Dictionary<string, string>, Dictionary<string, string>> GetTeamBarHovers(ITeamWorkAdapter adapter, IUserSettingsService userSettings);
    }
}
