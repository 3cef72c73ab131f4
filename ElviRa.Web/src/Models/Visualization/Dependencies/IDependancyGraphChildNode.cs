/*
 * Child node in a dependency graph with token, name, colour and nullable timebox dates; estimate
 * is read-only.
 */
using System;

namespace ElviRa.Web.Models.Visualization.Dependencies
{
    public interface IDependancyGraphChildNode
    {
        string OidToken { get; set; }
        string name { get; set; }
        double? estimate { get; }
        DateTime? TimeboxBeginDate { get; set; }
        DateTime? TimeboxEndDate { get; set; }
        string color { get; set; }
    }
}
