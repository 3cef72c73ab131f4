/*
 * Builds a timesheet row from values set by its creator rather than from attribute mappings. Every
 * field is settable, with two exceptions. Only code in this assembly can set the three parent
 * flags, and isUnattached is always false. Children are appended through AddChildren and exposed
 * only as a read-only sequence.
 */
using System.Collections.Generic;
using ElviRa.Utility.Extensions;

namespace ElviRa.Web.Models.Timesheets
{
    public class TimesheetWorkitemViewModel : ITimesheetWorkitemViewModel
    {
        private readonly IList<ITimesheetWorkitemViewModel> _children = new List<ITimesheetWorkitemViewModel>();

        public int? id { get; set; }
        public string oidToken { get; set; }
        public string number { get; set; }
        public string name { get; set; }
        public string assetType { get; set; }
        public string scopeOidToken { get; set; }
        public IEnumerable<TimesheetEffortViewModel> effortEntries { get; set; }
        public string parentOidToken { get; set; }
        public string parentAssetType { get; set; }
        public double? toDo { get; set; }
        public bool isClosed { get; set; }
        public bool isDeleted { get; set; }
        public bool isReadOnly { get; set; }
        public bool isWorkitemUnknown { get; set; }

        public IEnumerable<ITimesheetWorkitemViewModel> children
        {
            get { return _children; }
        }

        public string detailsUrl { get; set; }
        public string hoverUrl { get; set; }

        public bool parentIsClosed { get; internal set; }
        public bool parentIsDeleted { get; internal set; }
        public bool parentIsReadOnly { get; internal set; }

        public bool isUnattached
        {
            get { return false; }
        }

        /// <summary>
        /// Appends the rows in the given order and keeps duplicates, so calling this twice adds
        /// both batches.
        /// </summary>
        public void AddChildren(IEnumerable<ITimesheetWorkitemViewModel> kids)
        {
            _children.AddRange(kids);
        }
    }
}
