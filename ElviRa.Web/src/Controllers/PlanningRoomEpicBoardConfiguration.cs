/*
 * Holds four Oid strings that configure an epic board; it has no behavior.
 */
namespace ElviRa.Web.Controllers
{
    public class PlanningRoomEpicBoardConfiguration
    {
        public string ScopeOid { get; set; }
        public string ProgramOid { get; set; }
        public string ScheduleOid { get; set; }
        public string EpicTypeOid { get; set; }
    }
}
