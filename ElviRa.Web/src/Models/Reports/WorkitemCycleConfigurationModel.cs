/*
 * Holds report configuration shapes: the axis options for a workitem cycle chart, an axis made of
 * untyped values and a type, and the id, name and type record that each axis option uses.
 */
using System;
using System.Collections.Generic;

namespace ElviRa.Web.Models.Reports
{
    public class WorkitemCycleConfigurationModel
    {
        public IEnumerable<AxisConfigurationModel> AxisValues { get; set; }
    }

    public class AxisModel
    {
        public IEnumerable<dynamic> Values { get; set; }
        public string Type { get; set; }
    }

    public class AxisConfigurationModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }
}
