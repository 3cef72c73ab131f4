/*
 * Holds a named allocation's optional date range and open and closed estimates, exposing their sum
 * as a non-nullable total.
 */
using System;

namespace ElviRa.Web.Models.Budget;

public class ActualAllocation
{
    public string Name { get; set; }

    public DateTime? BeginDate { get; set; }

    public DateTime? EndDate { get; set; }
    public double? OpenEstimate { get; set; }
    public double? ClosedEstimate { get; set; }

    public double ActualTotal
    {
        // A missing estimate counts as zero, so closed 3 with no open estimate gives 3.
        get { return ClosedEstimate.GetValueOrDefault() + OpenEstimate.GetValueOrDefault(); }
    }

    public string AssetOid { get; set; }
}
