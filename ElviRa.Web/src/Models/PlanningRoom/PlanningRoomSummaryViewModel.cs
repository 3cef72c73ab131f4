/*
 * Room summary with an added analytics schedule value.
 */
using ElviRa.Web.Models.Room;

namespace ElviRa.Web.Models.PlanningRoom
{
    public class PlanningRoomSummaryViewModel : RoomSummaryViewModel
    {
        public string AnalyticsSchedule { get; set; }
    }
}
