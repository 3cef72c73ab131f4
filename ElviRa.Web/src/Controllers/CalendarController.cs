/*
 * Serves a room calendar. CalendarPanel renders the panel with event categories, import settings,
 * two permission flags and the URLs of the JSON endpoints below. Reads, creates and updates return
 * the service's result as a Json.NET response, while delete and import return nothing. Every
 * action except DeleteEvent is marked EstablishRoomContext; DeleteEvent passes only the oid token
 * to the service.
 */
using System;
using System.Collections.Generic;
using System.Web.Mvc;
using Newtonsoft.Json;
using ElviRa.Web.DomainServices;
using ElviRa.Web.Framework;
using ElviRa.Web.Helpers;
using ElviRa.Web.Models.Calendar;

namespace ElviRa.Web.Controllers
{
    public class CalendarController : IceNineController
    {
        private readonly IUrlHelper _urlHelper;
        private readonly ICalendarService _calendarEventService;

        public CalendarController(ICalendarService calendarEventService, IUrlHelper urlHelper)
        {
            _urlHelper = urlHelper;
            _calendarEventService = calendarEventService;
        }

        [EstablishRoomContext]
        public ViewResult CalendarPanel()
        {
            ViewData["categories"] = _calendarEventService.GetEventCategories();
            ViewData["fileImportProps"] = _calendarEventService.FileImportProps();
            ViewData["isAssignedMember"] = _calendarEventService.IsInstigatorPartOfAssignedMembers();
            ViewData["canMemberImportCalendar"] = _calendarEventService.CanMemberImportCalendar();
            // The endpoint URLs are generated from action names, so renaming one of these actions
            // also changes the URL the panel receives.
            ViewData["calendarEventsUrl"] = _urlHelper.Action("CalendarEvents", "Calendar");
            ViewData["createEventUrl"] = _urlHelper.Action("CreateEvent", "Calendar");
            ViewData["updateEventUrl"] = _urlHelper.Action("UpdateEvent", "Calendar");
            ViewData["deleteEventUrl"] = _urlHelper.Action("DeleteEvent", "Calendar");
            ViewData["importEventsUrl"] = _urlHelper.Action("ImportCalendarEvents", "Calendar");
            return View();
        }

        [EstablishRoomContext]
        public ActionResult CalendarEvents(DateTime startDate, DateTime endDate)
        {
            var calendarEvents = _calendarEventService.GetCalendarEvents(startDate, endDate);

            return new JsonNetResult(calendarEvents);
        }

        [HttpPost]
        [EstablishRoomContext]
        public ActionResult CreateEvent(CalendarEvent calendarEvent, bool isVisibleToMyOtherRooms)
        {
            return new JsonNetResult(_calendarEventService.CreateEvent(calendarEvent, isVisibleToMyOtherRooms));
        }

        [HttpPost]
        [EstablishRoomContext]
        public JsonNetResult UpdateEvent(CalendarEvent calendarEvent, bool isVisibleToMyOtherRooms)
        {
            return new JsonNetResult(_calendarEventService.UpdateEvent(calendarEvent, isVisibleToMyOtherRooms));
        }

        [HttpPost]
        public void DeleteEvent(string oidToken)
        {
            _calendarEventService.DeleteEvent(oidToken);
        }

        [HttpPost]
        [EstablishRoomContext]
        public void ImportCalendarEvents(string calendarEventsString)
        {
            // The events arrive as one JSON string rather than as model-bound objects. Malformed
            // JSON makes Json.NET throw before the service is called, and the literal "null"
            // yields a null sequence.
            var events = JsonConvert.DeserializeObject<IEnumerable<CalendarEvent>>(calendarEventsString);
            _calendarEventService.ImportCalendarEvents(events);
        }
    }
}
