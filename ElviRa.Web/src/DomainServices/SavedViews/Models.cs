/*
 * Plain data shapes for saved views: view settings, saved-view listings and bookmarks, migration
 * results, and the requests and responses for the Rooms2 view calls. None of them holds logic;
 * they only carry values between callers. Under default Newtonsoft settings the JSON keys equal
 * member names as written, so renaming the lowercase fields or properties changes the wire format.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ElviRa.Web.ConfigFilters;

namespace ElviRa.Web.DomainServices.SavedViews
{
    public class SavedViewDTO
    {
        /// <summary>
        /// Numeric-looking settings such as pagerSize and a column's order are kept as strings, so
        /// callers parse them themselves.
        /// </summary>
        public List<ColumnDetailDTO> columns;
        public string pagerSize;
        public string userDefinedSort;
        public string majorSort;
        public string sortOrder;
        public string orderByToken;
        public Dictionary<string, string> profileFilters;
        /// <summary>
        /// Config filters keep their StoredFilter shape, while profile and find filters are flat
        /// string-to-string maps.
        /// </summary>
        public List<StoredFilter> configFilters;
        public Dictionary<string, string> findFilter;
        public string project;
        public string program;
        public string schedule;
        public bool singleLevel;
        public bool showClosedProjects;
    }

    public class ColumnDetailDTO
    {
        public string name;
        public string editable;
        public string order;
    }

    public class SavedViewInfo
    {
        public string oidToken { get; set; }
        public string name { get; set; }
        public bool includesScope { get; set; }
        public string url { get; set; }
        public Guid payloadId { get; set; }
        public string scopeName { get; set; }
    }

    public class SavedViewBookmark
    {
        public string oidToken { get; set; }
        public string name { get; set; }
        public bool includesScope { get; set; }
        public string url { get; set; }
        public Guid payloadId { get; set; }
        public string page { get; set; }
        public string title { get; set; }
        public bool isFavorite { get; set; }
        public string scopeName { get; set; }
    }

    public class MigrateSavedViewsResult
    {
        /// <summary>
        /// Both lists are created once and have no setter, so code fills them with Add instead of
        /// replacing them.
        /// </summary>
        public List<string> Migrated { get; } = new List<string>();
        public List<string> NotMigrated { get; } = new List<string>();
    }

    public class Rooms2SavedViewRequest
    {
        public string Name { get; set; }
        public string Page { get; set; }
        public string Target { get; set; }
        /// <summary>
        /// Payload is typed object, so any serializable shape can be passed through unchanged.
        /// </summary>
        public object Payload { get; set; }
    }

    public class Rooms2UpdateViewRequest : Rooms2SavedViewRequest
    {
        /// <summary>
        /// The update request adds the payload id that identifies which stored view to replace.
        /// </summary>
        public Guid PayloadId { get; set; }
    }

    public class Rooms2SavedViewResponse
    {
        public string Name { get; set; }
        public string Target { get; set; }
        public string Page { get; set; }
        public Guid PayloadId { get; set; }
        public string ID { get; set; }
    }

    public class Rooms2CreateViewResponse
    {
        public Guid Guid { get; set; }
        public string OidToken { get; set; }
    }
}
