namespace ElviRa.Web.Controllers
{
    public partial class PlanningRoomPanelRepository : IPlanningRoomPanelRepository
    {
    }
}
