/*
 * Current room with its scope, schedule, theme, program and team contexts, a team filter flag and
 * ChangeRoom; it repeats IRoomInfo's members without extending it.
 */
using ElviRa.Profile;

namespace ElviRa.Web.Models.TeamRoom
{
    public interface IRoom : IProfileKeyProvider
    {
        Oid Oid { get; }
        string OidToken { get; }
        void ChangeRoom(object newRoom );

        OidCollection ScopeContext { get; }
        Oid PrimaryScopeContext { get; }
        Oid ScheduleContext { get; }
        Oid StrategicThemeContext { get; }
        Oid ProgramContext { get; }
        Oid TeamContext { get; }
        bool FilterByTeam { get; }
    }
}
