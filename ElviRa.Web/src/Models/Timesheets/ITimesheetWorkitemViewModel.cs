using System.Collections.Generic;

namespace ElviRa.Web.Models.Timesheets
{
    /// <summary>
    /// Timesheet work item in the shape the client reads; children make it a tree.
    /// </summary>
    public interface ITimesheetWorkitemViewModel
    {
        // fields
        int? id { get; }
        string oidToken { get; }
        string number { get; }
        string name { get; }
        string assetType { get; }
        string scopeOidToken { get; }
        IEnumerable<TimesheetEffortViewModel> effortEntries { get; }
        string parentOidToken { get; }
        string parentAssetType { get; }
        bool parentIsClosed { get; }
        bool parentIsDeleted { get; }
        bool parentIsReadOnly { get; }
        /// <summary>
        /// Nullable, so a missing to-do is kept apart from zero.
        /// </summary>
        double? toDo { get; }
        string detailsUrl { get; }
        string hoverUrl { get; }
        bool isClosed { get; }
        bool isDeleted { get; }
        bool isReadOnly { get; }
        /// <summary>
        /// Flags for unknown or unattached entries that still show on the timesheet.
        /// </summary>
        bool isWorkitemUnknown { get; }
        bool isUnattached { get; }

        // subentities
        IEnumerable<ITimesheetWorkitemViewModel> children { get; }
    }
}
