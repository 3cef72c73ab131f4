/*
 * Produces historical velocity and swag text for a team over a duration window.
 */
using ElviRa.Domain;

namespace ElviRa.Web.DomainServices {
    public interface ITeamService {
        string GetHistoricalVelocityText(Oid teamOid, Duration targetWindow);
        string GetHistoricalSwagText(Oid teamOid, Duration targetWindow);
    }
}
