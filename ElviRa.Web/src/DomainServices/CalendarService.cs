/*
 * Reads, creates, updates, imports and deletes calendar events for the room held by the current
 * context, and answers membership and permission checks for the calendar. Every write goes through
 * BuildCalendarEventAsset, which fills the same five attributes for new, existing and imported
 * events. Single saves then re-read the stored event by token. Room scoping depends on
 * IContextManager.RoomContext at the time of each call.
 */
using System;
using System.Collections.Generic;
using ElviRa.Meta;
using ElviRa.Retrieval;
using ElviRa.Utility;
using ElviRa.Web.Config;
using ElviRa.Web.Models;
using ElviRa.Web.Models.Calendar;


namespace ElviRa.Web.DomainServices {
    public class CalendarService : ICalendarService {
        private readonly IMappingBuilder _query;
        private readonly IServices _services;
        private readonly IMetaModel _meta;
        private readonly IAssetType _calendarEventAssetType;
        private readonly IContextManager _contextManager;
        private readonly ISecurityProvider _securityProvider;

        public CalendarService(IMappingBuilder query, IServices services, IContextManager contextManager, ISecurityProvider securityProvider, IMetaModel meta) {
            _query = query;
            _services = services;
            _meta = meta;
            _calendarEventAssetType = _meta.GetAssetType("CalendarEvent");
            _contextManager = contextManager;
            _securityProvider = securityProvider;
        }

        public IEnumerable<CalendarEventCategory> GetEventCategories() {
            return _query.For<CalendarEventCategory>().WhereNotClosed().OrderBy("Order").Retrieve();
        }

        public bool IsInstigatorPartOfAssignedMembers() {
            var members = _query.For<Member>()
                .Filter2Token("Member.ParticipatesIn=$roomOidToken;Member.IsSelf='true'")
                .WithFilterContext("$roomOidToken", _contextManager.RoomContext)
                .Retrieve();

            // The count is non-zero only when the current member (IsSelf) participates in the room
            // held by RoomContext.
            return members.Count != 0;
        }

        public bool CanMemberImportCalendar() {
            // A primary scope is required first; with a null scope the right check is skipped and
            // the result is false.
            return !_contextManager.PrimaryScopeContext.IsNull && _securityProvider.HasRight("EditRoom", _contextManager.PrimaryScopeContext);
        }

        public IEnumerable<CalendarEvent> GetCalendarEvents(DateTime startDate, DateTime endDate) {
            // Matches events tied to the current room, or events with no room whose author
            // participates in it, that overlap the range: they start before endDate and end after
            // startDate. For a range from day 10 to day 20, an event from day 8 to day 11 is
            // included, while one ending on day 10 is not.
            var events = _query.For<CalendarEvent>()
                .Filter2Token("(CalendarEvent.Room=$roomOidToken|(CalendarEvent.Author.ParticipatesIn=$roomOidToken;-CalendarEvent.Room));CalendarEvent.StartDate<$endDate;CalendarEvent.EndDate>$startDate")
                .WithFilterContext("$roomOidToken", _contextManager.RoomContext)
                .WithFilterContext("$startDate", startDate)
                .WithFilterContext("$endDate", endDate)
                .OrderBy("StartDate")
                .Retrieve();

            return events;
        }

        public CalendarEvent CreateEvent(CalendarEvent calendarEvent, bool isVisibleToMyOtherRooms) {
            var asset = BuildCalendarEventAsset(calendarEvent, _services.GetNewAsset(_calendarEventAssetType, Oid.Null), isVisibleToMyOtherRooms);
            var oid = _services.Save(asset);

            // Re-reading by the momentless token returns the event as stored, not the object that
            // was passed in.
            return GetEvent(oid.Momentless.Token);
        }

        public CalendarEvent UpdateEvent(CalendarEvent calendarEvent, bool isVisibleToMyOtherRooms) {
            // Wraps the existing event's Oid instead of creating a new asset, so Save targets that
            // event.
            var asset = BuildCalendarEventAsset(calendarEvent, new StandardAsset(Oid.FromToken(calendarEvent.OidToken, _meta)), isVisibleToMyOtherRooms);
            var oid = _services.Save(asset);

            return GetEvent(oid.Momentless.Token);
        }

        public void ImportCalendarEvents(IEnumerable<CalendarEvent> calendarEvents) {
            var assetList = new AssetList();

            foreach(var calendarEvent in calendarEvents) {
                // Imported events always get the current room, because false is passed for
                // visibility to other rooms.
                var asset = BuildCalendarEventAsset(calendarEvent, _services.GetNewAsset(_calendarEventAssetType, Oid.Null), false);
                assetList.Add(asset);
            }

            ((IDataImporter)_services).Import(assetList, ElviRa.Services.SaveReason.ImportAsset, "Import Calendar Events");
        }

        private Asset BuildCalendarEventAsset(CalendarEvent calendarEvent, Asset asset, bool isVisibleToMyOtherRooms) {
            asset.SetAttributeValue("Title", calendarEvent.Title);
            asset.SetAttributeValue("StartDate", calendarEvent.StartDate);
            asset.SetAttributeValue("EndDate", calendarEvent.EndDate);
            asset.SetAttributeValue("Category", calendarEvent.Category);
            // An event visible to other rooms stores no room (Oid.Null); GetCalendarEvents then
            // finds it through its author's room membership.
            asset.SetAttributeValue("Room", isVisibleToMyOtherRooms ? Oid.Null : _contextManager.RoomContext);

            return asset;
        }

        public void DeleteEvent(string eventToken) {
            var op = _meta.GetOperation("CalendarEvent.Delete");

            _services.Execute(op, Oid.FromToken(eventToken, _meta), null);
        }

        private CalendarEvent GetEvent(string eventToken) {
            return _query.For<CalendarEvent>().Retrieve(eventToken);
        }

        public object FileImportProps() {
            // maxFileSize is in megabytes: dividing by 1048576 (1024×1024) turns 10485760 bytes
            // into 10.
            return new {
                maxFileSize = Global.MaxUploadBytes / 1048576,
                acceptedUploadTypes = new[] { "text/calendar" }
            };
        }
    }
}
