/*
 * Carries the axis, color and size options offered for a bubble chart, each option as an id, name
 * and type entry.
 */
using System.Collections.Generic;

namespace ElviRa.Web.Models.Reports
{
    public class BubbleChartConfigurationModel
    {
        public IEnumerable<AxisConfigurationModel> AxisValues { get; set; }
        public IEnumerable<AxisConfigurationModel> Colors { get; set; }
        public IEnumerable<AxisConfigurationModel> Sizes { get; set; }
    }
}
