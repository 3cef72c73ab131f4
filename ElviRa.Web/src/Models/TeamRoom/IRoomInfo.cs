/*
 * Read-only snapshot of a room's contexts and team filter flag, as returned by
 * IRoomInfoService.Load.
 */
namespace ElviRa.Web.Models.TeamRoom {
    public interface IRoomInfo {
        Oid Oid { get; }
        string OidToken { get; }

        OidCollection ScopeContext { get; }
        Oid PrimaryScopeContext { get; }

        Oid ScheduleContext { get; }
        Oid StrategicThemeContext { get; }
        Oid ProgramContext { get; }
        Oid TeamContext { get; }

        bool FilterByTeam { get; }
    }
}
