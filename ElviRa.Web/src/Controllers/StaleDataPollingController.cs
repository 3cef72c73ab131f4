/*
 * Answers a client poll that asks whether work items in the current room context changed since a
 * given time, and whether polling should go on. One query, capped at a single result, looks for
 * Workitem assets changed after lastTimeRefreshed by someone other than the current member. The
 * query also requires a match on the context's team, scope and schedule, and is restricted to
 * PrimaryWorkitem, Task and Test. Any hit marks the data as stale. IsPollingEnabled combines three
 * app settings with the current room.
 */
using System.Linq;
using System.Web.Mvc;
using ElviRa.Web.Config;
using ElviRa.Web.Framework;

namespace ElviRa.Web.Controllers
{
    public class StaleDataPollingController : IceNineController
    {
        private readonly IServices _services;
        public IContextManager _contextManager;

        public StaleDataPollingController(IServices services, IContextManager contextManager)
        {
            _services = services;
            _contextManager = contextManager;
        }

        [HttpPost]
        [EstablishRoomContext]
        public ActionResult IsDataStale(string lastTimeRefreshed)
        {
            var workitemIAssetType = Helper.ToAssetType("Workitem");
            var dataQuery = new Query2(workitemIAssetType);
            // Each $-prefixed token is a placeholder filled from FilterContext below; every
            // placeholder needs an entry added under exactly the same name.
            var dataStaleFilterText =
                "ChangeDateUTC>$LastTimeRefreshed;ChangedBy!=$Member;Team=$Team;Scope=$ScopeContext;Timebox.Schedule=$Schedule;AssetType='PrimaryWorkitem','Task','Test'";
            dataQuery.Filter2.FromToken(dataStaleFilterText, workitemIAssetType);
            dataQuery.FilterContext.Add("$Member", _contextManager.MemberContext);
            dataQuery.FilterContext.Add("$Team", _contextManager.Team);
            dataQuery.FilterContext.Add("$ScopeContext", _contextManager.ScopeContext);
            dataQuery.FilterContext.Add("$Schedule", _contextManager.ScheduleContext);
            dataQuery.FilterContext.Add("$LastTimeRefreshed", lastTimeRefreshed);
            // Only whether any asset matches matters, so a page of one row starting at zero is
            // enough.
            dataQuery.Paging.Start = 0;
            dataQuery.Paging.Size = 1;
            var dataResponse = _services.Retrieve(dataQuery);
            var response = new { dataIsStale = dataResponse.Assets.Count > 0, pollingEnabled = IsPollingEnabled() };

            return Json(response);
        }

        private bool IsPollingEnabled()
        {
            var roomsThatPollingEnabledIn = AppSettings.PollingEnabledTeamRoomOids;
            var pollingInterval = AppSettings.RoomPollingInterval;
            var appSettingIsEnabled = AppSettings.IsRoomPollingEnabled;
            // An empty room list means polling is allowed in every room; otherwise the current
            // room oid must be in the list. Example: setting on, interval 30, empty list gives
            // true; interval 0 gives false whatever the list holds.
            var isPollingOnAllRooms = roomsThatPollingEnabledIn.Count == 0;
            var pollingIsEnabledInTheCurentRoom =
                roomsThatPollingEnabledIn.Any(oid => oid == _contextManager.RoomContext);

            return appSettingIsEnabled && pollingInterval > 0 && (isPollingOnAllRooms || pollingIsEnabledInTheCurentRoom);
        }
    }
}
