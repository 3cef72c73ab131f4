/*
 * Workitem subtype that adds a closed date; ClosedChangeDate falls back to ChangeDate when that
 * date is null.
 */
using System;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.TeamRoom{
    public class ClosedWorkitem : Workitem {
        [AttributeDefinition(AttributeNames.ClosedDate)]
        public DateTime? ClosedDate { get; set; }

        public DateTime ClosedChangeDate {
            get { return this.ClosedDate ?? ChangeDate; }
        }
    }
}
