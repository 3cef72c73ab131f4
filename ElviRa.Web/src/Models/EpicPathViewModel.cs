/*
 * A path field model bound through EpicPathColumnMappingDataSource. It holds a label, visibility,
 * ancestry links, a mount id and a width, and reports the fixed field type "PathField".
 */
using System.Collections.Generic;
using ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks;
using ElviRa.Web.Persistence.ColumnMapping;

namespace ElviRa.Web.Models
{
    [ColumnMappingDataSource(typeof(EpicPathColumnMappingDataSource))]
    public class EpicPathViewModel : IEpicPathViewModel
    {
        private string _width;
        public string Label { get; set; }
        public virtual bool IsVisible { get; set; }
        public IEnumerable<AncestryLink> AncestryLinks { get; set; }
        public string UniqueMountId { get; set; }

        /// <summary>
        /// Width is never null when read: a stored null or empty value comes back as string.Empty.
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
        /// The constant "PathField" is shared with ProjectPathViewModel.
        /// </summary>
        public string FieldType
        {
            get
            {
                return "PathField";
            }
        }

        public string Description { get; set; }
    }
}
