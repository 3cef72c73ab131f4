/*
 * Carries the filter controls that the more-filters view renders.
 */
using System.Collections.Generic;
using ElviRa.Web.Filters;

namespace ElviRa.Web.Models
{
    public class MoreFiltersViewModel
    {
        public IEnumerable<IFilterControl> FilterControls { get; set; }
    }
}
