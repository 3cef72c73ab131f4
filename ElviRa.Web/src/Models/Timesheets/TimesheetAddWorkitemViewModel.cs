/*
 * Builds the timesheet row for a workitem being added, loaded from the Workitem asset through the
 * attribute mappings. The row has no effort entries and reports itself as known and unattached.
 * Child rows are gathered through AddChild. The id and oidToken values are both read from Oid, so
 * Oid must be set before either one is read. The hover and detail links are resolved through the
 * service locator on every read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Linq;
using ElviRa.Retrieval;

namespace ElviRa.Web.Models.Timesheets
{
    [AssetType("Workitem")]
    public class TimesheetAddWorkitemViewModel : ITimesheetWorkitemViewModel
    {
        private readonly IList<ITimesheetWorkitemViewModel> _children = new List<ITimesheetWorkitemViewModel>();

        [Oid, JsonIgnore]
        public Oid Oid { get; set; }

        public int? id
        {
            get { return (int) Oid.Key; }
        }

        public string oidToken
        {
            get { return Oid.Token; }
        }

        [AssetTypeToken]
        public string assetType { get; set; }

        [AttributeDefinition("Number")]
        public string number { get; set; }

        [AttributeDefinition("Name")]
        public string name { get; set; }

        [AttributeDefinition("Scope")]
        public string scopeOidToken { get; set; }

        public IEnumerable<TimesheetEffortViewModel> effortEntries
        {
            // Returns an empty sequence on each read, so this row never shows any effort.
            get { return Enumerable.Empty<TimesheetEffortViewModel>(); }
        }

        [AttributeDefinition("Parent:PrimaryWorkitem")]
        public string parentOidToken { get; set; }

        [AttributeDefinition("Parent:PrimaryWorkitem.AssetType")]
        public string parentAssetType { get; set; }

        public bool isWorkitemUnknown
        {
            get { return false; }
        }

        public IEnumerable<ITimesheetWorkitemViewModel> children
        {
            get { return _children; }
        }

        /// <summary>
        /// Accepts only rows of this same type. The list keeps insertion order and also keeps
        /// duplicates.
        /// </summary>
        public void AddChild(TimesheetAddWorkitemViewModel child)
        {
            _children.Add(child);
        }

        [AttributeDefinition("ToDo")]
        public double? toDo { get; set; }

        [AttributeDefinition("IsClosed")]
        public bool isClosed { get; set; }

        [AttributeDefinition("IsDeleted")]
        public bool isDeleted { get; set; }

        [AttributeDefinition("IsReadOnly")]
        public bool isReadOnly { get; set; }

        public bool isUnattached
        {
            // Always true; TimesheetWorkitemViewModel returns false here.
            get { return true; }
        }

        [AttributeDefinition("Parent:PrimaryWorkitem.IsClosed")]
        public bool parentIsClosed { get; set; }

        [AttributeDefinition("Parent:PrimaryWorkitem.IsDeleted")]
        public bool parentIsDeleted { get; set; }

        [AttributeDefinition("Parent:PrimaryWorkitem.IsReadOnly")]
        public bool parentIsReadOnly { get; set; }

        public string hoverUrl
        {
            get { return ElviRa.ServiceLocator.Locator.Resolve<IUrlResolver>().HoverPath(oidToken); }
        }

        public string detailsUrl
        {
            get { return ElviRa.ServiceLocator.Locator.Resolve<IUrlResolver>().DetailPath(oidToken); }
        }
    }
}
