/*
 * A path field bound through ProjectPathColumnMappingDataSource. It holds a label, visibility,
 * ancestry links, a mount id and a width, with the field type "PathField".
 */
using System.Collections.Generic;
using ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models
{
    [ColumnMappingDataSource(typeof(ProjectPathColumnMappingDataSource))]
    public class ProjectPathViewModel
    {
        private string _width;
        public string Label { get; set; }
        public bool IsVisible { get; set; }

        public IEnumerable<AncestryLink> AncestryLinks { get; set; }

        public string UniqueMountId { get; set; }

        /// <summary>
        /// A stored null or empty width is read back as string.Empty, never as null.
        /// </summary>
        public string Width {
            get {
                if (!string.IsNullOrEmpty(_width)) {
                    return _width;
                }
                return string.Empty;
            }
            set {
                _width = value;
            }
        }

        /// <summary>
        /// The same constant that EpicPathViewModel reports.
        /// </summary>
        public string FieldType
        {
            get
            {
                return "PathField";
            }
        }
    }
}
