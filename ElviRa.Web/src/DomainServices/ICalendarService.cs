using System;
using System.Collections.Generic;
using ElviRa.Web.Models.Calendar;

namespace ElviRa.Web.DomainServices {
	/// <summary>
	/// Calendar operations for the current context; several members take no member or room
	/// argument.
	/// </summary>
	public interface ICalendarService {
		///<summary>
		/// Create a new calendar event
		///</summary>
		CalendarEvent CreateEvent(CalendarEvent calendarEvent, bool isVisibleToMyOtherRooms);

		///<summary>
		/// Imports the given calendar events
		///</summary>
		void ImportCalendarEvents(IEnumerable<CalendarEvent> calendarEvents);

		///<summary>
		/// Deletes the Calendar Event with its associated Relationships
		///</summary>
		void DeleteEvent(string oidToken );

		///<summary>
		/// Retrieves all Calendar Events between start date and end date
		///</summary>
		///<param name="startDate">Start DateTime</param>
		///<param name="endDate">End DateTime</param>
		///<returns>a list of the calendar events with their details and all the assigned members. If the calendar event has no children, the assignedmember list will be empty.</returns>
		IEnumerable<CalendarEvent> GetCalendarEvents(DateTime startDate, DateTime endDate);

		///<summary>
		/// Update Calendar Event
		///</summary>
		CalendarEvent UpdateEvent(CalendarEvent calendarEvent, bool isVisibleToMyOtherRooms);

		///<summary>
		/// Retrieves all Calendar Event Categories
		///</summary>
		IEnumerable<CalendarEventCategory> GetEventCategories();

		/// <summary>
		/// Takes no arguments, so it works on state held by the implementation.
		/// </summary>
		bool IsInstigatorPartOfAssignedMembers();

		bool CanMemberImportCalendar();

		/// <summary>
		/// Returned as object, so callers see only what serialization exposes.
		/// </summary>
		object FileImportProps();

	}

}
