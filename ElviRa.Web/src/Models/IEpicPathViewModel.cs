/*
 * View model for an epic path field: label, visibility, ancestry links, mount id, width and
 * description are settable, while FieldType is read-only.
 */
using System.Collections.Generic;
using ElviRa.Web.DomainServices.Breadcrumbs.AncestryLinks;

namespace ElviRa.Web.Models
{
    public interface IEpicPathViewModel
    {
        string Label { get; set; }
        bool IsVisible { get; set; }
        IEnumerable<AncestryLink> AncestryLinks { get; set; }
        string UniqueMountId { get; set; }
        string Width { get; set; }
        string FieldType { get; }
        string Description { get; set; }
    }
}
