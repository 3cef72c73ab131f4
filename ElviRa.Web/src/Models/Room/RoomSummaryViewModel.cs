/*
 * Abstract base for room summaries with scope, schedule, customer and display settings, held
 * mostly as OID strings.
 */
using System.Web.Script.Serialization;

namespace ElviRa.Web.Models.Room
{
    public abstract class RoomSummaryViewModel
    {
        /// <summary>
        /// Excluded from JavaScriptSerializer output. Clients receive OidToken and ID instead, both
        /// derived from this value, so it must be set before those are read.
        /// </summary>
        [ScriptIgnore]
        public Oid Oid { get; set; }
        public string OidToken { get { return Oid.Token; } }
        /// <summary>
        /// The OID's key rendered as text.
        /// </summary>
        public string ID { get { return Oid.Key.ToString(); } }
        public string Title { get; set; }
        public string Description { get; set; }
        public string ScopeOid { get; set; }
        public string ProgramOid { get; set; }
        public string ValueStreamOid { get; set; }
        public string ScheduleOid { get; set; }
        public string DefaultCustomerOid { get; set; }
        public string MascotOid { get; set; }
        public bool IsKanban { get; set; }
        public bool FilterByTeam { get; set; }
        public string DefaultScopeOid { get; set; }
        public bool IsDefaultScopeClosed { get; set; }
        public bool ShowReportByWorkItemCount { get; set; }
        public bool CanEdit { get; set; }
        public string Controller { get; set; }
        public string StrategicThemeOid { get; set; }
    }
}
